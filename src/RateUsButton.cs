/*
 * Plays the click sound, shows the native rating prompt with a callback from Util, saves the
 * running app version under "versionnumber", and then turns off further rating requests.
 */
using UnityEngine;
using UnityEngine.UI;
using EasyMobile;
using Stores;
using UnityEngine.SceneManagement;

public class RateUsButton : ButtonHelper
{
	public override void OnClicked()
	{
		soundManager.BtnClickNormal();
		Debug.Log ("OnClicked : " + gameObject.name);

		MobileNativeRatingRequest.RequestRating(null, Util.TapTapRatingCallback);
		
		PlayerPrefs.SetString("versionnumber", Application.version);
		MobileNativeRatingRequest.DisableRatingRequest();
	}
}
