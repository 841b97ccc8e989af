/*
 * Shows or hides a loading panel by moving its RectTransform: to an anchored position of zero to
 * show it, or 10000 units up to hide it. The component is fetched once and cached.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LoadingScript : Singleton<LoadingScript>
{
	private RectTransform rectTrf;

	public void Show()
	{
		GetRectTrf();
		rectTrf.anchoredPosition = Vector2.zero;
	}

	public void Hide()
	{
		GetRectTrf();
		rectTrf.anchoredPosition = Vector2.up * 10000;
	}

	void GetRectTrf()
	{
		if (rectTrf)
			return;
		rectTrf = GetComponent<RectTransform>();
	}
}
