using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using Stubs;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host's part between a player and the game: commands become taps, drags, typing, keys and
/// dialog answers, and "screen" shows what the screen shows (the renderer's stand-in).
/// </summary>
public static class Player
{
    /// <summary>Game time that passes after each command, so that a tap's effects settle.</summary>
    public const float Settle = 0.5f;

    public static string Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        string rest = words.Length > 1 ? words[1] : string.Empty;
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "screen":
                return Screen();
            case "wait":
                Host.Run(float.Parse(rest, CultureInfo.InvariantCulture));
                return string.Empty;
            case "click":
                Send<IPointerClickHandler>(Find(rest), h => h.OnPointerClick(new PointerEventData()));
                break;
            case "type":
                string[] pathAndText = rest.Split(new[] { ' ' }, 2);
                InputField field = Find(pathAndText[0]).GetComponent<InputField>();
                field.ActivateInputField();
                Host.Step();
                field.text = pathAndText.Length > 1 ? pathAndText[1] : string.Empty;
                Host.Guard(field.DeactivateInputField);
                break;
            case "drag":
                Drag(rest.Split(' ').Select(Find).ToList());
                break;
            case "key":
                Host.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), rest));
                break;
            case "dialog":
                Host.Guard(() => NativeDialogs.Press(int.Parse(rest)));
                break;
            default:
                return "commands: click PATH | type PATH TEXT | drag PATH PATH ... | key KEY | dialog N | wait SECONDS | screen | quit";
        }
        Host.Run(Settle);
        return string.Empty;
    }

    private static void Drag(List<GameObject> path)
    {
        Send<IPointerDownHandler>(path[0], h => h.OnPointerDown(new PointerEventData()));
        foreach (GameObject over in path.Skip(1))
        {
            Host.Step();
            Send<IPointerEnterHandler>(over, h => h.OnPointerEnter(new PointerEventData()));
        }
        Host.Step();
        Send<IPointerUpHandler>(path[0], h => h.OnPointerUp(new PointerEventData()));
    }

    private static void Send<T>(GameObject target, Action<T> handle)
    {
        T handler = target.GetComponent<T>();
        if (handler == null)
        {
            throw new ArgumentException(target.name + " does not take that");
        }
        Host.Guard(() => handle(handler));
    }

    /// <summary>
    /// The active object at a '/'-separated path of names from a root; NAME[n] is the n-th
    /// (from 0) of the active objects of that name.
    /// </summary>
    public static GameObject Find(string path)
    {
        IEnumerable<GameObject> candidates = Host.Roots;
        GameObject found = null;
        foreach (string part in path.Split('/'))
        {
            string name = part;
            int index = 0;
            int bracket = part.IndexOf('[');
            if (bracket > 0)
            {
                name = part.Substring(0, bracket);
                index = int.Parse(part.Substring(bracket + 1, part.Length - bracket - 2));
            }
            found = candidates.Where(go => go.activeSelf && go.name == name).ElementAtOrDefault(index);
            if (found == null)
            {
                throw new ArgumentException("no active object at " + path);
            }
            candidates = found.transform.Cast<Transform>().Select(t => t.gameObject);
        }
        return found;
    }

    /// <summary>
    /// Every object on screen that shows something (a text, a picture, a button, a field), by
    /// path, and the native dialogs that are open.
    /// </summary>
    public static string Screen()
    {
        StringBuilder screen = new StringBuilder();
        foreach (GameObject root in Host.Roots)
        {
            Show(root, root.name, screen);
        }
        foreach (NativeDialog dialog in NativeDialogs.Open)
        {
            screen.Append("dialog: ").Append(dialog.title).Append(" | ").Append(dialog.message);
            for (int b = 0; b < dialog.buttons.Length; b++)
            {
                screen.Append(" [").Append(b).Append("] ").Append(dialog.buttons[b]);
            }
            screen.AppendLine();
        }
        return screen.ToString().TrimEnd();
    }

    private static void Show(GameObject go, string path, StringBuilder screen)
    {
        if (!go.activeSelf || !OnScreen((RectTransform)go.transform))
        {
            return;
        }
        StringBuilder line = new StringBuilder(path);
        Text text = go.GetComponent<Text>();
        InputField field = go.GetComponent<InputField>();
        Image image = go.GetComponent<Image>();
        Button button = go.GetComponent<Button>();
        Graphic graphic = (Graphic)text ?? image;
        if (text != null && text.enabled)
        {
            line.Append(": ").Append(text.text.Replace("\n", " "));
        }
        if (field != null)
        {
            line.Append(" = ").Append(field.text);
        }
        if (image != null && image.sprite != null)
        {
            line.Append(" <").Append(image.sprite.name ?? "picture").Append('>');
        }
        if (image != null && (image.color.r < 1 || image.color.g < 1 || image.color.b < 1))
        {
            Color32 color = image.color;
            line.Append(" #").Append(color.r.ToString("X2")).Append(color.g.ToString("X2")).Append(color.b.ToString("X2"));
        }
        if (graphic != null && graphic.alpha * graphic.color.a < 0.5f)
        {
            line.Append(" (faded)");
        }
        if (button != null && !(button.enabled && button.interactable))
        {
            line.Append(" [disabled]");
        }
        if ((text != null && text.enabled) || field != null || (image != null && image.enabled) || button != null)
        {
            screen.AppendLine(line.ToString());
        }
        Dictionary<string, int> seen = new Dictionary<string, int>();
        foreach (Transform child in go.transform)
        {
            if (child.gameObject.activeSelf)
            {
                seen.TryGetValue(child.name, out int n);
                seen[child.name] = n + 1;
                Show(child.gameObject, path + "/" + child.name + (n > 0 ? "[" + n + "]" : string.Empty), screen);
            }
        }
    }

    /// <summary>Off the screen, or scaled to nothing, an object shows nothing.</summary>
    private static bool OnScreen(RectTransform t)
    {
        Rect rect = t.rect;
        Vector3 p = t.position;
        float halfWidth = UnityEngine.Screen.width / 2f;
        float halfHeight = UnityEngine.Screen.height / 2f;
        bool outside = rect.width > 0 && rect.height > 0 && (p.x + rect.x >= halfWidth || p.x + rect.x + rect.width <= -halfWidth
            || p.y + rect.y >= halfHeight || p.y + rect.y + rect.height <= -halfHeight);
        return t.localScale.x != 0 && t.localScale.y != 0 && !outside;
    }
}
