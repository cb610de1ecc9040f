/*
 * Enemy that carries two bomb objects. ShotHoming hides both and fires, and disabling the enemy
 * shows them again for its next use.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;
using DG.Tweening;
using Random = UnityEngine.Random;
public class EnemyBomberCarry : EnemyEx
{
    public GameObject bom1;
    public GameObject bom2;

    private void OnDisable()
    {
        if (bom1 && bom2 != null)
        {
            bom1.SetActive(true);
            bom2.SetActive(true);
        }
    }
    [EnemyAction]
    public void ShotHoming()
    {
        // Both bombs must be assigned; otherwise nothing is hidden and nothing is fired.
        if (bom1 && bom2 != null)
        {
            bom1.SetActive(false);
            bom2.SetActive(false);
            ShotBullet();
        }
    }
}
