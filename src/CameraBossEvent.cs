using DG.Tweening;
using UnityEngine;

/// <summary>
/// The event boss's view: the boss is larger than the screen, so the camera stays put and the boss
/// moves to bring the part being fought into view. The boss hands its transform over
/// (EnemyBossEventA.TransformBossToCameraController); ActivePart then slides it to that part's
/// position.
/// </summary>
public class CameraBossEvent : MonoBehaviour
{
    /// <summary>
    /// The boss being moved, set by the boss itself.
    /// </summary>
    [HideInInspector]
    public Transform bossObject;

    /// <summary>
    /// Where the boss stands to show each part, by part index.
    /// </summary>
    public Vector3[] partPositions;

    /// <summary>
    /// Seconds the move to a part takes.
    /// </summary>
    public float moveTime = 2f;

    public void ActivePart(int indexPart)
    {
        bossObject.DOMove(partPositions[indexPart], moveTime);
    }
}
