// The example host: starts the game on its intro screen and plays it from typed actions, one a line.
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from standard input. Scenes.Start builds and opens the game, then each line is
/// one action, carried out at once. Frames pass only on wait, press and click, apart from the
/// frames Start itself runs.
/// </summary>
public static class Program
{
    /// <summary>
    /// Printed for any line that is not understood: an unknown action, a missing or unparsable
    /// argument, or a set whose slider is not found. The line is then skipped and reading goes on.
    /// </summary>
    const string Usage = "actions: wait SECONDS | hold KEY | release KEY | press KEY (LeftArrow, RightArrow, UpArrow, Escape)"
        + " | click [CLASS.]METHOD [ARG] (then one frame) | tilt X | set NAME VALUE | show";

    /// <summary>
    /// Numbers are read and written with the invariant culture, so "0.5" parses the same on every
    /// machine and printouts always use a dot.
    /// </summary>
    static readonly CultureInfo s_invariant = CultureInfo.InvariantCulture;

    public static int Main(string[] args)
    {
        // The first argument is the save folder; without one the current directory is used.
        Scenes.Start(args.Length > 0 ? args[0] : ".");
        string line;
        // HasQuit is tested before each read, so no further line is consumed once the game quits.
        // End of input also ends the loop.
        while (!Application.HasQuit && (line = Console.ReadLine()) != null)
        {
            // A null separator array splits on any whitespace, and empty entries are dropped, so "
            // wait   1.5 " gives ["wait", "1.5"].
            string[] words = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            // Blank lines and lines starting with # are skipped silently, so an action script can
            // carry comments.
            if (words.Length == 0 || words[0].StartsWith("#"))
            {
                continue;
            }
            // The action word is case-insensitive, and key names are parsed ignoring case. Class,
            // method and object names must match exactly.
            string action = words[0].ToLowerInvariant();
            // A missing argument is null, and TryParse of null fails, so "wait" alone falls
            // through to the usage text.
            string arg = words.Length > 1 ? words[1] : null;
            float number;
            KeyCode key;
            Slider slider;
            if (action == "wait" && float.TryParse(arg, NumberStyles.Float, s_invariant, out number))
            {
                Engine.Run(number);
            }
            else if ((action == "hold" || action == "release" || action == "press") && Enum.TryParse(arg, true, out key))
            {
                // hold and press put the key down, and release lifts it. A held key stays down
                // across later actions until it is released.
                Input.SetKey(key, action != "release");
                // A press is down for exactly one frame and up for the next, so the game sees both
                // the down and the up edge.
                if (action == "press")
                {
                    Engine.Step();
                    Input.SetKey(key, false);
                    Engine.Step();
                }
            }
            else if (action == "click" && arg != null)
            {
                // The optional third word becomes the method's single argument; any further words
                // are ignored.
                Click(arg, words.Length > 2 ? words[2] : null);
            }
            else if (action == "tilt" && float.TryParse(arg, NumberStyles.Float, s_invariant, out number))
            {
                // Every tilt also reports the platform as Android. The reading has only an x part
                // and stays until the next tilt.
                Application.platform = RuntimePlatform.Android;
                Input.acceleration = new Vector3(number, 0f, 0f);
            }
            else if (action == "set" && words.Length > 2 && float.TryParse(words[2], NumberStyles.Float, s_invariant, out number)
                && (slider = FindSlider(arg)) != null)
            {
                // Reached only when the value parses and FindSlider found a slider. Setting value
                // fires the slider's onValueChanged listeners when the value changes, as a drag
                // would, but no frame passes.
                slider.value = number;
            }
            else if (action == "show")
            {
                Show();
            }
            else
            {
                Console.WriteLine(Usage);
            }
        }
        // Always returns 0, whatever the actions did.
        return 0;
    }

    /// <summary>What a button's OnClick does: the game's method on the active object that has it, then a frame.</summary>
    static void Click(string target, string arg)
    {
        // Only behaviours whose type lives in the game's assembly are candidates, which keeps
        // engine and UI components out.
        Assembly game = typeof(GameManager).Assembly;
        // Splits at the last dot: "UIManager.intro_start" gives class "UIManager" and method
        // "intro_start". With no dot, dot is -1, the class is null and the whole text is the
        // method.
        int dot = target.LastIndexOf('.');
        string className = dot < 0 ? null : target.Substring(0, dot);
        string methodName = target.Substring(dot + 1);
        // The argument picks the arity: with ARG only one-parameter methods match, without it only
        // parameterless ones.
        int argCount = arg == null ? 0 : 1;
        // Queries a copy of the object list. Per behaviour it takes the first public instance
        // method with that name and arity that a game type declares, so engine base-class methods
        // never match. The class filter compares the short type name.
        var found = Engine.Objects.ToArray().Where(go => go.activeInHierarchy)
            .SelectMany(go => go.GetComponents<MonoBehaviour>())
            .Where(mb => mb.GetType().Assembly == game && (className == null || mb.GetType().Name == className))
            .Select(mb => new
            {
                Target = mb,
                Method = mb.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance).FirstOrDefault(
                    m => m.Name == methodName && m.DeclaringType.Assembly == game && m.GetParameters().Length == argCount)
            })
            .Where(f => f.Method != null).ToList();
        // A click is ambiguous only across different classes. Several objects of one class are not
        // an error; the first in object order is used.
        string[] classes = found.Select(f => f.Target.GetType().Name).Distinct().ToArray();
        if (found.Count == 0)
        {
            Console.WriteLine("click: no active object has " + target + (argCount == 0 ? "()" : "(ARG)"));
            return;
        }
        if (classes.Length > 1)
        {
            Console.WriteLine("click: several have " + methodName + ", say " + string.Join(" or ", classes.Select(c => c + "." + methodName)));
            return;
        }
        MethodInfo method = found[0].Method;
        object[] values = null;
        if (argCount == 1)
        {
            Type type = method.GetParameters()[0].ParameterType;
            try
            {
                // Enums parse by name, ignoring case. Other types go through Convert.ChangeType
                // with the invariant culture, so "1.5" becomes a float, "true" a bool, and a
                // string parameter gets the text as typed.
                values = new object[] { type.IsEnum ? Enum.Parse(type, arg, true) : Convert.ChangeType(arg, type, s_invariant) };
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException || e is InvalidCastException || e is OverflowException)
            {
                // A text that does not fit the type is reported, and the method is neither called
                // nor followed by a frame.
                Console.WriteLine("click: " + arg + " is not a " + type.Name);
                return;
            }
        }
        try
        {
            // DoNotWrapExceptions lets the method's own exception reach the catch rather than a
            // TargetInvocationException around it, so the printout names the real error.
            object result = method.Invoke(found[0].Target, BindingFlags.DoNotWrapExceptions, null, values, null);
            // Only non-void results are printed, as "TARGET -> " followed by the result's
            // ToString.
            if (method.ReturnType != typeof(void))
            {
                Console.WriteLine(target + " -> " + result);
            }
        }
        catch (Exception e)
        {
            // A throwing method is reported and the run carries on.
            Console.WriteLine("click: " + target + " threw " + e);
        }
        // One frame follows every call, including one that threw. The earlier returns for no
        // match, ambiguity or a bad argument pass no frame.
        Engine.Step();
    }

    /// <summary>The slider of the active object of that name, as the finger finds it.</summary>
    static Slider FindSlider(string name)
    {
        // Matches exact names among objects active in the hierarchy and skips same-named objects
        // without a Slider. Returns null when none qualifies.
        return Engine.Objects.ToArray().Where(go => go.activeInHierarchy && go.name == name)
            .Select(go => go.GetComponent<Slider>()).FirstOrDefault(s => s != null);
    }

    /// <summary>Each active UI object by name, indented under the shown object above it, with its text or fill.</summary>
    static void Show()
    {
        // The header gives game time to two decimals, then the player's x and state when a run or
        // the tutorial is present.
        string status = "--- t=" + Time.time.ToString("0.00", s_invariant) + " s";
        Player player = UnityEngine.Object.FindObjectOfType<Player>();
        TutorialPlayer tutorialPlayer = UnityEngine.Object.FindObjectOfType<TutorialPlayer>();
        // The main game wins when both a Player and a TutorialPlayer exist. Each branch also needs
        // its manager's instance; otherwise only the time is printed.
        if (player != null && GameManager.instance != null)
        {
            status += ", player x=" + player.transform.position.x.ToString("0.00", s_invariant) + ", state " + GameManager.instance.current_playState()
                + ", HP " + GameManager.instance.m_playHeart.ToString("0.0", s_invariant);
        }
        else if (tutorialPlayer != null && TutorialManager.instance != null)
        {
            status += ", player x=" + tutorialPlayer.transform.position.x.ToString("0.00", s_invariant) + ", state " + TutorialManager.instance.m_playerState;
        }
        Console.WriteLine(status + " ---");
        // Starts only from active root objects; ShowTree walks down from each.
        foreach (GameObject go in Engine.Objects.ToArray().Where(go => go.transform.parent == null && go.activeInHierarchy))
        {
            ShowTree(go, 0);
        }
    }

    /// <summary>
    /// Prints an object only when Describe has something for it. A skipped object adds no indent,
    /// so its children print at its own depth; a text under an undescribed root prints unindented.
    /// </summary>
    static void ShowTree(GameObject go, int depth)
    {
        string what = Describe(go);
        if (what != null)
        {
            Console.WriteLine(new string(' ', depth * 2) + go.name + what);
            depth++;
        }
        for (int i = 0; i < go.transform.childCount; i++)
        {
            GameObject child = go.transform.GetChild(i).gameObject;
            // The parent is already active in the hierarchy, so the child's own flag is enough to
            // keep the walk on active objects.
            if (child.activeSelf)
            {
                ShowTree(child, depth);
            }
        }
    }

    /// <summary>
    /// Returns null for objects with nothing to show. Otherwise the text starts with a space, so it
    /// can follow the name directly.
    /// </summary>
    static string Describe(GameObject go)
    {
        Text text = go.GetComponent<Text>();
        Image image = go.GetComponent<Image>();
        Button button = go.GetComponent<Button>();
        Slider slider = go.GetComponent<Slider>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button, Slider or Toggle counts even when disabled; a Text or Image counts only when
        // enabled.
        bool shown = (text != null && text.enabled) || (image != null && image.enabled) || button != null || slider != null || toggle != null;
        if (!shown)
        {
            return null;
        }
        string what = "";
        if (text != null && text.enabled)
        {
            what += " \"" + text.text + "\"";
        }
        if (image != null && image.enabled && image.sprite != null)
        {
            what += " (" + image.sprite.name + ")";
        }
        // Fill is printed only below full: 0.35 gives " fill 0.35", and a full image adds nothing.
        if (image != null && image.enabled && image.fillAmount < 1f)
        {
            what += " fill " + image.fillAmount.ToString("0.00", s_invariant);
        }
        if (button != null)
        {
            // A disabled button still shows, marked off.
            what += button.enabled ? " [button]" : " [button, off]";
        }
        if (slider != null)
        {
            what += " = " + slider.value.ToString("0.00", s_invariant);
        }
        if (toggle != null)
        {
            what += toggle.isOn ? " [x]" : " [ ]";
        }
        return what;
    }
}
