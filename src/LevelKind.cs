/// <summary>
/// Kind of campaign level: the numbered levels of the chapters, or a special level
/// (CampainSpecialLevel).
/// </summary>
public enum LevelKind
{
    CampainNormal,
    CampainSpecial
}
