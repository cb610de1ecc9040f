/*
 * Entry flight for the copy aircraft. On enable it picks a random path and snaps to (0, -11), then
 * rises 4.5 units in 0.5 s at scale 1.5. It rises 1 more unit while scaling back to 1, then spawns
 * the chosen path from the PathPool at its position and gives it to the spline mover. The running
 * move is held in moveTween and the running scale in scale, and OnDisable kills both.
 */
using DG.Tweening;
using SWS;
using UnityEngine;

public class MoveDeviceDoppelganger : MonoBehaviour
{
    private Tween moveTween;
    private Tween scale;

    public splineMove _splineMove;

    public PathManager[] path;
    protected Transform newPathTransform;

    int pathIndex;

    private void OnEnable()
    {
        // A new path is picked on every enable, so the path array must not be empty.
        pathIndex = Random.Range(0, path.Length);

        moveTween.ForceInit();
        transform.SetPosition(0, -11);

        // SetRelative makes both moves offsets: y goes from -11 to -6.5 and then to -5.5.
        moveTween = transform.DOMoveY(4.5f, 0.5f).SetRelative().SetEase(Ease.Linear).OnStart(() =>
        {
            scale = transform.DOScale(1.5f, 0f);
        })
        .OnComplete(() =>
        {
            moveTween = transform.DOMoveY(1f, 0.5f).SetRelative().SetEase(Ease.Linear).OnStart(() =>
            {
                scale = transform.DOScale(1f, 0.5f);
            }).OnComplete(() =>
            {
                newPathTransform = PathologicalGames.PoolManager.Pools["PathPool"].Spawn(path[pathIndex].transform, transform.position, path[pathIndex].transform.rotation);

                BezierPathManager bezier = newPathTransform.GetComponent<BezierPathManager>();
                // A Bezier path is recalculated at its spawn position before it is assigned, and a
                // plain PathManager is used as it is.
                if (bezier != null)
                {
                    bezier.CalculatePath();
                    this._splineMove.SetPath(bezier);
                }
                else
                {
                    PathManager pathManager = newPathTransform.GetComponent<PathManager>();
                    this._splineMove.SetPath(pathManager);
                }
            });
        });
    }

    public void KillTween()
    {
        if (moveTween != null)
        {
            moveTween.Kill();
        }
        if (scale != null)
        {
            scale.Kill();
        }
    }

    private void OnDisable()
    {
        KillTween();
    }
}
