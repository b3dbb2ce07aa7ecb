/*
 * Fades an image out while trig is set, and each frame starts another delay coroutine. Four
 * seconds later a coroutine clears trig, which makes Update fade the image back in, and loads the
 * scene with the next build index.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FadeInOut : MonoBehaviour {
    public Image myImage;
    public bool trig;

    void Start() {
        trig = true;
    }

    void Update() {
        FadeInAndOut();
    }

    void FadeInAndOut() {
        if (trig) {
            myImage.CrossFadeAlpha(0f, 0.7f, false);
            StartCoroutine("delay");
        }
        else {
            myImage.CrossFadeAlpha(1f, 0.7f, false);
        }
    }

    IEnumerator delay() {
        yield return new WaitForSeconds(4f);
        trig = false;
        Application.LoadLevel(Application.loadedLevel + 1);
    }
}
