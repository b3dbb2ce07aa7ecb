// Stand-in for the phone's native dialogs, shared by the native-UI plug-in stand-ins: a dialog
// stays open until the player presses one of its buttons (the example's "dialog N").
using System;
using System.Collections.Generic;

namespace Stubs
{
    public class NativeDialog
    {
        public string title;
        public string message;
        public string[] buttons;
        internal Action<int> answer;
    }

    public static class NativeDialogs
    {
        public static readonly List<NativeDialog> Open = new List<NativeDialog>();

        public static void Show(string title, string message, string[] buttons, Action<int> answer)
        {
            Open.Add(new NativeDialog { title = title, message = message, buttons = buttons, answer = answer });
        }

        /// <summary>Presses button N of the dialog opened last.</summary>
        public static void Press(int button)
        {
            NativeDialog dialog = Open[Open.Count - 1];
            Open.Remove(dialog);
            dialog.answer(button);
        }
    }
}
