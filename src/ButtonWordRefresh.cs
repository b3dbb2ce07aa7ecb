/*
 * The click handler only logs the clicked object's name and does nothing else.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonWordRefresh : ButtonHelper
{
	public override void OnClicked ()
	{
		print ("OnClicked : "+gameObject.name);
		
	}
}
