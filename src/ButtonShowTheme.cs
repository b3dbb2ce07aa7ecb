/*
 * Plays the normal click sound, opens the success screen for the saved "level" value, then
 * detaches its click listener.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonShowTheme : ButtonHelper
{
	public override void OnClicked ()
	{
		print ("OnClicked : "+gameObject.name);
		soundManager.BtnClickNormal();
		menuManager.GoToSucc(PlayerPrefs.GetInt("level"), true);
		RemoveListener();
	}
}
