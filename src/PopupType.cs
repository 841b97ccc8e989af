/// <summary>
/// Popup kinds, with NONE first and so the default value, zero.
/// </summary>
public enum PopupType
{
    NONE,
    FORTUNE,
    MAIL,
    PARCEL
}
