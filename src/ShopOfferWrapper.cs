/// <summary>
/// Looks up an offer kind's sale product ID in the offer sheet by the kind's name.
/// </summary>
public class ShopOfferWrapper
{
	public ShopOfferWrapper()
	{
	}

    public static string GetProductID(OfferKind kind)
    {
        return ShopOfferInitInfoSheet.Get(kind.ToString()).productIDSale;
    }
}
