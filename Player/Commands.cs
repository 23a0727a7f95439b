using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// The device's touch screen, as the Player stands in for it: the player's typed commands become the finger's
// touches (Input and the EventSystem see them, frame by frame), `wait` moves the device's clock on, and `screen`
// tells what the screen shows. An object is named by its path from its scene's root ("(Clone)" left out), or the
// end of that path.
public static partial class Program
{
    // After each command the game goes on for a second, so that it answers the touch.
    const int FramesAfterCommand = 30;
    const int DragFrames = 10;
    const int MaxWaitFrames = 600;
    const string Usage = "Commands: tap [NAME], drag NAME TO, type NAME TEXT, wheel NOTCHES, wait SECONDS, leave SECONDS, screen.";

    /// <summary>Runs one typed command, echoed first, and the frames it takes.</summary>
    public static void Command(string _line, Action<string> _print)
    {
        _print("> " + _line);
        string[] words = _line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
            return;
        string rest = words.Length > 1 ? words[1].Trim() : "";
        switch (words[0])
        {
            case "tap":
                Vector2 middle = new Vector2(Screen.width / 2f, Screen.height / 2f);
                if (rest.Length == 0)
                    Touch(middle, null, middle, null);
                else
                    Tap(rest.Trim('"'), _print);
                break;
            case "drag":
                string from = Word(ref rest), to = Word(ref rest);
                if (to.Length == 0)
                    _print("drag takes two names: drag NAME TO (a name with spaces in quotes).");
                else
                    Drag(from, to, _print);
                break;
            case "type":
                string field = Word(ref rest);
                if (field.Length == 0)
                    _print("type takes a name and the text: type NAME TEXT.");
                else
                    Type(field, rest, _print);
                break;
            case "wheel":
                float notches;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out notches) || notches == 0f)
                {
                    _print("wheel takes the notches turned, away from the player (zoom in) or back (-): wheel 5.");
                    return;
                }
                // A notch a frame, over the middle of the screen.
                for (int i = 0; i < Math.Abs((int)notches); i++)
                {
                    Input.Wheel(Math.Sign(notches), new Vector2(Screen.width / 2f, Screen.height / 2f));
                    EngineLoop.RunFrames(1);
                }
                break;
            case "wait":
                float seconds;
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                    _print("wait takes seconds: wait 60.");
                else
                    Wait(seconds);
                return;
            case "leave":
                if (!float.TryParse(rest, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0f)
                {
                    _print("leave takes the seconds away: leave 3600.");
                    return;
                }
                // The device's home button: the game goes to the background, runs no frame while the device's clock
                // goes on, and comes back to the front, where its next frame has yet to run.
                EngineLoop.Pause(true);
                UnbiasedTime.Waited += TimeSpan.FromSeconds(seconds);
                EngineLoop.Pause(false);
                return;
            case "screen":
                ShowScreen(_print);
                return;
            default:
                _print("Unknown command \"" + words[0] + "\". " + Usage);
                return;
        }
        EngineLoop.RunFrames(FramesAfterCommand);
    }

    /// <summary>The first word of _rest, or its first name in quotes; _rest keeps what follows.</summary>
    static string Word(ref string _rest)
    {
        int end = _rest.StartsWith("\"") ? _rest.IndexOf('"', 1) : _rest.IndexOf(' ');
        if (end < 0)
            end = _rest.Length;
        string word = _rest.Substring(0, end).Trim('"');
        _rest = _rest.Substring(Math.Min(end + 1, _rest.Length)).Trim();
        return word;
    }

    static void Tap(string _name, Action<string> _print)
    {
        GameObject target = Find(_name, _print);
        Vector2 point;
        if (target != null && OnScreen(target, _print, out point))
            Touch(point, Drawn(target), point, Drawn(target));
    }

    static void Drag(string _name, string _to, Action<string> _print)
    {
        GameObject from = Find(_name, _print), to = from == null ? null : Find(_to, _print);
        Vector2 start, end;
        if (to != null && OnScreen(from, _print, out start) && OnScreen(to, _print, out end))
            Touch(start, Drawn(from), end, Drawn(to));
    }

    static void Type(string _name, string _text, Action<string> _print)
    {
        GameObject target = Find(_name, _print);
        if (target == null)
            return;
        InputField field = target.GetComponent<InputField>();
        if (field == null)
        {
            _print(Path(target.transform) + " is not an input field.");
            return;
        }
        Vector2 point;
        if (!OnScreen(target, _print, out point))
            return;
        // The field is touched and the keyboard comes up; the text is typed and the keyboard's done ends the edit.
        Touch(point, target, point, target);
        field.ActivateInputField();
        field.text = _text;
        field.DeactivateInputField();
    }

    /// <summary>The finger goes down at _from, moves to _to (if elsewhere) and is lifted there, a frame a step.</summary>
    static void Touch(Vector2 _from, GameObject _fromDrawn, Vector2 _to, GameObject _toDrawn)
    {
        Input.Finger(TouchPhase.Began, _from, _fromDrawn);
        EngineLoop.RunFrames(1);
        for (int i = 1; _from != _to && i <= DragFrames; i++)
        {
            Input.Finger(TouchPhase.Moved, Vector2.Lerp(_from, _to, (float)i / DragFrames), i == DragFrames ? _toDrawn : _fromDrawn);
            EngineLoop.RunFrames(1);
        }
        Input.Finger(TouchPhase.Ended, _to, _toDrawn);
        EngineLoop.RunFrames(1);
    }

    /// <summary>The device's clock and the game's time go on by _seconds, over at most MaxWaitFrames frames.</summary>
    static void Wait(float _seconds)
    {
        int frames = Math.Max(1, Math.Min(MaxWaitFrames, (int)Math.Ceiling(_seconds / EngineLoop.FrameDeltaTime)));
        float frameTime = EngineLoop.FrameDeltaTime;
        EngineLoop.FrameDeltaTime = _seconds / frames;
        try
        {
            for (int i = 0; i < frames; i++)
            {
                UnbiasedTime.Waited += TimeSpan.FromSeconds(_seconds / frames);
                EngineLoop.RunFrames(1);
            }
        }
        finally
        {
            EngineLoop.FrameDeltaTime = frameTime;
        }
    }

    /// <summary>Each active object that takes a touch, by path, and each active text with what it says; a line that repeats is told once, with its count.</summary>
    static void ShowScreen(Action<string> _print)
    {
        List<string> lines = new List<string>();
        foreach (Transform shown in Shown())
        {
            if (TakesTouch(shown))
                lines.Add("  touch " + Path(shown));
            string said = Said(shown);
            if (said != null)
                lines.Add("  text  " + Path(shown) + ": \"" + said.Replace("\n", " / ") + "\"");
        }
        foreach (IGrouping<string, string> line in lines.GroupBy(line => line))
            _print(line.Key + (line.Count() > 1 ? " (" + line.Count() + " of them)" : ""));
        if (lines.Count == 0)
            _print("  nothing takes a touch or says anything.");
    }

    static string Said(Transform _shown)
    {
        InputField field = _shown.GetComponent<InputField>();
        if (field != null && field.isActiveAndEnabled)
            return field.text;
        Text text = _shown.GetComponent<Text>();
        if (text != null && text.isActiveAndEnabled && !string.IsNullOrEmpty(text.text))
            return text.text;
        TMPro.TMP_Text tmp = _shown.GetComponent<TMPro.TMP_Text>();
        return tmp != null && tmp.isActiveAndEnabled && !string.IsNullOrEmpty(tmp.text) ? tmp.text : null;
    }

    /// <summary>An enabled collider, or an enabled handler of the EventSystem's events on a control that is not greyed out.</summary>
    static bool TakesTouch(Transform _shown)
    {
        Selectable control = _shown.GetComponent<Selectable>();
        if (control != null && control.isActiveAndEnabled && !control.IsInteractable())
            return false;
        return _shown.GetComponents<Component>().Any(part => part is Collider collider ? collider.enabled
            : part is IEventSystemHandler && (!(part is Behaviour behaviour) || behaviour.isActiveAndEnabled));
    }

    /// <summary>The active objects of the scenes, each root's tree in order.</summary>
    static List<Transform> Shown()
    {
        List<Transform> shown = new List<Transform>();
        Action<Transform> add = null;
        add = each =>
        {
            shown.Add(each);
            foreach (Transform child in each)
                if (child.gameObject.activeSelf)
                    add(child);
        };
        foreach (Transform root in UnityEngine.Object.FindObjectsOfType<Transform>().Where(each => each.parent == null))
            add(root);
        return shown;
    }

    static string Path(Transform _shown)
    {
        string name = _shown.name.Replace("(Clone)", "");
        return _shown.parent == null ? name : Path(_shown.parent) + "/" + name;
    }

    /// <summary>The one active object _name names (preferring those that take a touch), or null, said so with the candidates.</summary>
    static GameObject Find(string _name, Action<string> _print)
    {
        List<Transform> shown = Shown();
        // NAME#N: the Nth of the objects NAME names, in the order `screen` lists them (a list's entries).
        int hash = _name.LastIndexOf('#'), nth;
        if (hash < 1 || !int.TryParse(_name.Substring(hash + 1), out nth))
            nth = 0;
        string name = nth > 0 ? _name.Substring(0, hash) : _name;
        List<Transform> found = shown.Where(each => Path(each) == name || Path(each).EndsWith("/" + name)).ToList();
        if (found.Count > 1 && found.Any(TakesTouch))
            found = found.Where(TakesTouch).ToList();
        if (nth == 0 && found.Count == 1 || nth > 0 && nth <= found.Count)
            return found[Math.Max(nth, 1) - 1].gameObject;
        if (found.Count > 1)
            _print("\"" + _name + "\" names " + found.Count + " active objects: " + string.Join(", ", found.Select(Path)) + ". Nothing is touched.");
        else
        {
            string last = _name.Split('/').Last().ToLowerInvariant();
            List<string> near = shown.Where(each => TakesTouch(each) && Near(last, each.name.Replace("(Clone)", "").ToLowerInvariant())).Select(Path).ToList();
            _print("No active object is named \"" + _name + "\"; nothing is touched." + (near.Count > 0 ? " Did you mean " + string.Join(", ", near) + "?" : " `screen` lists what takes a touch."));
        }
        return null;
    }

    // Two names a slip apart: one holds the other, or a few letters differ (edit distance).
    static bool Near(string _a, string _b)
    {
        if (_a.Contains(_b) || _b.Contains(_a))
            return true;
        int[] row = Enumerable.Range(0, _b.Length + 1).ToArray();
        for (int i = 1; i <= _a.Length; i++)
        {
            int diagonal = row[0];
            row[0] = i;
            for (int j = 1; j <= _b.Length; j++)
            {
                int above = row[j];
                row[j] = Math.Min(Math.Min(row[j] + 1, row[j - 1] + 1), diagonal + (_a[i - 1] == _b[j - 1] ? 0 : 1));
                diagonal = above;
            }
        }
        return row[_b.Length] <= Math.Max(1, _a.Length / 4);
    }

    /// <summary>What the device draws under the finger on _target: the object itself, unless its collider is for the physics raycasts to find.</summary>
    static GameObject Drawn(GameObject _target)
    {
        return _target.GetComponent<Collider>() == null ? _target : null;
    }

    /// <summary>
    /// The screen point where _target is seen: a UI object's place on its canvas, another where the main camera sees
    /// it (the middle of its collider), as the screen shows the main camera's picture whatever texture it renders to.
    /// False, and said so, for a world object the camera does not see.
    /// </summary>
    static bool OnScreen(GameObject _target, Action<string> _print, out Vector2 _point)
    {
        Canvas canvas = _target.GetComponentInParent<Canvas>();
        Collider collider = _target.GetComponent<Collider>();
        Camera camera = Camera.main;
        if (canvas != null && collider == null || camera == null)
        {
            RectTransform rect = _target.transform as RectTransform;
            Vector3 world = rect != null ? rect.TransformPoint(rect.rect.center) : _target.transform.position;
            Canvas root = canvas == null ? null : canvas.rootCanvas;
            if (root != null && root.renderMode == RenderMode.ScreenSpaceCamera && root.worldCamera != null)
                world = root.worldCamera.WorldToScreenPoint(world);
            else if (root != null && root.renderMode == RenderMode.WorldSpace && (root.worldCamera != null || camera != null))
                world = (root.worldCamera != null ? root.worldCamera : camera).WorldToScreenPoint(world);
            _point = OnTheGlass(world);
            return true;
        }
        Vector3 seen = camera.WorldToViewportPoint(collider != null ? collider.bounds.center : _target.transform.position);
        _point = OnTheGlass(new Vector2(seen.x * Screen.width, seen.y * Screen.height));
        if (seen.z > 0f && seen.x >= 0f && seen.x <= 1f && seen.y >= 0f && seen.y <= 1f || collider == null)
            return true;
        _print(Path(_target.transform) + " is not on the screen: the camera does not see it. Nothing is touched.");
        return false;
    }

    static Vector2 OnTheGlass(Vector2 _point)
    {
        return new Vector2(Mathf.Clamp(_point.x, 0f, Screen.width - 1), Mathf.Clamp(_point.y, 0f, Screen.height - 1));
    }
}
