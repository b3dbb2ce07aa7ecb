/*
 * Queues fade, pause and scene-load steps played on a curtain Image that survives scene loads.
 * SetupAsDefaultFader must run first to create Instance and the curtain. Each chained call adds a
 * step through Then, and a single RunSteps coroutine plays the steps in order, each to its end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// A full-screen curtain that lives across scenes. Its steps run one after another:
/// Fader.Instance.FadeIn(1f).Pause(1f).LoadLevel("MathGame").FadeOut(0f).
/// </summary>
public class Fader : MonoBehaviour
{
    public static Fader Instance { get; private set; }

    private Image curtain;
    private readonly List<Func<IEnumerator>> steps = new List<Func<IEnumerator>>();
    private bool running;

    public static void SetupAsDefaultFader()
    {
        // Later calls return at once, so there is only one Fader and one curtain.
        if (Instance != null)
        {
            return;
        }
        GameObject fader = new GameObject("Fader");
        DontDestroyOnLoad(fader);
        Instance = fader.AddComponent<Fader>();
        GameObject curtain = new GameObject("Curtain");
        curtain.transform.SetParent(fader.transform, false);
        Instance.curtain = curtain.AddComponent<Image>();
        curtain.SetActive(false);
    }

    public Fader FadeIn(float time)
    {
        return Then(() => Fade(1, time));
    }

    public Fader FadeOut(float time)
    {
        return Then(() => Fade(0, time));
    }

    public Fader Pause(float time)
    {
        return Then(() => Wait(time));
    }

    public Fader LoadLevel(string sceneName)
    {
        return Then(() => Load(sceneName));
    }

    private Fader Then(Func<IEnumerator> step)
    {
        steps.Add(step);
        // Only the first call of a chain starts RunSteps, because it sets running before its first
        // yield; later calls only queue, until the queue empties.
        if (!running)
        {
            StartCoroutine(RunSteps());
        }
        return this;
    }

    private IEnumerator RunSteps()
    {
        running = true;
        while (steps.Count > 0)
        {
            IEnumerator step = steps[0]();
            steps.RemoveAt(0);
            while (step.MoveNext())
            {
                yield return step.Current;
            }
        }
        running = false;
    }

    private IEnumerator Fade(float alpha, float time)
    {
        curtain.gameObject.SetActive(true);
        curtain.CrossFadeAlpha(alpha, time, true);
        yield return new WaitForSeconds(time);
        // After FadeIn (alpha 1) the curtain stays shown; after FadeOut (alpha 0) it is turned
        // off.
        curtain.gameObject.SetActive(alpha > 0);
    }

    private IEnumerator Wait(float time)
    {
        yield return new WaitForSeconds(time);
    }

    private IEnumerator Load(string sceneName)
    {
        SceneManager.LoadScene(sceneName);
        // Waiting one frame lets the scene load before the next step starts.
        yield return null;
    }
}
