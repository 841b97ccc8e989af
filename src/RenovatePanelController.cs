/*
 * Builds one button per configured decoration, totals the coin bonus from owned decorations and
 * runs the renovate reset. Start loads the decoration profile and config. SetBT then fills
 * parentContent, groups the buttons by Position for SwitchItem and writes the header text.
 * Renovate may grant a random decoration, resets and saves, then fades into a decoration popup or
 * a scene reload. BonusDecorate reads bonusDecorate, which is recomputed only by
 * GetAllDecoratePercent during UpdateText.
 */
using System;
using System.Collections.Generic;
using NorriLix;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class RenovatePanelController : Singleton<RenovatePanelController>
{
	[Header("Prefabs")]
	public DecorateInfoScript decoratePF;
    [Space(20)]
	public RectTransform parentContent;
	public Text topicText;
	public Text detailText;
	[Header("String")]
	private string renovateTopicStr = "RENOVATE: Toppic";
	private string renovateDetailStr = "Reset allows you to unlock new items and gain bonuses coin by starting over.";
	private string decorateDetailStr = "+[p]% Coin Bonus";

	private DecorationProfile decorationProfile;
	private DecorationConfig decorationCF;
	private FactorySystemProfile factorySystem;
	private List<DecorateInfoScript> decorationBTList = new List<DecorateInfoScript>();
	private Dictionary<string, List<DecorateInfoScript>> positionToDecorationListDic =
		new Dictionary<string, List<DecorateInfoScript>>();
	private string decorationName;
	private int bonusDecorate;
	private readonly int levelToRenovate = 200;
	private bool isRenovating;

	public DecorationProfile DecoProfile => decorationProfile;
	public DecorationConfig DecoCF => decorationCF;
	/// <summary>
	/// Turns the summed percent into a multiplier: a bonusDecorate of 15 gives 1 + 15 * 0.01 =
	/// 1.15.
	/// </summary>
	public float BonusDecorate => 1 + bonusDecorate * 0.01f;
	public bool IsRenovating => isRenovating;

	private void Start()
	{
		decorationProfile = Local.GetProfile(typeof(DecorationProfile)) as DecorationProfile;
		decorationCF = Local.GetConfig(typeof(DecorationConfig)) as DecorationConfig;

		SetBT();

		// Registered after SetBT has built the buttons and loaded factorySystem, which UpdateText
		// reads; OnDestroy removes the callback again.
		TextManager.AddInvoke(UpdateText);
	}

	private void OnDestroy()
	{
		TextManager.RemoveInvoke(UpdateText);
	}

	private void UpdateText()
	{
		foreach (var deco in decorationBTList)
			deco.UpdateText(decorateDetailStr);

		// Needs factorySystem for renovateCount, which is why SetBT loads it before its own
		// UpdateText call.
		topicText.text = TextManager.GetText(renovateTopicStr).Replace("[cnt]",
			$"{factorySystem.renovateCount}");
		topicText.text = topicText.text.Replace("[p]", $"{GetAllDecoratePercent()}%");
		detailText.text = TextManager.GetText(renovateDetailStr);
	}

	/// <summary>
	/// กำหนดค่าให้กับ Button
	/// </summary>
	private void SetBT()
	{
		foreach (var data in decorationCF.decorations)
		{
			var deco = Instantiate(decoratePF);
			deco.transform.SetParent(parentContent.transform, false);
			deco.SetInfo(data, decorateDetailStr);
			decorationBTList.Add(deco);

			if (!positionToDecorationListDic.ContainsKey(data.Position))
				positionToDecorationListDic.Add(data.Position,new List<DecorateInfoScript>());
			
			positionToDecorationListDic[data.Position].Add(deco);
		}

		Singleton<DecorateController>.Instance.UpdateDecorate();
		
		if (factorySystem == null)
			factorySystem = Local.GetProfile(typeof(FactorySystemProfile)) as FactorySystemProfile;
		
		UpdateText();
	}

	/// <summary>
	/// คำนวนเปอร์เซนต์ Bonus ของ Decorate
	/// </summary>
	private int GetAllDecoratePercent()
	{
		// Zeroed on each call so repeated refreshes don't stack the same bonuses; each owned id
		// adds its GoldBonus, so owned bonuses 5 and 10 give 15.
		bonusDecorate = 0;
		foreach (string id in DecoProfile.decorationList)
		{
			Decoration decoration = DecoCF.GetDecorationById(id);
			bonusDecorate += decoration.GoldBonus;
		}

		return bonusDecorate;
	}

	public void CheckRenovate()
	{
		Singleton<PopupRenovateWarningController>.Instance.Open();
	}

	public void Renovate()
	{
		isRenovating = true;
		decorationName = string.Empty;
		// A random decoration is granted only once the firmware level reaches 200; below that
		// decorationName stays empty for the popup.
		if (Singleton<UpgradeController>.Instance.firmwareData.level >= levelToRenovate)
		{ decorationName = GetRandomDecoration();  }
		
		// The granted id is already in the profile here, so it goes into the save that follows the
		// reset.
		ResetController.Reset();
		Local.SaveProfile();
		Singleton<FadeScript>.Instance.FadeIn(RenovateFadeInCallback);
	}

	private void RenovateFadeInCallback()
	{
		// When Open returns false for this name, the scene is reloaded straight away.
		if (!Singleton<PopupDecorateScript>.Instance.Open(decorationName))
			LoadLevelAgain();
	}

	public void LoadLevelAgain()
	{
		// The fade flag is set before the scene reload so the reloaded scene opens with a
		// fade-out; player profile and money are reset first.
		FadeScript.SetShowFadeOutOnStart();
		Singleton<PlayerInfoManager>.Instance.ResetPlayerProfile();
		Singleton<AchievementManager>.Instance.ResetMoney();
		UnityEngine.Application.LoadLevel(Application.loadedLevelName);
	}

	private string GetRandomDecoration()
	{
		// Returns an empty name when the owned count equals the config count; otherwise rerolls
		// until an unowned id comes up, adds it to the profile and returns its ItemName.
		if (DecoProfile.decorationList.Count == DecoCF.decorations.Count)
			return string.Empty;

		var rng = UnityEngine.Random.Range(0, DecoCF.decorations.Count);

		while (DecoProfile.IsHasId(DecoCF.decorations[rng].Id))
			rng = UnityEngine.Random.Range(0, DecoCF.decorations.Count);

		var itemName = DecoCF.decorations[rng].ItemName;
		DecoProfile.AddDecoration(DecoCF.decorations[rng].Id);

		return itemName;
	}

	/// <summary>
	/// เปลี่ยนสิ่งของ Decorate ที่ถูกเลือก
	/// </summary>
	public void SwitchItem(DecorateInfoScript deCo)
	{
		// Activates the chosen id, then deactivates any other active decoration at the same
		// Position and refreshes those buttons. Through this method each slot keeps one active
		// item.
		DecoProfile.AddActive(deCo.data.Id);

		foreach (var decorateInfoScript in positionToDecorationListDic[deCo.data.Position])
		{
			if (decorateInfoScript == deCo)
				continue;

			if (DecoProfile.IsActiveId(decorateInfoScript.data.Id))
			{
				DecoProfile.RemoveActive(decorateInfoScript.data.Id);
				decorateInfoScript.CheckButton();
			}
		}
        deCo.CheckButton();
		Singleton<DecorateController>.Instance.UpdateDecorate();
	}
}
