/// <summary>
/// Eight page kinds, in declaration order from Fortune to AfterRenovate.
/// </summary>
public enum PageType
{
    Fortune,
    FortunePopup,
    Mail,
    Parcel,
    InvestOffline,
    ShowReward,
    TapEvent,
    AfterRenovate
}
