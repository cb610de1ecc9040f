/*
 * Moves an object between waypoints with an eased lerp and pauses at each waypoint. Update
 * advances t by speed; below 1, the position follows the ease curve from startPoint to wayPoint.
 * Past 1, t keeps growing through the chosen state's rest. FindNewPoint then resets t and draws a
 * waypoint inside min and max, unless isRandom is off, in which case it keeps a wayPoint set from
 * outside.
 */
using SkyGameKit;
using UnityEngine;

public class RandomMove : SgkSingleton<RandomMove>
{
    public Vector3 min;
    public Vector3 max;
    public Transform target;
    public Vector3 wayPoint;


    private Vector3 startPoint;
    private float t;
    private MoveState state;
    public AnimationCurve ease = new AnimationCurve(
    new Keyframe(0, 0),
    new Keyframe(0.5f, 0.75f),
    new Keyframe(1, 1));
    public float speed = 0.1f;
    public bool isMove = true;

    // Move state is how the script moves from point to point
    // the state object has 3 attributes: duration -> time object move from a place to another
    //                                             rest     -> time to holding when object sit at the new position
    //                                             appear rate -> chance (in percent) that this state is picked
    public MoveState[] moveStates = new MoveState[]
    {
        new MoveState( duration: 3f, rest: 1f, appearRate: 30f),
        new MoveState( duration: 5f, rest: 2f, appearRate: 70f)
    };

    public bool isRandom = true;

    private void OnEnable()
    {
        this.Delay(1f, () => {
            isMove = true;
        });
    }
    void Start()
    {
        FindNewPoint();
    }


    void Update()
    {
        if (isMove)
        {
            MoveToTarget();
        }



    }

    private void MoveToTarget()
    {
        if (t < 1)
        {
            // t grows by speed per second. With speed 0.1, a leg takes about 10 seconds, and a
            // rest of 1 adds another 10, because rest is measured in t units. At ProtectEvade's
            // speed of 0.7, a leg takes about 1.4 seconds.
            t += Time.deltaTime * speed;
            transform.position = Vector3.Lerp(startPoint, wayPoint, ease.Evaluate(t));
        }
        else
        {
            if (t - 1 < state.rest)
            {
                t += Time.deltaTime * speed;
            }
            else
            {
                FindNewPoint();
            }
        }
    }

    public void FindNewPoint()
    {
        if (isRandom)
        {
            // z is always 0 here; min.z and max.z are not read.
            wayPoint = new Vector3(Random.Range(min.x, max.x), Random.Range(min.y, max.y));
        }


        // Each state gets its own roll in array order, and the first state with r below its
        // appearRate is taken. With rates 30 and 70, the second state is picked in 70% of the
        // remaining 70% of cases. If no roll matches, the previous state stays.
        for (int i = 0; i < moveStates.Length; i++)
        {
            int r = Random.Range(0, 100);
            if (r < moveStates[i].appearRate)
            {
                state = moveStates[i];
                break;
            }
        }
        t = 0;
        startPoint = transform.position;
    }


    [System.Serializable]
    public struct MoveState
    {
        public float duration;
        public float rest;
        public float appearRate;

        public MoveState(float duration, float rest, float appearRate)
        {
            this.duration = duration;
            this.rest = rest;
            this.appearRate = appearRate;
        }
    }

}
