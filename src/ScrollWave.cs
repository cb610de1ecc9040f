/*
 * Scrolls a wave down the screen at the shared background speed times speedRatio. It starts the
 * wave once its position drops below topCamera, and switches itself off after falling past -100.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using SkyGameKit;

public class ScrollWave : PointWave
{
    [Header("Decoration Object")]
    public GameObject decorationObject;
    public const float positionYDeactive = -100.0f;
    public float speedRatio = 1;
    private Vector3 tempPosition;
    private bool isIdleScrollWave;
    protected void Awake()
    {
        tempPosition = this.transform.position;
        // Records whether the component began enabled, and the object is shown or hidden to match.
        isIdleScrollWave = this.enabled;
        this.gameObject.SetActive(this.enabled);
    }

    protected override void Update()
    {

        if (this.transform.position.y >= positionYDeactive)
        {
            transform.position += Vector3.down * Time.deltaTime * speedProvider.GetSpeed() * speedRatio;
            if (this.transform.position.y < topCamera)
            {
                if (State.Equals(WaveState.NotStarted))
                {
                    StartWave();
                    // A wave that began disabled jumps back to its recorded start position and
                    // shows its decoration when it starts.
                    if (!isIdleScrollWave)
                    {
                        transform.position = tempPosition;
                        decorationObject.SetActive(true);
                    }

                }

            }


        }
        else
        {
            this.gameObject.SetActive(false);
            decorationObject.SetActive(false);
            this.enabled = false;
        }

    }
}
