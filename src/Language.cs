/// <summary>
/// Two text languages; TextData.GetText returns TH for TH and EN otherwise.
/// </summary>
public enum Language
{
    EN,
    TH
}
