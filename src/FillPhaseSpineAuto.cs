/*
 * A component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class FillPhaseSpineAuto : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
