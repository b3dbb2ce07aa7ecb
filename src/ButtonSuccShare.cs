/*
 * Takes a screenshot when clicked and, once the image arrives, opens the share dialog with a fixed
 * title, message and that texture.
 */
using UnityEngine;
using DG.Tweening;

public class ButtonSuccShare : ButtonHelper
{
	public override void OnClicked ()
	{
		print ("OnClicked : "+gameObject.name);
		soundManager.BtnClickNormal();

		AppAdvisory.SharingSystem.VSSHARE.OnScreenshotTaken += OnScreenShotDelegate;
		AppAdvisory.SharingSystem.VSSHARE.DOTakeScreenShot ();

	}

	private void OnScreenShotDelegate(Texture2D tex)
	{
		// Unsubscribing first means a later screenshot from any source won't open the share dialog
		// again through this handler.
		AppAdvisory.SharingSystem.VSSHARE.OnScreenshotTaken -= OnScreenShotDelegate;
		menuManager.ShowShare ("好玩的中文填词", "我刚刚完成了新的一关", tex);
	}
}
