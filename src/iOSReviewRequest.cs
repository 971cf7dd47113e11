/*
 * Asks iOS for its native store-review prompt; returns false where there is none (any other
 * platform), and the caller shows its own rate popup.
 */
using UnityEngine;

public static class iOSReviewRequest
{
	public static bool Request()
	{
		if (Application.platform != RuntimePlatform.IPhonePlayer)
		{
			return false;
		}
		return UnityEngine.iOS.Device.RequestStoreReview();
	}
}
