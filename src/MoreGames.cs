/*
 * Plays the normal click sound, then logs the clicked object's name.
 */
using UnityEngine;
using Stores;

public class MoreGames : ButtonHelper
{
	public override void OnClicked ()
	{	
		soundManager.BtnClickNormal();
		print ("OnClicked : "+gameObject.name);
		
	}
}
