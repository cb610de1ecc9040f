/*
 * Moves the sea-port boss back and forth along X or Y using per-frame UniRx streams. Each stream
 * runs until HP reaches zero or the object goes inactive, and AddTo ends it along with the
 * component. Both movers set, and SeaPortGun3CheckTrigger flips, the shared public directV flag.
 * ActiveWarning shows a warning object for 2.3 s.
 */
using UnityEngine;
using UniRx;
using SkyGameKit;
public class BossSeaPort : EnemyParent
{
    public GameObject warning;
    /// <summary>
    /// true moves right or up and false moves left or down; the same flag serves both axes.
    /// </summary>
    public bool directV = true;
    [EnemyAction]
    public void MoveBackForth (Vector2 pointRight, Vector2 pointLeft, float speed)
    {
        Observable
           .EveryUpdate()
           .TakeWhile(x => CurrentHP > 0 && gameObject.activeInHierarchy == true)
           .Subscribe(x =>
           {
               // Past a bound the boss heads back toward the other one, so it overshoots by up to
               // one frame's step, e.g. speed 3 at 60 fps gives 0.05 units.
               if (transform.position.x > pointRight.x || transform.position.x < pointLeft.x)
               {
                   directV = transform.position.x < pointLeft.x;
               }
               transform.position = transform.position + (directV ? 1 : -1) * Vector3.right * speed * Time.deltaTime;
           }).AddTo(this);
    }
    [EnemyAction]
    public void MoveTopDown(Vector2 pointTop, Vector2 pointDown, float speed)
    {
        Observable
           .EveryUpdate()
           .TakeWhile(x => CurrentHP > 0 && gameObject.activeInHierarchy == true)
           .Subscribe(x =>
           {
               if (transform.position.y > pointTop.y || transform.position.y < pointDown.y)
               {
                   directV = transform.position.y < pointDown.y;
               }
               transform.position = transform.position + (directV ? 1 : -1) * Vector3.up * speed * Time.deltaTime;
           }).AddTo(this);
    }
    [EnemyAction]
    public void ActiveWarning()
    {
        if (warning != null)
        {
            warning.SetActive(true);
            // The delayed hide is scheduled only when the warning is actually visible, which means
            // its parents are active too.
            if (warning.activeInHierarchy == true)
            {
                this.Delay(2.3f, () => {warning.SetActive(false);} );
            }
        }
    }
    private void OnDisable()
    {
        if (warning != null)
        {
            warning.SetActive(false);
        }
    }
}
