/*
 * Unity UI row for one level in a category list. Initialize must run first: it stores the
 * category, zero-based level index, completion flag and click callback, then sets the texts and
 * icons. UpdateDescriptionText can later recompute completion from counts, and OnClick passes the
 * stored values to the callback.
 */
using UnityEngine;
using UnityEngine.UI;
public class LevelListItem : MonoBehaviour
{
    public Text levelText, wordsText;
    public Image completedImage, lockImage;
    public Button btn;
    string categoryName;
    int levelInfo;
    bool completed;
    /// <summary>
    /// Set only by Initialize, and OnClick calls it unchecked, so Initialize must run before any
    /// click.
    /// </summary>
    OnItemClicked onItemClicked;

    public delegate void OnItemClicked(string category,int level,bool completed);

    public string CategoryName
    {
        get { return categoryName; }
    }

    public int LevelInfo
    {
        get { return levelInfo; }
    }

    public void Initialize(string categoryName, int levelInfo, string allWords, OnItemClicked onItemClicked, bool completed)
    {
        this.categoryName = categoryName;
        this.levelInfo = levelInfo;
        this.onItemClicked = onItemClicked;
        this.completed = completed;
        //Now level ui has all ready been modified to start from 1 , hence levelInfo + 1
        levelText.text = "第" + (levelInfo + 1) + "关"; 
        wordsText.text = allWords;

        // Only completed levels are clickable; otherwise the button is disabled and the lock icon
        // shown.
        if (completed)
        {
            btn.interactable = true;
            completedImage.gameObject.SetActive(true);
            lockImage.gameObject.SetActive(false);
        }
        else
        {
            btn.interactable = false;
            completedImage.gameObject.SetActive(false);
            lockImage.gameObject.SetActive(true);
        }
    }

    public void UpdateDescriptionText(int numberOfLevels, int totalCompletedLevels)
    {
        // For example, 5 of 5 gives true and 4 of 5 gives false; button interactivity and the lock
        // icon stay unchanged here.
        completed = numberOfLevels <= totalCompletedLevels;
        completedImage.gameObject.SetActive(completed);
    }
    public void OnClick()
    {
        onItemClicked(categoryName,levelInfo,completed);
    }
}
