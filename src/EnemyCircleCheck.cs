/*
 * When the player enters the circle trigger, this turns the trigger off and shows a warning in
 * place of the avatar for timeWarning seconds. It then reveals box and kills enemyEx 0.05 s later.
 * OnEnable resets all four parts, so a reused object starts from the unwarned state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyCircleCheck : MonoBehaviour {
    public EnemyEx enemyEx;
    public GameObject box;
    public CircleCollider2D check;
    public GameObject warning;
    public GameObject avatar;
    public float timeWarning = 0.5f;
	void OnEnable () {
        box.SetActive(false);
        warning.SetActive(false);
        avatar.SetActive(true);
        check.enabled = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.tag == "Player")
        {
            StartCoroutine(Wait());
        }
    }

    IEnumerator Wait()
    {
        // Turning the collider off first stops a second player entry from starting another warning
        // sequence.
        check.enabled = false;
        warning.SetActive(true);
        avatar.SetActive(false);
        yield return new WaitForSeconds(timeWarning);
        warning.SetActive(false);
        box.SetActive(true);
        StartCoroutine(WaitDelay());
    }

    IEnumerator WaitDelay()
    {
        yield return new WaitForSeconds(0.05f);
        enemyEx.DieByPlayer();
    }
}
