/// <summary>
/// Eleven sound effect kinds, in declaration order from Tap to Error.
/// </summary>
public enum SFXType
{
    Tap,
    Box,
    Mail,
    OpenBox,
    Card,
    CardFlip,
    CoinBlast,
    GetGem,
    Complete,
    Reward,
    Error
}
