using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The flying-item effect of the menu HUD: an icon of what was just won (gold, gems, bells, event
/// energy) flies from where it was won to its counter and disappears. Icons are pooled: a finished
/// one is hidden and used again by the next item.
/// </summary>
public class AnimationSpawnItemUI : Singleton<AnimationSpawnItemUI>
{
    public enum TypeItem
    {
        ItemGold,
        ItemGem,
        ItemBell,
        ItemEnergy
    }

    /// <summary>
    /// The icon of each TypeItem.
    /// </summary>
    public Sprite[] sprItems = { new Sprite(), new Sprite(), new Sprite(), new Sprite() };

    /// <summary>
    /// Where each TypeItem flies to: the world position of its counter on the HUD.
    /// </summary>
    public Vector3[] targetItems = new Vector3[4];

    /// <summary>
    /// Seconds an icon takes to reach its counter (real time, so a paused game still shows it).
    /// </summary>
    public float timeFly = 0.8f;

    private readonly List<Image> poolItems = new List<Image>();

    /// <summary>
    /// Sends one icon of typeItem flying from position to its counter.
    /// </summary>
    public void PoolItem(TypeItem typeItem, Vector3 position)
    {
        var item = poolItems.Find(x => !x.gameObject.activeSelf);
        if (item == null)
        {
            item = new GameObject("Item").AddComponent<Image>();
            item.transform.SetParent(transform, false);
            poolItems.Add(item);
        }
        item.name = typeItem.ToString();
        item.sprite = sprItems[(int)typeItem];
        item.transform.position = position;
        item.gameObject.SetActive(true);
        StartCoroutine(FlyToTarget(item, targetItems[(int)typeItem]));
    }

    private IEnumerator FlyToTarget(Image item, Vector3 target)
    {
        var start = item.transform.position;
        var time = 0f;
        while (time < timeFly)
        {
            time += Time.unscaledDeltaTime;
            item.transform.position = Vector3.Lerp(start, target, time / timeFly);
            yield return null;
        }
        item.gameObject.SetActive(false);
    }
}
