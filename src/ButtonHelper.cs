using MenuBarouch;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base of the button scripts: OnClicked runs when the Button on the same object is clicked. The
/// listener is added while the object is enabled; RemoveListener takes it off until the next
/// enable, so a button that leaves its screen cannot fire twice.
/// </summary>
public abstract class ButtonHelper : MonoBehaviour
{
    public SoundManager soundManager;
    public MenuManager menuManager;

    void Awake()
    {
        if (soundManager == null)
        {
            soundManager = FindObjectOfType<SoundManager>();
        }
        if (menuManager == null)
        {
            menuManager = FindObjectOfType<MenuManager>();
        }
    }

    void OnEnable()
    {
        GetComponent<Button>().onClick.AddListener(OnClicked);
    }

    void OnDisable()
    {
        RemoveListener();
    }

    public abstract void OnClicked();

    protected void RemoveListener()
    {
        GetComponent<Button>().onClick.RemoveListener(OnClicked);
    }
}
