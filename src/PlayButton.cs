/*
 * Logs the click and asks the menu manager to open the word main scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using SimpleSQL;

public class PlayButton : ButtonHelper
{
	public override void OnClicked ()
	{
		print ("OnClicked : "+gameObject.name);
		menuManager.GoToWordMainScene();
	}
}
