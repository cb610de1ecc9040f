/*
 * A bullet that cancels enemy bullets it touches, disappearing along with them. Otherwise it
 * deactivates itself timeDelay seconds after being enabled.
 */
using System.Collections;
using UnityEngine;

public class BulletBehaviorXF5U : BulletBehavior
{
    #region SERIALIZE FIELD

    [SerializeField] private float timeDelay = 1.5f;

    #endregion

    #region UNITY CALL

    protected override void OnEnable()
    {
        StartCoroutine(Wait());
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
        if (col.tag=="EnemyBullet")
        {
            gameObject.SetActive(false);
            col.gameObject.SetActive(false);
        }
    }

    #endregion

    #region FUNCTION

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(timeDelay);
        // This guards against the object having already been deactivated during the wait.
        if (gameObject.activeInHierarchy)
        {
            gameObject.SetActive(false);
        }
    }

    #endregion
}
