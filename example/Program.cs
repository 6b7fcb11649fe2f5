using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The host: plays the part of the Unity player. It starts the game (scene 0, then scene 1), with
/// the network reachable when its argument is "online", and reads commands: tap &lt;object&gt;,
/// swipe &lt;object&gt; left|right, wait &lt;seconds&gt;, online on|off, show, quit.
/// </summary>
public static class Program
{
    public const float Frame = 1f / 30f;

    public static void Main(string[] args)
    {
        Start(args);
        Console.WriteLine("> commands: tap <object>, press <control>, swipe <object> left|right, wait <seconds>, online on|off, show, quit");
        string line;
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
        {
            Console.WriteLine(Execute(line));
        }
    }

    /// <summary>Starts the app: "online" makes the network reachable before scene 0 starts.</summary>
    public static void Start(string[] args)
    {
        Scenes.Start();
        if (Array.IndexOf(args, "online") >= 0) Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        Host.Run(2f, Frame);
    }

    public static string Execute(string line)
    {
        string[] words = line.Trim().Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
        string arg = words.Length > 1 ? words[1].Trim() : string.Empty;
        switch (words.Length > 0 ? words[0] : string.Empty)
        {
            case "tap":
                return Tap(arg) ? "tapped " + arg : "nothing to tap: " + arg;
            case "press":
                return Press(arg, true) && Press(arg, false) ? "pressed " + arg : "nothing to press: " + arg;
            case "swipe":
                string[] swipe = arg.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                return swipe.Length == 2 && Swipe(swipe[0], swipe[1]) ? "swiped " + arg : "nothing to swipe: " + arg;
            case "wait":
                Host.Run(float.Parse(arg, CultureInfo.InvariantCulture), Frame);
                return "waited " + arg + " s";
            case "online":
                Application.internetReachability = arg == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                return "online " + arg;
            case "show":
                return Show();
            default:
                return "commands: tap <object>, press <control>, swipe <object> left|right, wait <seconds>, online on|off, show, quit";
        }
    }

    /// <summary>
    /// Presses a button as a finger would: a hidden, locked or disabled one does nothing.
    /// "name#n" presses the n-th shown button of that name (from 1), as rows of a list.
    /// </summary>
    public static bool Tap(string name)
    {
        string[] parts = name.Split('#');
        int skip = parts.Length > 1 ? int.Parse(parts[1]) - 1 : 0;
        foreach (Button button in Find<Button>())
        {
            if (button.name != parts[0] || !button.isActiveAndEnabled || skip-- > 0 || !button.interactable) continue;
            CanvasGroup group = button.GetComponentInParent<CanvasGroup>();
            if (group != null && (!group.interactable || group.alpha <= 0f)) continue;
            button.onClick.Invoke();
            Host.Step(Frame);
            return true;
        }
        return false;
    }

    /// <summary>Presses (down) or releases (up) a game control as a finger would: a hidden one does nothing.</summary>
    public static bool Press(string name, bool down)
    {
        foreach (Controls control in Find<Controls>())
        {
            if (control.name != name || !control.isActiveAndEnabled) continue;
            if (down) control.OnPointerDown();
            else control.OnPointerUp();
            Host.Step(Frame);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Swipes a shown object as a finger would: a third of the screen's width across its middle,
    /// "left" or "right". A hidden one, or one that takes no drag, does nothing.
    /// </summary>
    public static bool Swipe(string name, string direction)
    {
        if (direction != "left" && direction != "right") return false;
        foreach (MonoBehaviour target in Find<MonoBehaviour>())
        {
            if (target.name != name || !target.isActiveAndEnabled || !(target is IDragHandler drag)) continue;
            float x = Screen.width / 2f, y = Screen.height / 2f;
            var finger = new PointerEventData { pressPosition = new Vector2(x, y) };
            finger.position = new Vector2(direction == "left" ? x - Screen.width / 3f : x + Screen.width / 3f, y);
            drag.OnDrag(finger);
            if (target is IEndDragHandler end) end.OnEndDrag(finger);
            Host.Step(Frame);
            return true;
        }
        return false;
    }

    /// <summary>The texts now on screen, one line an object.</summary>
    public static string Show()
    {
        var lines = new System.Text.StringBuilder();
        foreach (Text text in Find<Text>())
        {
            CanvasGroup group = text.GetComponentInParent<CanvasGroup>();
            if (text.isActiveAndEnabled && text.text.Length > 0 && (group == null || group.alpha > 0f)) lines.AppendLine(text.name + ": " + text.text);
        }
        return lines.ToString().TrimEnd();
    }

    public static T[] Find<T>()
    {
        var found = new System.Collections.Generic.List<T>();
        foreach (GameObject root in Host.Roots) found.AddRange(root.GetComponentsInChildren<T>());
        return found.ToArray();
    }

    /// <summary>The active object of that name's text, or null.</summary>
    public static string TextOf(string name)
    {
        foreach (Text text in Find<Text>())
        {
            if (text.name == name) return text.text;
        }
        return null;
    }
}
