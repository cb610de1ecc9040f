using System;

/// <summary>
/// The equipment offer picked for a day (the five-star pack), saved under
/// GameDataInfo.KEY_FIVE_STAR_OFFER: which offer, the day it was picked, and whether it was bought.
/// </summary>
[Serializable]
public class EquipmentOfferImpl
{
    public OfferKind kind;
    public DateTime currentDate;
    public bool isBought;

    /// <summary>
    /// A new offer is picked today (trusted date) and not bought.
    /// </summary>
    public EquipmentOfferImpl(OfferKind kind)
    {
        this.kind = kind;
        currentDate = DateTime1945.Now.Date;
    }
}
