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
