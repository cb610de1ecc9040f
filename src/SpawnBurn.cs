/*
 * Holds nothing but a serialized reference to a BaseEnemy.
 */
using SkyGameKit;
using UnityEngine;

public class SpawnBurn : MonoBehaviour
{
    public BaseEnemy baseEnemy;
}
