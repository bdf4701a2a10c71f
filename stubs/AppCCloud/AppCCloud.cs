// Stand-in for the appC Cloud ad plugin (not its code): an ad network cannot be reached here, so
// opening the ad view only says so.
using UnityEngine;

public class AppCCloud
{
	public AppCCloudAd Ad = new AppCCloudAd();

	public AppCCloud SetMK_iOS(string mediaKey) { return this; }
	public AppCCloud Start() { return this; }

	public class AppCCloudAd
	{
		public void OpenAdView() { Debug.Log("[appC Cloud] ad view (no ad network here)"); }
	}
}
