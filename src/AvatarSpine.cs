/*
 * Holds an inspector-editable list that pairs an integer bone number with a scene Transform.
 */
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using Sirenix.OdinInspector;

public class AvatarSpine : MonoBehaviour
{
    public List<SkeletonSpine> lstSkeletonSpine;

    [System.Serializable]
    public class SkeletonSpine
    {
        public int sttBone;
        public Transform transformBone;
    }
}
