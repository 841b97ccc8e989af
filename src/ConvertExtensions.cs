/// <summary>
/// Suffix for a Values unit: "" for 0, then K, M, B, T, then aa, ab, ... az, ba, ...
/// </summary>
public static class ConvertExtensions
{
    static readonly string[] names = { "", "K", "M", "B", "T" };

    public static string GetUnit(this int unit)
    {
        if (unit < 0)
            return string.Empty;
        if (unit < names.Length)
            return names[unit];
        int n = unit - names.Length;
        return string.Empty + (char)('a' + n / 26) + (char)('a' + n % 26);
    }
}
