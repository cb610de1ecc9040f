/*
 * Anim activates every GunOn object and then deactivates every GunOff object, so an object listed
 * in both ends up off.
 */
using UnityEngine;

public class AnimGunSkillPlayerP26 : MonoBehaviour
{
    public GameObject[] GunOn;
    public GameObject[] GunOff;

    public void Anim()
    {
        int gunOnLength = GunOn.Length;
        int gunOffLength = GunOff.Length;

        for (int i = 0; i < gunOnLength; i++)
        {
            GunOn[i].SetActive(true);
        }

        for (int i = 0; i < gunOffLength; i++)
        {
            GunOff[i].SetActive(false);
        }
    }
}
