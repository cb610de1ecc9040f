/// <summary>
/// How an item is obtained: bought in the normal way, or combined from craft parts. The names are
/// the sheet's buildState texts.
/// </summary>
public enum EquipmentBuildState
{
    Normal,
    Craft
}
