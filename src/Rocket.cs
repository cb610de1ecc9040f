/*
 * Keeps a rocket enemy hidden and untagged after each restart until an enemy action shows it, tags
 * it Enemy, enables its hit box and sets its spline speed.
 */
using PathologicalGames;
using SkyGameKit;
using UnityEngine;

public class Rocket : EnemyEx {
    public GameObject spriteRenderer;

    public override void Restart() {
        base.Restart();
        // With the Default tag, Enemy tag checks and tag-based targeting skip the rocket until it
        // is activated.
        gameObject.tag = "Default";
        spriteRenderer.SetActive(false);
        boxEnemy.SetActive(false);

    }

    [EnemyAction]
    public void ActiveRocket(float speed) {
        gameObject.tag = "Enemy";
        spriteRenderer.SetActive(true);
        boxEnemy.SetActive(true);
        m_splineMove.ChangeSpeed(speed);
    }
}
