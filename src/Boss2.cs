/*
 * Boss enemy whose two enemy actions only switch Spine animations: one plays any named animation
 * on the main skeleton, the other sets both bomb skeletons to "open" at once.
 */
using SkyGameKit;
using Spine.Unity;
using UnityEngine;

public class Boss2 : EnemyParent
{
    #region Parameter
    public SkeletonAnimation skeletonAnimationBom1;
    public SkeletonAnimation skeletonAnimationBom2; 
    public SkeletonAnimation skeletonAnimation; 
    #endregion
    
    #region ActionBehavior
    [EnemyAction]
    public void PlaySkeletonAnimation(string NameAnimation)
    {
        skeletonAnimation.AnimationName = NameAnimation;
    }

    [EnemyAction]
    public void DropBomb()
    {
         skeletonAnimationBom1.AnimationName = "open";
         skeletonAnimationBom2.AnimationName = "open";

    }
    #endregion

}
