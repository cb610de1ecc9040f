/*
 * Plays the boss door animation each time the level advances to the next sequence wave: open, then
 * close 1 s later. It listens to LevelManager's event only while enabled.
 */
using UnityEngine;
using Spine;
using Spine.Unity;
using SkyGameKit;
public class OpenDoorBossEvent: MonoBehaviour
{
    public SkeletonAnimation skeletonAnimation;
    private string open = "open";
    private string close = "close";
    private void OnEnable()
    {
        LevelManager.Instance.OnNextSequenceWave += PlayAnimation;
    }
    private void OnDisable()
    {
        LevelManager.Instance.OnNextSequenceWave -= PlayAnimation;
    }
    private void PlayAnimation(SequenceWave sequenceWave)
    {
        skeletonAnimation.AnimationName = open;
        this.Delay(1f, () => {
            skeletonAnimation.AnimationName = close;
        });
    }
}
