/*
 * A skill projectile that moves vertically at speed, reversing direction at the screen bounds, and
 * brings its extra guns online in stages. On enable all four are hidden. Gun3 and Gun4 appear
 * after timeDelayTurn2 seconds, and Gun5 and Gun6 appear timeDelayTurn3 seconds after that. Each
 * update counts down the lifetime and calls Explosion once it runs out. Trigger contacts are
 * ignored.
 */
using SkyGameKit;
using UnityEngine;

public class BulletBehaviorSu34Skill : BulletBehavior
{
    #region VARIABLE
    public GameObject Gun3;
    public GameObject Gun4;

    public GameObject Gun5;
    public GameObject Gun6;

    private Vector3 bottomLeft;
    private Vector3 topRight;
    private Vector2 newPosition;

    public float duration = 6f;

    public float timeDelayTurn2 = 1.5f;
    public float timeDelayTurn3 = 1.5f;
    public float speed = 2f;

    private bool directV = true;

    #endregion
    
    #region UNITY CALL
    protected override void OnEnable()
    {
        base.OnEnable();
        Gun3.SetActive(false);
        Gun4.SetActive(false);

        Gun5.SetActive(false);
        Gun6.SetActive(false);
        this.Delay(timeDelayTurn2, () =>
        {
            Gun3.SetActive(true);
            Gun4.SetActive(true);
            this.Delay(timeDelayTurn3, () =>
            {
                Gun5.SetActive(true);
                Gun6.SetActive(true);
            });
        });
        // Reset on every enable, so each activation gets six seconds whatever the inspector value,
        // and movement starts upward again.
        duration = 6;
        directV = true;
    }

    private void Start()
    {
        bottomLeft = Camera.main.ViewportToWorldPoint(new Vector3(0, 0, Camera.main.nearClipPlane));
        topRight = Camera.main.ViewportToWorldPoint(new Vector3(1, 1, Camera.main.nearClipPlane));
    }

    public override void UpdateBullet(float deltaTime)
    {
        base.UpdateBullet(deltaTime);
        duration -= deltaTime;
        if (duration > 0)
        {
            // The bounds are the viewport corners at the near clip plane, captured once in Start.
            if (transform.position.x > topRight.x || transform.position.y > topRight.y ||
                transform.position.x < bottomLeft.x || transform.position.y < bottomLeft.y)
            {
                directV = !directV;
            }
            transform.position += (directV ? 1 : -1) * Vector3.up * speed * Time.deltaTime;
        }
        else
        {
            Explosion();
        }
    }

    protected override void OnTriggerEnter2D(Collider2D col)
    {
    }
    #endregion
}
