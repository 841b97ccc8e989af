/// <summary>
/// A money amount saved inside profiles; the same as Values.
/// </summary>
public class Cost : Values
{
}
