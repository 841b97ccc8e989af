using UnityEngine;

/// <summary>
/// The in-game browser: a panel with a home page and the task and credit pages.
/// </summary>
public class BrowserController : Singleton<BrowserController>
{
    public bool isOpenBrowser;
    /// <summary>
    /// Inspector flag: buying costs nothing.
    /// </summary>
    public bool isBuyUnlimited;
    /// <summary>
    /// True while a page other than home shows, so the back button has somewhere to go.
    /// </summary>
    public bool isActButtonBack;
    public CanvasGroup btBrowser;

    public GameObject browserPanel;
    public GameObject homePage;
    public GameObject taskPage;
    public GameObject creditPage;

    void Start()
    {
        ShowPage(homePage);
        browserPanel.SetActive(false);
    }

    public void OpenBrowser()
    {
        isOpenBrowser = true;
        browserPanel.SetActive(true);
        ShowPage(homePage);
    }

    public void OpenTask()
    {
        if (!isOpenBrowser)
        {
            OpenBrowser();
        }
        ShowPage(taskPage);
    }

    public void OpenCredit()
    {
        if (!isOpenBrowser)
        {
            OpenBrowser();
        }
        ShowPage(creditPage);
    }

    public void Back()
    {
        if (isActButtonBack)
        {
            ShowPage(homePage);
        }
    }

    public void CloseBrowser()
    {
        isOpenBrowser = false;
        browserPanel.SetActive(false);
        ShowPage(homePage);
    }

    /// <summary>
    /// A special event starting closes the browser so the event shows.
    /// </summary>
    public void CloseBrowserForSpecial()
    {
        CloseBrowser();
    }

    void ShowPage(GameObject page)
    {
        homePage.SetActive(page == homePage);
        taskPage.SetActive(page == taskPage);
        creditPage.SetActive(page == creditPage);
        isActButtonBack = page != homePage;
    }
}
