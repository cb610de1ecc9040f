using System;

/// <summary>
/// The state of one shop offer paid in the store, saved under its name (the OfferKind name):
/// whether it was bought.
/// </summary>
[Serializable]
public class OfferPackage
{
    public string name;
    public bool isBought;

    public OfferPackage()
    {
    }

    public OfferPackage(string name)
    {
        this.name = name;
    }

    /// <summary>
    /// Marks the offer bought and saves it under its name.
    /// </summary>
    public void Bought()
    {
        isBought = true;
        SaveLoadHandler.Save(name, this);
    }
}
