/*
 * A list entry that shows one category's name, description and icon, then rewrites its label with
 * a completed/total count. Clicks are passed back through the callback given at setup, along with
 * whether the category is finished.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class CategoryListItem : MonoBehaviour
{   
    [SerializeField]
    private Text categoryText = default;
    [SerializeField]
    private Text infoText = default;
    [SerializeField]
    private Text descText = default;
    [SerializeField]
    private Image iconImage = default;
    [SerializeField]
    private Image completedImage = default;
    
    private string categoryName;
    private string description;
    private string levelInfo;
    private bool completed;
    
    private OnItemClicked onItemClicked;

    public delegate void OnItemClicked(string category, bool completed);
    
    public string CategoryName{
        get { return categoryName; }
    }

    /// <summary>
    /// Call this before OnClick, because OnClick invokes the stored callback without a null check.
    /// </summary>
    public void Initialize(string categoryName, string description, Sprite icon, OnItemClicked onItemClicked){
        this.categoryName = categoryName;
        this.description = description;
        this.onItemClicked = onItemClicked;
        categoryText.text = categoryName;
        descText.text = description;
        iconImage.sprite = icon;
    }

    /// <summary>
    /// For example, with 10 levels and 10 completed, the label becomes "Name - 10/10", completed
    /// becomes true and the check image is shown.
    /// </summary>
    public void UpdateDescriptionText(int numberOfLevels, int totalCompletedLevels){
        categoryText.text = string.Format("{0} - {1}/{2}",
            categoryName, totalCompletedLevels, numberOfLevels);
        completed = (numberOfLevels == totalCompletedLevels);
        completedImage.gameObject.SetActive(completed);
    }

    /// <summary>
    /// Reports the completed state from the last UpdateDescriptionText call, which is false if that
    /// method was never called.
    /// </summary>
    public void OnClick(){
        onItemClicked(categoryName, completed);
    }
}
