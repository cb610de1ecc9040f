/*
 * Switches a sprite between two sorting orders and toggles a hit box's tag, so the object only
 * counts as an Enemy while it is drawn above.
 */
using UnityEngine;

public class SortingLayer : MonoBehaviour
{
    SpriteRenderer spriteRenderer;
    public GameObject tagBox;
    [SerializeField]
    public int SortingLayerAbove = 1;
    [SerializeField]
    public int SortingLayerBelow = 0;

    private void OnEnable() {
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    public void Below() {
        spriteRenderer.sortingOrder = SortingLayerBelow;
        // Tagging the box Default takes it out of the Enemy tag checks used by weapon triggers.
        tagBox.tag = "Default";
    }

    public void Above() {
        spriteRenderer.sortingOrder = SortingLayerAbove;
        tagBox.tag = "Enemy";
    }
}
