using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The in-game popup with a yes, a never and a later button. Callers set the texts and methods,
/// then call PromptPopup; a text left null keeps what the popup shows, except that the never and
/// later buttons show only with a text. Each popup uses its texts and methods once.
/// </summary>
public class RateUsManager : MonoBehaviour
{
    public delegate void PromptMethod();

    public Text promtTitle;
    public Button btnYes;
    public Button btnNever;
    public Button btnLater;

    public string title;
    public string yesText;
    public string neverText;
    public string laterText;

    public PromptMethod YesMethod;
    public PromptMethod NeverMethod;

    public void PromptPopup()
    {
        if (title != null)
        {
            promtTitle.text = title;
        }
        if (yesText != null)
        {
            btnYes.GetComponentInChildren<Text>().text = yesText;
        }
        ShowButton(btnNever, neverText);
        ShowButton(btnLater, laterText);
        title = yesText = neverText = laterText = null;
        transform.DOLocalMoveY(0, 0.3f);
    }

    private void ShowButton(Button button, string text)
    {
        button.gameObject.SetActive(text != null);
        if (text != null)
        {
            button.GetComponentInChildren<Text>().text = text;
        }
    }

    public void ClickYes()
    {
        Close(YesMethod);
    }

    public void ClickNever()
    {
        Close(NeverMethod);
    }

    public void ClickLater()
    {
        Close(null);
    }

    private void Close(PromptMethod method)
    {
        YesMethod = NeverMethod = null;
        transform.DOLocalMoveY(((RectTransform)transform).rect.height, 0.3f);
        if (method != null)
        {
            method();
        }
    }
}
