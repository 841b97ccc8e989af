using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps the record of the popups that are open.
/// </summary>
public class CanvasManager : Singleton<CanvasManager>
{
    public List<PageType> openPopups = new List<PageType>();

    public void OpenPopup(PageType page)
    {
        if (!openPopups.Contains(page))
        {
            openPopups.Add(page);
        }
    }

    public void ClosePopup(PageType page)
    {
        openPopups.Remove(page);
    }
}
