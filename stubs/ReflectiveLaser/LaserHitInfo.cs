// Stand-in for the reflective laser add-on's LaserHitInfo: the collider the beam met.
using UnityEngine;

public class LaserHitInfo
{
    public Collider2D collider;
}
