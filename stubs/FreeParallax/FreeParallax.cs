// Stand-in for the Free Parallax asset as this project modified it (vertical, with useLoop and activeUpdate): each frame its elements' pieces move along y by Speed, and while useLoop is on a piece that has left the camera below goes back above the topmost piece.
using System.Collections.Generic;
using UnityEngine;

public class FreeParallaxElement
{
    /// <summary>The pieces of the layer, laid end to end.</summary>
    public List<GameObject> GameObjects = new List<GameObject>();
}

public class FreeParallax : MonoBehaviour
{
    /// <summary>Units per second along y (negative: down).</summary>
    public float Speed;

    public List<FreeParallaxElement> Elements = new List<FreeParallaxElement>();

    /// <summary>Pieces that leave the view come back above the others; off, the layer scrolls away.</summary>
    public bool useLoop = true;

    /// <summary>Off, the layer stands still.</summary>
    public bool activeUpdate = true;

    void Update()
    {
        if (!activeUpdate)
        {
            return;
        }
        Vector3 step = new Vector3(0, Speed * Time.deltaTime, 0);
        float bottom = Camera.main != null ? Camera.main.ViewportToWorldPoint(Vector3.zero).y : float.NegativeInfinity;
        foreach (FreeParallaxElement element in Elements)
        {
            foreach (GameObject piece in element.GameObjects)
            {
                piece.transform.position += step;
            }
            if (!useLoop)
            {
                continue;
            }
            foreach (GameObject piece in element.GameObjects)
            {
                Bounds bounds = piece.GetComponent<Renderer>().bounds;
                if (bounds.max.y < bottom)
                {
                    float top = float.NegativeInfinity;
                    foreach (GameObject other in element.GameObjects)
                    {
                        top = Mathf.Max(top, other.GetComponent<Renderer>().bounds.max.y);
                    }
                    piece.transform.position += new Vector3(0, top + bounds.extents.y - bounds.center.y, 0);
                }
            }
        }
    }
}
