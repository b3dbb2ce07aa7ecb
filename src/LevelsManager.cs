/*
 * On each enable, counts the levels in the database, sizes the infinity scroll view to that count
 * and starts it at the last saved level. Every ButtonClickLevel under itemContent then reloads
 * against the view using its child index.
 */
using OneP.InfinityScrollView;
using SimpleSQL;
using System.Collections.Generic;
using UnityEngine;

public class LevelsManager : MonoBehaviour {
    public InfinityScrollView scrollView;
    public SimpleSQLManager dbManager;
    public GameObject itemContent;

    void OnEnable() {
        // Only LevelID is selected, because the row count is all that is used.
        List<AllLevel> ls = dbManager.Query<AllLevel>("select LevelID from AllLevel");

        int num = ls.Count;

        Debug.Log(" =====total level is " + num);

        scrollView.totalNumberItem = num;//the num of the level


        // A missing key reads as 0, which is treated as level 1.
        int level = PlayerPrefs.GetInt(Util.LATEST_LEVEL_KEY);
        if (level == 0)
            level = 1;

        scrollView.fromIndex = level;
        // fromIndex must be set before Setup so the view opens at the saved level.
        scrollView.Setup(num);
        //all the buttons upadate themself
        ButtonClickLevel[] levelButtons = itemContent.GetComponentsInChildren<ButtonClickLevel>();

        for (int i = 0; i < levelButtons.Length; i++) {
            Debug.Log(" === reload === " + i);
            levelButtons[i].Reload(scrollView, i);
        }

    }

    void Update() {
    }
}
