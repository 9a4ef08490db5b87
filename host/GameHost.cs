// Host: the stand-in for the Unity player on a phone. It starts the boot scene, steps frames,
// takes typed commands (taps, clicks, keys, waits) and shows the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Runs the game in fixed frames. The constructor prepares files, prefabs and scenes and loads
/// boot, Do turns typed commands into input or direct calls, each followed by a stepped frame, and
/// Screen reads the state back as text.
/// </summary>
public class GameHost
{
    /// <summary>
    /// One frame is 1/30 s, so one second of Wait is 30 steps.
    /// </summary>
    public const float FrameTime = 1f / 30f;

    public GameHost(string saveDir)
    {
        // Order matters: the engine is reset, save and resource paths are set before
        // RegisterPrefabs loads config, and scenes are registered before the boot load.
        Engine.Reset();
        Directory.CreateDirectory(saveDir);
        PlayerPrefs.file = Path.Combine(saveDir, "prefs.json");
        Resources.root = Path.Combine(AppContext.BaseDirectory, "Resources");
        BattleScene.RegisterPrefabs();
        // Boot and Battle build their objects on load, while Empty and Main build nothing.
        SceneManager.Register(SceneIndex.BootScene, "Boot", BootScene.Build);
        SceneManager.Register(SceneIndex.EmptyScene, "Empty", () => { });
        SceneManager.Register(SceneIndex.MainScene, "Main", () => { });
        SceneManager.Register(SceneIndex.Battle, "Battle", BattleScene.Build);
        SceneManager.LoadScene(SceneIndex.BootScene);
    }

    public bool Quit { get { return Engine.quitRequested; } }

    /// <summary>
    /// The half-frame margin rounds to the nearest frame count and absorbs float drift. Wait(1)
    /// steps 30 times, Wait(0.02) steps once (0 &lt; 0.0033), and Wait(0.01) steps not at all.
    /// </summary>
    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds - FrameTime / 2; t += FrameTime)
        {
            Engine.Step(FrameTime);
        }
    }

    /// <summary>
    /// Runs one typed command and returns what went wrong, or null.
    /// </summary>
    public string Do(string line)
    {
        string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return null;
        // The words after the command rejoined with single spaces; only the key commands use it.
        string arg = words.Length > 1 ? string.Join(" ", words.Skip(1)) : null;
        switch (words[0].ToLowerInvariant())
        {
            // Parsed with the invariant culture, so "0.5" means half a second in any locale.
            case "wait": Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture)); return null;
            case "tap": return Tap(words[1], words.Skip(2).ToArray());
            // The index defaults to 0, the first matching button.
            case "click": return Click(words[1], words.Length > 2 ? int.Parse(words[2]) : 0);
            // press holds the key for one frame and releases it for another. hold leaves it down
            // until a later release.
            case "press": return Key(arg, true, true);
            case "hold": return Key(arg, true, false);
            case "release": return Key(arg, false, false);
            case "quit": Engine.quitRequested = true; return null;
            // Nothing to do: Program prints the screen after every command.
            case "screen": return null;
            default: return "unknown command " + words[0];
        }
    }

    string Key(string name, bool down, bool release)
    {
        KeyCode key;
        // Matching is case-insensitive, so "space" and "Space" both name KeyCode.Space.
        if (name == null || !Enum.TryParse(name, true, out key)) return "unknown key " + name;
        Input.SetKey(key, down);
        Engine.Step(FrameTime);
        if (release)
        {
            Input.SetKey(key, false);
            Engine.Step(FrameTime);
        }
        return null;
    }

    /// <summary>
    /// Calls the public method that a button would call, on the top dialog, else the current view,
    /// else the battle GUI.
    /// </summary>
    string Tap(string method, string[] args)
    {
        // Search order is the top dialog if active, then active views, then the battle GUI. Each
        // target is searched before its child behaviours, and the first public method with that
        // name and argument count wins.
        var targets = new List<Component>();
        BaseDialog dialog = DialogManager.CurrentDialog();
        if (dialog != null && dialog.gameObject.activeInHierarchy) targets.Add(dialog);
        targets.AddRange(Views());
        targets.Add(UnityEngine.Object.FindObjectOfType<InGameGUI>());
        foreach (Component target in targets.Where(t => t != null)
                     .SelectMany(t => new[] { t }.Concat(t.GetComponentsInChildren<MonoBehaviour>())))
        {
            MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .FirstOrDefault(x => x.Name == method && x.GetParameters().Length == args.Length);
            if (m == null) continue;
            // Each text argument is converted to its parameter's type before the call, then one
            // frame runs.
            m.Invoke(target, args.Select((a, i) => Convert(a, m.GetParameters()[i].ParameterType)).ToArray());
            Engine.Step(FrameTime);
            return null;
        }
        return "nothing on screen has " + method;
    }

    static object Convert(string text, Type type)
    {
        // Enums parse by name case-insensitively, and other types use ChangeType with the
        // invariant culture, so "1.5" becomes a float 1.5.
        if (type.IsEnum) return Enum.Parse(type, text, true);
        return System.Convert.ChangeType(text, type, System.Globalization.CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// Clicks an active Button whose listeners the code added, by its object's name and index.
    /// </summary>
    string Click(string name, int index)
    {
        // Only active objects with that exact name and a Button count. The index picks among them
        // in SceneObjects order.
        Button[] buttons = Engine.SceneObjects()
            .Where(go => go.name == name && go.activeInHierarchy)
            .Select(go => go.GetComponent<Button>()).Where(b => b != null).ToArray();
        if (index >= buttons.Length) return "no button " + name + " " + index;
        // A button that cannot be interacted with is refused with a message rather than invoked.
        if (!buttons[index].interactable) return "button " + name + " " + index + " is not interactable";
        buttons[index].onClick.Invoke();
        Engine.Step(FrameTime);
        return null;
    }

    static IEnumerable<View> Views()
    {
        return Engine.SceneObjects().Where(go => go.activeInHierarchy)
            .Select(go => go.GetComponent<View>()).Where(v => v != null);
    }

    /// <summary>
    /// The screen as text: the views and open dialogs with their active labels, the purse and, in
    /// battle, both fighters' HP and KI.
    /// </summary>
    public string Screen()
    {
        var sb = new StringBuilder();
        DataManager data = UnityEngine.Object.FindObjectOfType<DataManager>();
        // No purse line is printed until save data exists.
        if (data != null && data.saveData != null)
            sb.AppendLine(string.Format("zeni {0}  diamond {1}", data.zeni, data.diamond));
        foreach (View view in Views())
            Labels(sb, "view " + view.viewID, view.gameObject);
        BaseDialog top = DialogManager.CurrentDialog();
        // OrderBy puts false before true and keeps order otherwise, so the top dialog is listed
        // last.
        foreach (BaseDialog dialog in Engine.SceneObjects().Where(go => go.activeInHierarchy)
                     .Select(go => go.GetComponent<BaseDialog>()).Where(d => d != null)
                     .OrderBy(d => d == top))
            Labels(sb, "dialog " + dialog.dialogID + (dialog == top ? ", on top" : ""), dialog.gameObject);
        InGameGUI gui = UnityEngine.Object.FindObjectOfType<InGameGUI>();
        if (gui != null) Labels(sb, "battle", gui.gameObject);
        // HP is truncated to an int, KI is rounded to no decimals, and the state's class name is
        // shown when one is set.
        foreach (BaseCharacter fighter in Engine.SceneObjects().Where(go => go.activeInHierarchy)
                     .Select(go => go.GetComponent<BaseCharacter>()).Where(c => c != null))
            sb.AppendLine(string.Format("  {0}: HP {1} KI {2:0} {3}", fighter.name, (int)fighter.HP, (float)fighter.KI,
                fighter.currentState == null ? "" : fighter.currentState.GetType().Name));
        return sb.ToString();
    }

    static void Labels(StringBuilder sb, string title, GameObject root)
    {
        sb.AppendLine("[" + title + "]");
        // Only active Text objects are returned, and empty or disabled labels are skipped. Line
        // breaks print as " / ".
        foreach (Text text in root.GetComponentsInChildren<Text>())
        {
            if (text.enabled && !string.IsNullOrEmpty(text.text))
                sb.AppendLine("  " + text.gameObject.name + ": " + text.text.Replace("\n", " / "));
        }
    }
}
