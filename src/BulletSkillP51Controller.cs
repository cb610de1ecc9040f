/*
 * On every enable, passes planeSupport and each position in pos, with identity rotation, to
 * Fu.SpawnExplosion. An empty array makes no calls.
 */
using SkyGameKit;
using UnityEngine;

public class BulletSkillP51Controller : MonoBehaviour
{
    #region VARIABLE
    public GameObject planeSupport;
    public Vector3[] pos;
    #endregion

    #region UNITY CALL
    private void OnEnable()
    {
        ActiveSkill();
    }
    #endregion

    #region FUNCTION
    private void ActiveSkill()
    {
        for (int i = 0; i < pos.Length; i++)
        {
            Fu.SpawnExplosion(planeSupport, pos[i], Quaternion.identity);
        }
    }
    #endregion
}
