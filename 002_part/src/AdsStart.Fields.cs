using UnityEngine;

/// <summary>
/// The other part of AdsStart: the two switches its Start reads, set on the component.
/// </summary>
public partial class AdsStart : MonoBehaviour {

	public bool adsEnabled;
	public bool heyZap;
}
