/*
 * Serializable data classes that hold one category's name, description, icon and levels, where
 * each level carries its words, source text details and string arrays.
 */
using UnityEngine;

[System.Serializable]
public class CategoryInfo{
    public string name;
    public string description;
    public Sprite icon;
    /// <summary>
    /// Unity serializes these public fields, so a category's levels can be filled in from the
    /// Inspector.
    /// </summary>
    public LevelInfo[] levelInfos;
}

[System.Serializable]
public class LevelInfo{
    public string[] words;
    public string title;
    public string author;
    public string dynasty;
    public string full;
    public string desc;
    public string[] cy_content;
    public string[] cy_derivation;
    public string[] cy_sample;
}
