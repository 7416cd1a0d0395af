/*
 * Starts the HeyzapAds SDK at scene start, only when both ad flags are true.
 */
using UnityEngine;

public partial class AdsStart : MonoBehaviour {

	// Use this for initialization
	void Start () {
		if (adsEnabled) {
			if (heyZap) {
				HeyzapAds.start ("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
			}
		}
	}
}
