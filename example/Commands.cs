/*
 * Runs one text command against the engine host and the loaded scene. The line is split on spaces,
 * and its first word picks the action. Frames and touches go to EngineHost. Button calls, clicks
 * and hits reach scene objects, through reflection, EventTrigger entries and SendMessage. Parse
 * errors and missing words never escape: they are caught and printed as a bad line, and Show
 * prints the current state for checking.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using CoverShooter;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The player's input, one command a line: frames, touches, button calls, taps on EventTrigger
/// objects, enemy fire, scene loads, and the screen and PlayerPrefs printed.
/// </summary>
public static class Commands
{
    public static void Execute(string line)
    {
        // Runs of spaces give no empty words. A blank line gives an empty array, so FirstOrDefault
        // returns null and the null case does nothing.
        var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (words.FirstOrDefault())
            {
                case null:
                    break;
                case "frames":
                    // "frames 3" runs three engine frames; zero or a negative count runs none.
                    for (int i = int.Parse(words[1]); i > 0; i--)
                        EngineHost.Frame();
                    break;
                case "touch":
                    // The form is "touch id phase x y". The phase name ignores case, so "began"
                    // parses as TouchPhase.Began.
                    EngineHost.Touch(new Touch { fingerId = int.Parse(words[1]), phase = Enum.Parse<TouchPhase>(words[2], true), position = new Vector2(Number(words[3]), Number(words[4])) });
                    break;
                case "call":
                    // The argument is optional; Skip(3).FirstOrDefault gives null when the line
                    // has only three words.
                    Call(words[1], words[2], words.Skip(3).FirstOrDefault());
                    break;
                case "click":
                    // Only PointerClick entries run. A missing object or trigger makes the ??
                    // supply an empty sequence, so nothing happens.
                    foreach (var entry in Find(words[1])?.GetComponent<EventTrigger>()?.triggers.Where(e => e.eventID == EventTriggerType.PointerClick) ?? Enumerable.Empty<EventTrigger.Entry>())
                        entry.callback.Invoke(new PointerEventData(EventSystem.current));
                    break;
                case "hit":
                    var target = Find(words[1]);
                    // The hit lands at the target's own position with an upward normal and no
                    // attacker. With DontRequireReceiver, an object without OnHit ignores it. For
                    // example, "hit Enemy 50" takes the 50-health enemy to 0.
                    target?.SendMessage("OnHit", new Hit(target.transform.position, Vector3.up, Number(words[2]), null), SendMessageOptions.DontRequireReceiver);
                    break;
                case "scene":
                    SceneManager.LoadScene(int.Parse(words[1]));
                    break;
                case "show":
                    Show();
                    break;
                case "prefs":
                    // The prefs file path comes from PLAYERPREFS_FILE when that variable is set,
                    // else from the working directory.
                    var path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.txt";
                    Console.WriteLine(File.Exists(path) ? File.ReadAllText(path).TrimEnd() : "(no prefs)");
                    break;
                default:
                    Console.WriteLine("unknown command: " + words[0]);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException || e is InvalidCastException)
        {
            // Missing words raise IndexOutOfRangeException and bad numbers raise FormatException.
            // Both end here; any other exception type goes on to the caller.
            Console.WriteLine("bad line: " + line);
        }
    }

    /// <summary>
    /// Parsing uses the invariant culture, so "1.5" reads the same under any locale.
    /// </summary>
    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    static GameObject Find(string name)
    {
        // Returns null after printing a notice; callers use ?. on the result.
        var found = GameObject.Find(name);
        if (found == null)
            Console.WriteLine("no active object " + name);
        return found;
    }

    /// <summary>A button: calls the public method on the scene's active component of that type.</summary>
    static void Call(string typeName, string methodName, string argument)
    {
        // Types are looked up in Mainmenu's assembly: first by the name as given, then under
        // CoverShooter, so "CharacterHealth" also resolves.
        var type = typeof(Mainmenu).Assembly.GetType(typeName) ?? typeof(Mainmenu).Assembly.GetType("CoverShooter." + typeName);
        var component = type == null ? null : UnityEngine.Object.FindObjectOfType(type);
        var method = type?.GetMethod(methodName, BindingFlags.Public | BindingFlags.Instance);
        if (type == null || component == null || method == null)
        {
            // Reports the first missing piece in order: type, then object, then method.
            Console.WriteLine(type == null ? "unknown type " + typeName : component == null ? "no active " + typeName : typeName + " has no method " + methodName);
            return;
        }
        // Every parameter receives the same argument: enums by name, others through ChangeType.
        // Select is lazy, so conversion errors surface at ToArray. That exception is not a
        // TargetInvocationException, so it reaches Execute's filter.
        var parameters = method.GetParameters().Select(p => p.ParameterType.IsEnum ? Enum.Parse(p.ParameterType, argument) : Convert.ChangeType(argument, p.ParameterType, CultureInfo.InvariantCulture));
        try
        {
            var result = method.Invoke(component, parameters.ToArray());
            if (method.ReturnType != typeof(void))
                Console.WriteLine(typeName + "." + methodName + " returned " + result);
        }
        catch (TargetInvocationException e)
        {
            // Exceptions thrown inside the invoked method arrive wrapped; only the inner type and
            // message are printed.
            Console.WriteLine(e.InnerException.GetType().Name + ": " + e.InnerException.Message);
        }
    }

    /// <summary>Prints the screen: what is active, the texts, the locked buttons, the health, the
    /// camera and the last frame's GUI draws.</summary>
    public static void Show()
    {
        Console.WriteLine("scene " + SceneManager.GetActiveScene().buildIndex);
        // Unlocked and Locked are left out because every level button carries both, which would
        // flood the list.
        var all = UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Select(t => t.name).Where(n => n != "Unlocked" && n != "Locked");
        Console.WriteLine("active: " + string.Join(", ", all));
        foreach (Text text in UnityEngine.Object.FindObjectsOfType(typeof(Text)))
            Console.WriteLine("text " + text.name + ": " + text.text);
        // A button counts as locked when it is not interactable. The line is skipped when no
        // button is locked.
        var locked = UnityEngine.Object.FindObjectsOfType(typeof(Button)).Cast<Button>().Where(b => !b.interactable).Select(b => b.name);
        if (locked.Any())
            Console.WriteLine("locked: " + string.Join(", ", locked));
        foreach (CharacterHealth health in UnityEngine.Object.FindObjectsOfType(typeof(CharacterHealth)))
            Console.WriteLine("health " + health.name + ": " + health.Health + "/" + health.MaxHealth);
        var camera = Camera.main;
        if (camera != null)
            Console.WriteLine("camera at " + camera.transform.position + " forward " + camera.transform.forward + " fov " + camera.fieldOfView.ToString("F1", CultureInfo.InvariantCulture));
        // Draws holds the GUI draws of the last frame. A draw without a texture is printed as a
        // box.
        foreach (var draw in EngineHost.Draws)
            Console.WriteLine("draw " + (draw.texture == null ? "box" : draw.texture.name) + " at " + draw.rect + " alpha " + draw.color.a.ToString("F2", CultureInfo.InvariantCulture));
    }
}
