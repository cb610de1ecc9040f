using System;
using DG.Tweening;
using SkyGameKit;
using UnityEngine;

/// <summary>
/// An enemy that flies in formation with the rest of its turn: each life it goes through the
/// formation's shapes in order. For each shape it tweens to its own place in the shape (the
/// position at its Index, relative to its turn), then holds it for the shape's hold time and moves
/// on. The hooks tell a subclass where it is: OnTransformShapeComplete and OnHoldPositionStart when
/// it reaches its place, OnChoosingMe when the shape chooses it, OnHoldPositionEnd when the hold
/// ends.
/// </summary>
public class TweenEnemy : EnemyBehavior
{
    /// <summary>
    /// One shape of the formation.
    /// </summary>
    [Serializable]
    public class Shape
    {
        public string name;
        /// <summary>
        /// Each member's place, by its Index in the turn, relative to the turn's position.
        /// </summary>
        public Vector2[] positions;
        /// <summary>
        /// Seconds the move into the shape takes.
        /// </summary>
        public float transformTime = 1f;
        public Ease ease = Ease.Linear;
        /// <summary>
        /// Seconds the shape is held once reached.
        /// </summary>
        public float holdTime = 1f;
        /// <summary>
        /// Index of the member the shape chooses while it is held; -1 chooses none.
        /// </summary>
        public int chosenIndex = -1;
    }

    [Header("Formation")]
    public Shape[] shapes = new Shape[0];
    /// <summary>
    /// After the last shape the formation starts again from the first.
    /// </summary>
    public bool loopShapes;

    private Vector3 formationAnchor;
    private int shapeIndex;
    private Tweener shapeTween;
    private Coroutine holdRoutine;

    public virtual void OnTransformShapeComplete(int shapeIndex, string shapeName)
    {
    }

    public virtual void OnHoldPositionStart(int shapeIndex, string shapeName)
    {
    }

    public virtual void OnHoldPositionEnd(int shapeIndex, string shapeName)
    {
    }

    public virtual void OnChoosingMe()
    {
    }

    /// <summary>
    /// Starts the formation from its first shape, around the turn (or, without one, where the
    /// enemy stands).
    /// </summary>
    public override void Restart()
    {
        base.Restart();
        formationAnchor = MotherTurn != null ? MotherTurn.transform.position : transform.position;
        shapeIndex = -1;
        NextShape();
    }

    private void NextShape()
    {
        shapeIndex++;
        if (shapeIndex >= shapes.Length)
        {
            if (!loopShapes || shapes.Length == 0)
            {
                return;
            }
            shapeIndex = 0;
        }

        int index = shapeIndex;
        Shape shape = shapes[index];
        shapeTween = transform.DOMove(formationAnchor + (Vector3)shape.positions[Index], shape.transformTime)
            .SetEase(shape.ease)
            .OnComplete(() => HoldShape(index));
    }

    private void HoldShape(int index)
    {
        Shape shape = shapes[index];
        OnTransformShapeComplete(index, shape.name);
        OnHoldPositionStart(index, shape.name);
        if (shape.chosenIndex == Index)
        {
            OnChoosingMe();
        }

        holdRoutine = this.Delay(shape.holdTime, () =>
        {
            OnHoldPositionEnd(index, shape.name);
            NextShape();
        });
    }

    /// <summary>
    /// The formation stops with the enemy.
    /// </summary>
    public override void Die(EnemyKilledBy type = EnemyKilledBy.Player)
    {
        if (shapeTween != null)
        {
            shapeTween.Kill();
        }
        if (holdRoutine != null)
        {
            StopCoroutine(holdRoutine);
        }
        base.Die(type);
    }
}
