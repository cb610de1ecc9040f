/*
 * Spins the object clockwise about z at speed degrees per second. DeActiveRotate stops the spin
 * half a second later, and only if the object is still active.
 */
using SkyGameKit;
using UnityEngine;

public class Rotate : MonoBehaviour
{
    public float speed = 3f;

    void Update()
    {
        transform.Rotate(0f, 0f, -speed * Time.deltaTime);
    }

    public void DeActiveRotate()
    {
        this.Delay(0.5f, () =>
        {
            if (gameObject.activeInHierarchy)
            {
                GetComponent<Rotate>().enabled = false;
            }            
        });
    }

}
