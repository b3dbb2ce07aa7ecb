/*
 * Shows one entry's word, content, derivation and samples in four Text fields.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class ChengYuListItem : MonoBehaviour
{   
    public Text word;
    public Text content;
    public Text derivation;
    public Text samples;

    /// <summary>
    /// Each parameter replaces the text of the field with the same name.
    /// </summary>
    public void Initialize(string word, string content, string derivation, string samples){
        this.word.text = word;
        this.content.text = content;
        this.derivation.text = derivation;
        this.samples.text = samples;
    }
}
