/*
 * Shows and hides a particle object through two public methods.
 */
using UnityEngine;

public class AnimationUsungBoss2Controll : MonoBehaviour
{
    public GameObject particle;
   public void PlayParticle()
    {
        particle.SetActive(true);
    }
    public void StopParticle()
    {
        particle.SetActive(false);
    }
}
