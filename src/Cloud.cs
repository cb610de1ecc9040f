/*
 * Scrolls one cloud downward while CloudManager allows it and moves it back to top once it passes
 * below bot.
 */
using System;
using SkyGameKit;
using UnityEngine;
using Random = UnityEngine.Random;

public class Cloud : MonoBehaviour
{
    [SerializeField] private float speed = 1;
    public bool isMoving = true;
    public float top = 20;
    public float bot = -15;


    private void Update()
    {
        if (SgkSingleton<CloudManager>.Instance.isMoveCloud)
        {
            if (isMoving)
            {
                transform.position += Vector3.down * speed * Time.deltaTime;
            }
            else
            {
                // With isMoving false the cloud falls seven times faster: speed 1 gives 7 units
                // per second instead of 1.
                transform.position += Vector3.down * 7f * speed * Time.deltaTime;
            }

            if (transform.position.y < bot)
            {
                // Only y is reset, so the cloud keeps its x and z when it wraps.
                transform.position = new Vector3(transform.position.x, top, transform.position.z);
            }
        }

       

    }
}
