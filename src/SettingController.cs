/*
 * Drives the settings panel: language buttons, music, sound-effect and notification toggles,
 * social login, purchase restore and an external page. The three flags persist in PlayerPrefs as 1
 * or 0, and only a stored 0 turns a flag off. SoundController reads IsMusicOn and IsSFXOn back
 * through this singleton, so each toggle sets the flag first and then asks SoundController to
 * apply it. Start registers UpdateText with TextManager and OnDestroy removes it, so a language
 * change redraws the sprites and the login label.
 */
using System.Collections.Generic;
using NorriLix;
using UnityEngine;
using UnityEngine.UI;

public class SettingController : Singleton<SettingController>
{
    [Header("Language")]
    public Button thaiBT;
    public Button engBT;

    [Header("Sound")]
    public Button sfxBT;
    public Image sfxText;
    public Button musicBT;
    public Image musicText;

    [Header("Notification")]
    public Button notiBT;
    public Text notiText;

    [Header("LogIn")]
    public Button loginBT;
    public Text loginText;

    [Space(10)] public Sprite SoundOnSpr;
    public Sprite SoundOFFSpr;

    private string musicSwitc;
    private string sfxSwitc;
    private string notiSwitc;

    /// <summary>
    /// Maps a switch string to its icon; musicSwitc and sfxSwitc must hold "ON" or "OFF" or the
    /// lookup in UpdateText throws.
    /// </summary>
    private Dictionary<string, Sprite> soundSprDic = new Dictionary<string, Sprite>();
    private readonly string musicKey = "Music";
    private readonly string sfxKey = "SFX";
    private readonly string notiKey = "Notification";

    private bool isNotiOn = true;
    private bool isMusicOn = true;
    private bool isSFXOn = true;

    private string LoginStr = "Login Facebook";
    private string LoggedinStr = "Loggedin Facebook";

    public bool IsMusicOn { get { return isMusicOn; } }

    public bool IsSFXOn { get { return isSFXOn; } }
    
    void Start()
    {
        // Filled before UpdateText runs below, which indexes this dictionary.
        soundSprDic.Add("ON", SoundOnSpr);
        soundSprDic.Add("OFF", SoundOFFSpr);

        TextManager.Init();
        // Only English enables the Thai button; any other current language is treated as Thai.
        if (TextManager.GetCurrentLang() == Language.EN.ToString())
        {
            engBT.interactable = false;
            thaiBT.interactable = true;
        }
        else
        {
            engBT.interactable = true;
            thaiBT.interactable = false;
        }

        // A missing key or any value but 0 means on. When off, "ON" is stored in the switch
        // string, which selects SoundOnSpr.
        if (PlayerPrefs.HasKey(musicKey) && PlayerPrefs.GetInt(musicKey) == 0)
        {
            musicSwitc = "ON";
            isMusicOn = false;
        }
        else
        {
            musicSwitc = "OFF";
        }
        // Called after isMusicOn is set, because SoundController reads it back through IsMusicOn.
        Singleton<SoundController>.Instance.UpdatePlayBGM();

        if (PlayerPrefs.HasKey(sfxKey) && PlayerPrefs.GetInt(sfxKey) == 0)
        {
            sfxSwitc = "ON";
            isSFXOn = false;
        }
        else
        {
            sfxSwitc = "OFF";
        }
        Singleton<SoundController>.Instance.UpdateBonusTapVolume();

        if (PlayerPrefs.HasKey(notiKey) && PlayerPrefs.GetInt(notiKey) == 0)
        {
            notiSwitc = "ON";
            isNotiOn = false;
        }
        else
        {
            notiSwitc = "OFF";
        }

        // Sets the button state here; the label is set again by UpdateText below.
        if (NorriLix.Social.Info.loggedIn)
        {
            loginBT.interactable = false;
            loginText.text = TextManager.GetText(LoggedinStr);
        }
        else
        {
            loginText.text = TextManager.GetText(LoginStr);
            loginBT.interactable = true;
        }

        UpdateText();

        // Registered after the first draw so each later language change refreshes the labels.
        TextManager.AddInvoke(UpdateText);
    }

    void OnDestroy()
    {
        TextManager.RemoveInvoke(UpdateText);
    }

    void UpdateText()
    {
        musicText.sprite = soundSprDic[musicSwitc];
        sfxText.sprite = soundSprDic[sfxSwitc];

        if (NorriLix.Social.Info.loggedIn)
        {
            loginText.text = TextManager.GetText(LoggedinStr);
        }
        else
        {
            loginText.text = TextManager.GetText(LoginStr);
        }
    }

    public void ChangeToThai()
    {
        thaiBT.interactable = false;
        engBT.interactable = true;
        TextManager.SetCurrentLang(Language.TH);
    }

    public void ChangeToEng()
    {
        thaiBT.interactable = true;
        engBT.interactable = false;
        TextManager.SetCurrentLang(Language.EN);
    }

    /// <summary>
    /// Example: with music on, a press sets isMusicOn false, stores 0 and picks the "ON" sprite,
    /// and UpdatePlayBGM then stops the track.
    /// </summary>
    public void ToggleMusic()
    {
        isMusicOn = !isMusicOn;
        if (isMusicOn)
        {
            musicSwitc = "OFF";
            PlayerPrefs.SetInt(musicKey, 1);
        }
        else
        {
            musicSwitc = "ON";
            PlayerPrefs.SetInt(musicKey, 0);
        }
        UpdateText();
        Singleton<SoundController>.Instance.UpdatePlayBGM();
    }

    public void ToggleSFX()
    {
        isSFXOn = !isSFXOn;
        if (isSFXOn)
        {
            sfxSwitc = "OFF";
            PlayerPrefs.SetInt(sfxKey, 1);
        }
        else
        {
            sfxSwitc = "ON";
            PlayerPrefs.SetInt(sfxKey, 0);
        }
        UpdateText();
        Singleton<SoundController>.Instance.UpdateBonusTapVolume();
    }

    /// <summary>
    /// Persists the notification flag with the same 1/0 rule as the sound toggles.
    /// </summary>
    public void ToggleNoti()
    {
        isNotiOn = !isNotiOn;
        if (isNotiOn)
        {
            notiSwitc = "OFF";
            PlayerPrefs.SetInt(notiKey, 1);
        }
        else
        {
            notiSwitc = "ON";
            PlayerPrefs.SetInt(notiKey, 0);
        }
        UpdateText();
    }

    public void ShowCredit()
    {
        Singleton<BrowserController>.Instance.OpenCredit();
    }

    /// <summary>
    /// Shows the loading overlay, starts IAP.Restore, then runs RestoreCallback with true right
    /// away, which hides the overlay.
    /// </summary>
    public void Restore()
    {
        Singleton<LoadingScript>.Instance.Show();
        IAP.Restore();
        RestoreCallback(true);
    }

    private void RestoreCallback(bool succeed)
    {
        Debug.Log("RestoreCallback: " + succeed);
        Singleton<LoadingScript>.Instance.Hide();
    }

    /// <summary>
    /// The button stays disabled while login is pending. LogInHandle re-enables it only on failure;
    /// on success it swaps the label instead.
    /// </summary>
    public void LogIn()
    {
        loginBT.interactable = false;
        NorriLix.Social.Login(LogInHandle, null, null);
    }

    private void LogInHandle(bool succeed)
    {
        if (succeed)
        {
            loginText.text = TextManager.GetText(LoggedinStr);
        }
        else
        {
            loginBT.interactable = true;
        }
    }

    public void Like()
    {
        Application.OpenURL("https://www.facebook.com/studio.example");
    }
}
