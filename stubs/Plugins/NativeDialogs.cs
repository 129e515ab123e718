// Stand-in for the NativeDialogs plugin (a native message box): prints the message and answers with the first button.
using System;
using UnityEngine;

public class NativeDialogs
{
    public static NativeDialogs Instance { get; } = new NativeDialogs();

    public void ShowMessageBox(string title, string message, string[] buttons, bool cancelable, Action<string> callback)
    {
        string button = buttons != null && buttons.Length > 0 ? buttons[0] : null;
        Engine.Out.WriteLine("NativeDialogs: " + (string.IsNullOrEmpty(title) ? "" : title + ": ") + message + " [" + button + "]");
        callback?.Invoke(button);
    }
}
