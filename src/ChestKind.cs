/// <summary>
/// Kinds of container (chest). The sheets name them by text in kindOfModule, and the int value
/// indexes the container icons.
/// </summary>
public enum ChestKind
{
    Bronze,
    Silver,
    Gold
}
