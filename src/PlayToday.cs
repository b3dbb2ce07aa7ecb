/*
 * Stores 1 under the "level" preference, starts the game through the menu manager, then detaches
 * its click listener.
 */
using UnityEngine;
using DG.Tweening;

public class PlayToday : ButtonHelper
{
	public override void OnClicked ()
	{
		print ("OnClicked : "+gameObject.name);
		PlayerPrefs.SetInt("level", 1);
		menuManager.GoToGame();		
		RemoveListener();
	}
}
