/*
 * Turns off every difficulty variant object, then turns on only the one whose index equals the
 * current campaign difficulty.
 */
using MoreMountains.Tools;
using UnityEngine;

public class SpawnLevelManager : MonoBehaviour
{
	public GameObject[] typeMode;

	private void Awake() {
		int length = typeMode.Length;
		for (int i = 0; i < length; i++) {
			typeMode[i].SetActive(false);
		}

		int difficultyIndex = (int)Singleton<CampainLevelManager>.Instance.CurrentDifficult;

		// If the difficulty value falls outside the array, every variant stays inactive; e.g.
		// difficulty 2 activates only typeMode[2].
		for (int i = 0; i < length; i++) {
			if (i == difficultyIndex) {
				typeMode[i].SetActive(true);
				break;
			}
		}
	}
}
