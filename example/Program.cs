// The start: builds the scene, runs frames through the engine stand-in's loop, and takes each
// command-line argument as one press of a UI button, Type.Method[:argument,...] (Type may also be an
// object's name), then runs a second of frames and prints what the screen and the log show.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// RunSecond takes this many steps of 1/30 each, which add up to one second.
    /// </summary>
    const int FramesPerSecond = 30;

    public static void Main(string[] args)
    {
        SceneBuilder.Build();
        var screen = new ScreenReport();
        RunSecond();
        screen.Print();
        foreach (string press in args)
        {
            Console.WriteLine("> " + press);
            Press(press);
            RunSecond();
            screen.Print();
        }
    }

    public static void RunSecond()
    {
        for (int i = 0; i < FramesPerSecond; i++)
        {
            EngineLoop.Step(1f / FramesPerSecond);
        }
    }

    /// <summary>Invokes a handler on the scene's object, as a button's click or the engine would.</summary>
    public static void Press(string press)
    {
        int colon = press.IndexOf(':');
        // With no colon there are no tokens, so only parameterless methods can match. Example:
        // Bank.DeductMoney:200 gives head Bank.DeductMoney and tokens [200].
        string head = colon < 0 ? press : press.Substring(0, colon);
        string[] tokens = colon < 0 ? new string[0] : press.Substring(colon + 1).Split(',');
        // Splits at the last dot, so head needs one: Bank.DeductMoney gives target Bank and method
        // DeductMoney.
        string target = head.Substring(0, head.LastIndexOf('.'));
        string method = head.Substring(head.LastIndexOf('.') + 1);
        // Active objects come first, because OrderBy puts false before true. A component qualifies
        // by its type name, or by its object's name, which lets every component of that object be
        // tried.
        List<Component> candidates = EngineLoop.Objects.OrderBy(g => !g.activeInHierarchy)
            .SelectMany(g => g.GetComponents<Component>().Where(c => c.GetType().Name == target || g.name == target)).ToList();
        foreach (Component c in candidates)
        {
            // Overloads are tried in turn, and the first whose parameters the tokens fit runs and
            // ends the press.
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Where(m => m.Name == method))
            {
                object[] values = Convert(m.GetParameters(), tokens);
                if (values != null)
                {
                    // A handler's exception is unwrapped and logged, and the press still counts as
                    // done.
                    try
                    {
                        m.Invoke(c, values);
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException);
                    }
                    return;
                }
            }
        }
        Console.WriteLine("No " + head + " in the scene takes " + string.Join(",", tokens));
    }

    /// <summary>
    /// Fits the tokens to the parameters in order, or returns null. A Vector3 takes three tokens
    /// and every other type takes one: (Vector3, bool) with 1,0,2,true gives Vector3(1, 0, 2) and
    /// true, and next ends at 4.
    /// </summary>
    static object[] Convert(ParameterInfo[] parameters, string[] tokens)
    {
        var values = new List<object>();
        int next = 0;
        foreach (ParameterInfo p in parameters)
        {
            Type type = p.ParameterType;
            int count = type == typeof(Vector3) ? 3 : 1;
            if (next + count > tokens.Length)
            {
                return null;
            }
            string token = tokens[next];
            object value;
            // A bool or int token that fails to parse drops to the last branch, which can never
            // yield a bool or int, so the method is rejected.
            if (type == typeof(Vector3))
            {
                value = new Vector3(Number(tokens[next]), Number(tokens[next + 1]), Number(tokens[next + 2]));
            }
            else if (type == typeof(bool) && bool.TryParse(token, out bool b))
            {
                value = b;
            }
            else if (type == typeof(int) && int.TryParse(token, out int i))
            {
                value = i;
            }
            else if (type == typeof(float))
            {
                value = Number(token);
            }
            else if (type == typeof(string))
            {
                value = token;
            }
            else
            {
                // Any other type names a scene object and gets the object itself, its transform,
                // or its first component of that type; if none is found, the method is rejected.
                GameObject g = EngineLoop.Objects.FirstOrDefault(o => o.name == token);
                value = g == null ? null : type == typeof(GameObject) ? g : type == typeof(Transform) ? g.transform
                    : g.GetComponents<Component>().FirstOrDefault(c => type.IsInstanceOfType(c));
                if (value == null)
                {
                    return null;
                }
            }
            values.Add(value);
            next += count;
        }
        // Leftover tokens reject the method too.
        return next == tokens.Length ? values.ToArray() : null;
    }

    static float Number(string token)
    {
        // Invariant culture reads 1.5 the same on every locale; a token that is not a number
        // throws FormatException, which Press does not catch.
        return float.Parse(token, CultureInfo.InvariantCulture);
    }
}

/// <summary>Prints what changed on screen since the last report: texts, objects, sounds and the player.</summary>
public class ScreenReport
{
    /// <summary>
    /// Each object's activeSelf at the last report, compared against to find new, shown, hidden and
    /// gone objects.
    /// </summary>
    readonly Dictionary<GameObject, bool> shown = new Dictionary<GameObject, bool>();
    /// <summary>
    /// How many clips each source had already reported, so each sound prints only once.
    /// </summary>
    readonly Dictionary<AudioSource, int> heard = new Dictionary<AudioSource, int>();

    public void Print()
    {
        List<GameObject> now = EngineLoop.Objects.ToList();
        var lines = new List<string>();
        foreach (GameObject g in now)
        {
            if (!shown.TryGetValue(g, out bool was))
            {
                // The map is empty at the first report, so nothing counts as new then; after that,
                // only new roots are listed.
                if (g.transform.parent == null && shown.Count > 0)
                {
                    lines.Add("new: " + g.name + " at " + g.transform.position);
                }
            }
            else if (was != g.activeSelf)
            {
                lines.Add((g.activeSelf ? "shown: " : "hidden: ") + g.name);
            }
        }
        // Roots still in the map for which !g now holds are reported gone.
        foreach (GameObject g in shown.Keys.Where(g => !g && g.transform.parent == null))
        {
            lines.Add("gone: " + g.name);
        }
        shown.Clear();
        now.ForEach(g => shown[g] = g.activeSelf);
        var sounds = new List<string>();
        foreach (AudioSource source in now.Select(g => g.GetComponent<AudioSource>()).Where(s => s != null))
        {
            // A source not seen before starts at zero, so its whole played list prints; a null
            // clip prints as none.
            heard.TryGetValue(source, out int count);
            sounds.AddRange(source.played.Skip(count).Select(c => c == null ? "none" : c.name));
            heard[source] = source.played.Count;
        }
        if (sounds.Count > 0)
        {
            lines.Add("sound: " + string.Join(", ", sounds));
        }
        // Lists the non-empty texts on objects active in the hierarchy, as name then text.
        var texts = now.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<Text>()).Where(t => t != null && t.text != "");
        lines.Add("screen: " + string.Join(" | ", texts.Select(t => t.name + " " + t.text)));
        PlayerController player = GameManager.Instance.player;
        lines.Add("player: health " + player.health + " at " + player.transform.position + (GameManager.Instance.InTheCar ? " in the car" : ""));
        lines.ForEach(Console.WriteLine);
    }
}
