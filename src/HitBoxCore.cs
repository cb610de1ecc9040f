/*
 * Base hitbox component whose lifecycle methods, Explosion and both OnHit overloads are empty
 * virtual hooks, so it does nothing until a subclass overrides them.
 */
using UnityEngine;
using SkyGameKit;
using System;
using Lean.Pool;
using DG.Tweening;
using UnityEngine.Events;
using Spine.Unity;

public class HitBoxCore : MonoBehaviour
{
    protected virtual void Awake()
    {
    }

    protected virtual void OnEnable()
    {
    }

    protected virtual void OnDisable()
    {
    }

    public virtual void Update()
    {
    }

    public virtual void Explosion()
    {
    }

    public virtual void OnHit(float power)
    {
    }

    public virtual void OnHit(UnityEngine.Object objectInput, float power)
    {
    }
}
