/*
 * Confirmation popup shown and hidden through the Animator's Show flag. Confirming hides it and
 * then calls RenovatePanelController.Renovate, while No only hides it.
 */
using NorriLix;
using UnityEngine;

public class PopupRenovateWarningController : Singleton<PopupRenovateWarningController>
{
    public Animator anim;

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void Open()
    {
        PopupShow();
    }

    private void PopupHide()
    {
        anim.SetBool("Show", false);
    }

    private void PopupShow()
    {
        anim.SetBool("Show", true);
    }

    public void No()
    {
        PopupHide();
    }

    public void Renovate()
    {
        PopupHide();
        Singleton<RenovatePanelController>.Instance.Renovate();
    }
}
