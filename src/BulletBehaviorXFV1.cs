/*
 * A bullet that starts shot routine 0 on its UbhShotCtrl in two cases: when it touches an object
 * tagged Player, or 1.5 seconds after being enabled if it is still active. It never deactivates
 * itself here.
 */
using System.Collections;
using UnityEngine;

public class BulletBehaviorXFV1 : BulletBehavior
{
    #region VARIABLE
    public UbhShotCtrl ubhShotCtrl;
    #endregion

    #region UNITY CALL
    protected override void OnEnable()
    {
        StartCoroutine(Wait());
    }
    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag == "Player")
        {
            ubhShotCtrl.StartShotRoutine(0);
        }
    }
    #endregion
    
    #region FUNCTION
    IEnumerator Wait()
    {
        yield return new WaitForSeconds(1.5f);
        if (gameObject.activeInHierarchy)
        {
            ubhShotCtrl.StartShotRoutine(0);
        }
    }
    #endregion
}
