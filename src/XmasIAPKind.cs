/// <summary>
/// Packages sold during the Xmas event. The name is the ShopXmasEventSheet key.
/// </summary>
public enum XmasIAPKind
{
    Bell_1,
    Bell_2,
    Bell_3,
    Aircraft,
    Wingman,
    Device
}
