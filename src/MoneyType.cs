/// <summary>
/// Two currency kinds a value can be counted in: Money or Ruby.
/// </summary>
public enum MoneyType
{
    Money,
    Ruby
}
