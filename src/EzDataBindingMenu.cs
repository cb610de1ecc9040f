using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Binds the menus' pictures to game data: the icon of each GameUnit (money, gem, module kinds ...).
/// </summary>
public class EzDataBindingMenu : Singleton<EzDataBindingMenu>
{
    /// <summary>
    /// One icon per GameUnit, indexed by its int value; set in the scene, blank placeholders here.
    /// </summary>
    public Sprite[] sprGameUnits = CreateBlankSprites(System.Enum.GetValues(typeof(GameUnit)).Length);

    /// <summary>
    /// Shows the unit's icon on img, at the icon's own size.
    /// </summary>
    public void SetupImageWithGameUnit(Image img, GameUnit unit)
    {
        img.sprite = sprGameUnits[(int)unit];
        img.SetNativeSize();
    }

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
