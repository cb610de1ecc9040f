/*
 * When the object starts, shows a countdown to the end of the current combat event offer, or hides
 * the object when GetOffer returns none.
 */
using UnityEngine;

public class CombatEventOfferEndDate : MonoBehaviour
{

    [SerializeField] private ClockCountDownToTargetDay countDown;


    private void Start()
    {
        CombatEventManager.CombatEventOffer offer = CombatEventManager.Instance.GetOffer();
        if (offer == null)
        {
            gameObject.SetActive(false);
            return;
        }
        else
        {
            gameObject.SetActive(true);
            countDown.SetTargetDate(offer.endDate);
        }
    }

}
