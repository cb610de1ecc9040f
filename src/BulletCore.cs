using UnityEngine;

/// <summary>
/// Base bullet that holds the damage value; every hook is empty, so subclasses override only what
/// they need.
/// </summary>
public class BulletCore : MonoBehaviour
{
    public int power;

    protected virtual void Awake()
    {
    }

    // put it here so that child classes don't have to worry about calling these base methods.
    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void UpdateBullet(float deltaTime)
    {
    }

    public virtual void Explosion()
    {
    }
}
