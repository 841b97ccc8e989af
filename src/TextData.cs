using System.Xml.Serialization;

/// <summary>
/// One localized text: its id (the key GetText is called with) and one text per Language.
/// </summary>
public class TextData
{
    [XmlAttribute("id")]
    public string id;
    public string EN;
    public string TH;

    public string GetText(Language lang)
    {
        return lang == Language.TH ? TH : EN;
    }
}
