/*
 * Sweeps the object back and forth along its local up axis. It reverses whenever its x position
 * reaches the camera's left or right edge, shifted by the offsets, while heading out past it. The
 * starting direction depends on which side of x 0 it is enabled on.
 */
using SkyGameKit;
using UnityEngine;
using PathologicalGames;

public class LaserNoel : MonoBehaviour
{
    public Vector2 bottomLeftOffset = Vector2.zero;

    public Vector2 topRightOffset = Vector2.zero;

    private Vector2 bottomLeft { get { return SgkCamera.bottomLeft + bottomLeftOffset; } }

    private Vector2 topRight { get { return SgkCamera.topRight + topRightOffset; } }

    private bool directV = true;
    public float speed = 2f;

    void OnEnable()
    {
        if(transform.position.x > 0f)
        {
            directV = true;
        }
        else
        {
            directV = false;
        }
    }

    private void Update()
    {
        // Turning only while heading out, so from beyond an edge it keeps coming back in.
        float stepX = transform.up.x * (directV ? 1 : -1);
        if ((transform.position.x >= topRight.x && stepX > 0f) || (transform.position.x <= bottomLeft.x && stepX < 0f))
        {
            directV = !directV;
        }
        transform.Translate(Vector3.up * (directV ? 1 : -1) * Time.deltaTime * speed);
    }
}
