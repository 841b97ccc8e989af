/*
 * Counts down the holding-tap time stored in SpecialAbilitiesProfile. On Start, or on a later call
 * to CheckAndStartHoldingTap, any time left is shown together with the holding-tap rate, and the
 * countdown begins. Update then subtracts frame time straight from the profile value, copies it
 * into holdingTapTime, and on reaching zero hides the UI and clamps both to 0.
 */
using UnityEngine;
using NorriLix;

public class SpecialTapManager : Singleton<SpecialTapManager> {
    private SpecialAbilitiesProfile specialAbilitiesProfile;
    private bool isCountDown;
    public SpecialEventUIScript holdingTapUI;
    public float holdingTapTime;

    void Start()
    {
        CheckAndStartHoldingTap();
    }
    private void Update()
    {
        if (isCountDown)
        {
            specialAbilitiesProfile.HoldingTapTime -= Time.deltaTime;
            holdingTapTime = specialAbilitiesProfile.HoldingTapTime;
            // Shows the time left in whole seconds, so 4.7 s shows as 4.
            holdingTapUI.UpdateTime((int)specialAbilitiesProfile.HoldingTapTime);
            if (specialAbilitiesProfile.HoldingTapTime <= 0)
            {
                holdingTapUI.Hide();
                isCountDown = false;
                specialAbilitiesProfile.HoldingTapTime = 0;
                holdingTapTime = 0;
            }
        }
    }

    public void CheckAndStartHoldingTap()
    {
        Init();
        if (specialAbilitiesProfile.HoldingTapTime > 0)
        {
            // Both values are turned into strings by appending an empty string.
            holdingTapUI.Show(specialAbilitiesProfile.HoldingTapTime + string.Empty, SpecialAbilitiesController.holdingTapPerSec + string.Empty);
            isCountDown = true;
        }
    }

    void Init()
    {
        // The profile is fetched once and then reused.
        if (specialAbilitiesProfile != null)
            return;

        specialAbilitiesProfile = Local.GetProfile(typeof(SpecialAbilitiesProfile)) as SpecialAbilitiesProfile;
    }
}
