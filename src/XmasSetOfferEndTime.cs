/*
 * On start, shows a countdown to the current event offer's end date, or hides its own object when
 * no offer exists.
 */
using UnityEngine;
using MoreMountains.Tools;

public class XmasSetOfferEndTime : MonoBehaviour {

    [SerializeField]
    private ClockCountDownToTargetDay countDown;

    // Use this for initialization
    void Start () {
        XmasEventManager.XmasOffer offer = Singleton<XmasEventManager>.Instance.GetOffer();
        if(offer == null) {
            gameObject.SetActive(false);
        } else {
            gameObject.SetActive(true);
            countDown.SetTargetDate(offer.endDate);
        }
	}
}
