/*
 * Owns the scroll speed shared by waves, parallax layers and background-following bullets. Awake
 * registers it as the speed source for PointWave. Start mirrors every change of speed into the
 * parallax layers and can step through the dynamic parallax pairs on a timer. LateUpdate moves the
 * registered bullets down by the same speed. Each ParallaxDynamic pair stops its root layer
 * looping and stacks the next layer's two pieces on top of it, so the scenery hands over to a new
 * background.
 */
using System.Collections;
using System.Collections.Generic;
using MEC;
using MoreMountains.CorgiEngine;
using MoreMountains.Tools;
using Sirenix.OdinInspector;
using SkyGameKit;
using UniRx;
using UnityEngine;

public class DecorationManager : Singleton<DecorationManager>, ICanGetSpeed
{
    [BoxGroup("General")]
    /// <summary>
    /// Speed of alls Decoration and Way Point Speace ship.
    /// </summary>
    public float speed;
    [BoxGroup("General")]
    public bool moveObject = true;

    [BoxGroup("Loop Parallax")]
    /// <summary>
    /// Array of Dynamic Parallax.
    /// First Parallax, Second Parallax
    /// </summary>
    public ParallaxDynamic[] parallaxDynamics;

    /// <summary>
    /// Array of Idle Parallax.
    /// </summary>
    [BoxGroup("Loop Parallax")]
    public FreeParallax[] freeParallaxIdles;

    /// <summary>
    /// Decoration for change Parallax, system.
    /// </summary>
    [BoxGroup("Loop Parallax")]
    [ReadOnly]
    public int indexParallaxDynamic;
    [BoxGroup("Loop Parallax")]
    public bool autoNextParallaxDynamic;

    protected override void Awake()
    {
        base.Awake();
        // The assignment is static, so the last DecorationManager to wake is the one every
        // PointWave reads its speed from.
        PointWave.speedProvider = this;
    }

    public void ForceChangeSpeed(float speedInput)
    {
        // The parallax layers pick up the new value through the observer set in Start.
        speed = speedInput;
    }

    private void Start()
    {
        int lenghtParallaxDynamic = parallaxDynamics.Length;
        int lenghtFreeParaIdle = freeParallaxIdles.Length;
        // ObserveEveryValueChanged checks speed once per frame and pushes the negated value, so a
        // speed of 2 sets every layer to -2. AddTo ends the subscription when this object is
        // destroyed.
        this.ObserveEveryValueChanged(x => speed).Subscribe(a =>
        {
            float layerSpeed = a * -1.0f;
            for (int i = 0; i < lenghtParallaxDynamic; i++)
            {
                parallaxDynamics[i].parallaxRoot.Speed = layerSpeed;
                parallaxDynamics[i].parallaxNext.Speed = layerSpeed;
            }

            for (int i = 0; i < lenghtFreeParaIdle; i++)
            {
                freeParallaxIdles[i].Speed = layerSpeed;
            }

        }).AddTo(this);

        // Only the flag's value at Start matters; turning it on later starts no timer.
        if (autoNextParallaxDynamic)
            Timing.RunCoroutine(_TimerAutoParallaxDynamic().CancelWith(this.gameObject));
    }

    IEnumerator<float> _TimerAutoParallaxDynamic()
    {
        int lenghtParallaxDynamic = parallaxDynamics.Length;
        // Waits run one after another, so durations of 10 and 20 advance the first pair at 10 s
        // and the second at 30 s; CancelWith ties the timer to this GameObject.
        for (int i = 0; i < lenghtParallaxDynamic; i++)
        {
            yield return Timing.WaitForSeconds(parallaxDynamics[i].duration);
            NextParallaxDynamic();
        }

    }

    [Button(ButtonSizes.Medium)]
    public void NextParallaxDynamic()
    {
        int lenghtParallaxDynamic = parallaxDynamics.Length;
        // Calls past the last pair do nothing, whether they come from the timer or the inspector
        // button.
        if (indexParallaxDynamic < lenghtParallaxDynamic)
        {
            parallaxDynamics[indexParallaxDynamic].ActiveNextParallax();
            indexParallaxDynamic++;
        }
    }

    private void LateUpdate()
    {
        if(moveObject)
        {
            float deltatime = Time.deltaTime;
            // Bullets that follow the background move by the same downward step per frame as the
            // scenery.
            Vector3 speedMove = -Vector3.up * speed * deltatime;
            foreach (var bullet in BulletBehavior.bulletFollowBG)
            {
                bullet.UpdateFollowBG(speedMove);
            }
        }        
    }

    public float GetSpeed()
    {
        return this.speed;
    }

    [System.Serializable]
    public class ParallaxDynamic
    {
        public FreeParallax parallaxRoot;
        public FreeParallax parallaxNext;
        public float duration;
        /// <summary>
        /// Only the first element of each layer is moved, and each needs at least two GameObjects
        /// with renderers.
        /// </summary>
        public void ActiveNextParallax()
        {
            parallaxRoot.useLoop = false;

            // Tính toán vị trí của background 2 (parallaxNext) nằm phía vị trí dưới background 1 (parallaxRoot).
            // Tìm tìm object background 1 position y phía dưới nằm sát ngay tại "parallaxRoot.Elements[0].GameObjects[1]" tại thời điểm gốc và lấy vị trí object này.
            GameObject root = parallaxRoot.Elements[0].GameObjects[1];
            float lenghtRoot = root.GetComponent<Renderer>().bounds.size.y * 0.5f;

            // Lấy đối tượng background 2 gồm có 2 background dính liền lấy background 2 nằm phía trên "parallaxNext.Elements[0].GameObjects[0]".
            // Tính toán vị trí của object position y 
            GameObject next = parallaxNext.Elements[0].GameObjects[0];
            float lenghtNext = next.GetComponent<Renderer>().bounds.size.y * 0.5f;
            // Places the next piece's centre half the root height plus half its own height above
            // the root. A root at y 0 with height 10 and a next piece of height 10 put the next
            // piece at y 10, and a following piece of height 10 ends up at y 20.
            Vector3 movePosition = new Vector3(root.transform.position.x, lenghtRoot + lenghtNext + root.transform.position.y, 0);
            next.transform.position = movePosition;

            GameObject prev = parallaxNext.Elements[0].GameObjects[1];
            float lenghtPrev = prev.GetComponent<Renderer>().bounds.size.y * 0.5f;
            Vector3 movePosition2 = new Vector3(next.transform.position.x, lenghtNext + lenghtPrev + next.transform.position.y, 0);
            prev.transform.position = movePosition2;

            // Vì logic parallaxNext không được chạy khi loop !!! parallaxNext.refreshInDesign
            parallaxNext.activeUpdate = true;
        }
    }
}
