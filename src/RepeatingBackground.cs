/*
 * Scrolls a background tile by a given step. Once the tile passes below -groundVerticalLenght, it
 * moves up by twice that length instead, so with a length of 10 a tile at -10.5 jumps to 9.5.
 */
using UnityEngine;

public class RepeatingBackground : MonoBehaviour
{
    public float groundVerticalLenght;
    private Vector2 groundOffSet;

    public void CheckRepeatBG(Vector3 direct)
    {
        // Check background co pass camera view.
        if (this.transform.position.y < -groundVerticalLenght)
        {
            groundOffSet.x = 0;
            groundOffSet.y = groundVerticalLenght * 2;
            this.transform.position = (Vector2)this.transform.position + groundOffSet;

        }
        // else move
        else
        {
            this.transform.Translate(direct);
        }
    }
}
