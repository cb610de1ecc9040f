/*
 * A lightning enemy that stays harmless after Restart until ActiveThunder tags it Enemy and shows
 * its box and particles. It dies once the effect has played through.
 */
using UnityEngine;
using SkyGameKit;
using DarkTonic.MasterAudio;

public class GiatSet : EnemyEx
{
	public ParticleSystem particle;

	public override void Restart()
	{
		base.Restart();
		gameObject.tag = "Default";
        particle.gameObject.SetActive(false);
		boxEnemy.SetActive(false);
	}

	[EnemyAction]
	public void ActiveThunder()
	{
		gameObject.tag = "Enemy";
		boxEnemy.SetActive(true);
		particle.gameObject.SetActive(true);
		// The wait equals the particle system's main duration, so death comes at the end of one
		// effect cycle.
		var timeDelay = particle.main.duration;
		this.Delay(timeDelay, () => 
		{
			particle.gameObject.SetActive(false);
			Die();
		});
		MasterAudio.PlaySound("Sfx_Lighting");
	}

}
