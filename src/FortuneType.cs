/// <summary>
/// Three fortune outcomes: investment up, tap up and investment down.
/// </summary>
public enum FortuneType
{
    InvestmentUp,
    TapUp,
    InvestmentDown
}
