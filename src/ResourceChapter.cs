using UnityEngine;

/// <summary>
/// Holds the art the menus pick by index. The sprites are set in the scene; without the art each
/// array holds blank placeholders.
/// </summary>
public class ResourceChapter : PersistentHumbleSingleton<ResourceChapter>
{
    private const int number_of_avatar_pilots = 10;

    /// <summary>
    /// Pilot portraits; a leaderboard entry's avatarIndex points into this array.
    /// </summary>
    public Sprite[] spriteAvatarPilots = CreateBlankSprites(number_of_avatar_pilots);

    /// <summary>
    /// Equipment icons, indexed by the kind's int value.
    /// </summary>
    public Sprite[] iconAircraftKinds = CreateBlankSprites(System.Enum.GetValues(typeof(AircraftKind)).Length);
    public Sprite[] iconWingManKinds = CreateBlankSprites(System.Enum.GetValues(typeof(WingmanKind)).Length);
    public Sprite[] iconDeviceKinds = CreateBlankSprites(System.Enum.GetValues(typeof(DeviceKind)).Length);

    /// <summary>
    /// Advance-tech (boost) icons, indexed by BoosterKind.
    /// </summary>
    public Sprite[] iconBoostKinds = CreateBlankSprites(System.Enum.GetValues(typeof(BoosterKind)).Length);

    /// <summary>
    /// Container icons, indexed by ChestKind (the shop's container index).
    /// </summary>
    public Sprite[] sprIconContainer = CreateBlankSprites(System.Enum.GetValues(typeof(ChestKind)).Length);

    /// <summary>
    /// The aircraft each pilot rank unlocks, indexed by the rank (1 to the top rank; 0 unused).
    /// </summary>
    public Sprite[] sprIconRankUnlockAircraft = CreateBlankSprites(GameDataInfo.GetUserMaxRank() + 1);

    public Sprite sprIconNewGem = new Sprite();
    public Sprite sprIconNewMoney = new Sprite();
    public Sprite sprIconGoldenAircraftModule = new Sprite();
    public Sprite sprIconGoldenWingmanModule = new Sprite();
    public Sprite sprIconGoldenDeviceModule = new Sprite();

    private static Sprite[] CreateBlankSprites(int count)
    {
        Sprite[] sprites = new Sprite[count];
        for (int i = 0; i < count; i++)
        {
            sprites[i] = new Sprite();
        }
        return sprites;
    }
}
