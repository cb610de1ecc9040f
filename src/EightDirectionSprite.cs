/*
 * Copies the LockOnTarget angle into the Animator float named by key whenever the angle changes;
 * the subscription is disposed with this component.
 */
using System;
using UnityEngine;
using DG.Tweening;
using UniRx;

public class EightDirectionSprite : MonoBehaviour
{
    public Animator animatorController;
    public string key = "AtlasDirection";
    public LockOnTarget LockOnTarget;

    void Start()
    {
        this.ObserveEveryValueChanged(x => x.LockOnTarget.last_m_angle).Subscribe(a =>
        {
            animatorController.SetFloat(key, a);
        })
        .AddTo(this);
    }
}
