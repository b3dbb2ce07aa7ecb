using UnityEngine;

/// <summary>
/// Moves the X position of the object it is added to, frame by frame, then removes itself and
/// calls its finish callback.
/// </summary>
public class Tween : MonoBehaviour
{
    public delegate void FinishCallback(GameObject tweenedObject, object[] bundleObjects);

    public enum TweenStyle
    {
        EaseIn,
        EaseOut,
    }

    private TweenStyle style;
    private float from;
    private float to;
    private float duration;
    private float elapsed;
    private bool useRectTransform;
    private FinishCallback finishCallback;
    private object[] bundleObjects;

    /// <summary>
    /// Moves target from X = from to X = to in duration milliseconds.
    /// </summary>
    public static Tween PositionX(Transform target, TweenStyle style, float from, float to, float duration)
    {
        Tween tween = target.gameObject.AddComponent<Tween>();
        tween.style = style;
        tween.from = from;
        tween.to = to;
        tween.duration = duration / 1000f;
        tween.Apply(0);
        return tween;
    }

    /// <summary>
    /// Moves the anchored position of the RectTransform instead of the local position.
    /// </summary>
    public void SetUseRectTransform(bool use)
    {
        useRectTransform = use;
        Apply(0);
    }

    public void SetFinishCallback(FinishCallback callback, params object[] bundleObjects)
    {
        finishCallback = callback;
        this.bundleObjects = bundleObjects;
    }

    private void Update()
    {
        elapsed += Time.deltaTime;
        float t = duration <= 0 ? 1 : Mathf.Min(1, elapsed / duration);
        Apply(t);
        if (t >= 1)
        {
            Destroy(this);
            if (finishCallback != null)
            {
                finishCallback(gameObject, bundleObjects);
            }
        }
    }

    private void Apply(float t)
    {
        float eased = style == TweenStyle.EaseIn ? t * t : style == TweenStyle.EaseOut ? 1 - (1 - t) * (1 - t) : t;
        float x = from + (to - from) * eased;
        if (useRectTransform)
        {
            RectTransform rect = (RectTransform)transform;
            rect.anchoredPosition = new Vector2(x, rect.anchoredPosition.y);
        }
        else
        {
            transform.localPosition = new Vector3(x, transform.localPosition.y, transform.localPosition.z);
        }
    }
}
