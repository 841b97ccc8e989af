/// <summary>
/// Twelve shop kinds: ToolShop first, numbered zero, and Farm last, numbered eleven.
/// </summary>
public enum ShopInvest
{
    ToolShop,
    SeedShop,
    GiftShop,
    AnimalShop,
    MedicineShop,
    FloristShop,
    ClothShop,
    HouseoOfLuck,
    Carte,
    Cooperative,
    Bookstore,
    Farm
}
