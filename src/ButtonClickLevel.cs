using OneP.InfinityScrollView;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One button of the level list. Slot i of the list shows level i + 1, locked beyond the latest
/// unlocked level that the scroll view starts from.
/// </summary>
public class ButtonClickLevel : ButtonHelper
{
    public Text levelText;
    public GameObject lockImage;

    private int level;

    public void Reload(InfinityScrollView scrollView, int index)
    {
        level = index + 1;
        levelText.text = "" + level;
        bool locked = level > scrollView.fromIndex;
        lockImage.SetActive(locked);
        GetComponent<Button>().interactable = !locked;
    }

    public override void OnClicked()
    {
        print("OnClicked : " + gameObject.name);
        soundManager.BtnClickNormal();
        PlayerPrefs.SetInt("level", level);
        menuManager.GoToGame();
    }
}
