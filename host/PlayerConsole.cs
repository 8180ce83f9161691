// The player's part of the host: with no screen, keyboard or mouse, the player acts on the running game by lines
// on the standard input, as the engine's input and the widget library's event system would hand them on:
//   click NAME [N]      click the active object of that name (or path), the Nth of those shown (1 unless given, in
//                       the order they were made): its buttons and OnClick handlers hear it
//   type NAME TEXT      type the text into the input field of that name (a field not selected is clicked into
//                       first, and the text typed a moment later)
//   clear NAME          delete the text of the input field of that name (as selecting all of it and deleting)
//   slide NAME VALUE    drag the slider of that name to the value (0 to 1)
//   press KEY           a key (a KeyCode name) or an input axis (its name) pressed for one frame, then let up for one
//   hold KEY [VALUE]    a key or an axis held (an axis at VALUE, 1 unless given: -1 is its other key)
//   release KEY
//   mouse N             mouse button N clicked for one frame
//   look NAME [N]       prints whether the object (the Nth of that name, as for click) is shown, and its label's
//                       text (when it has a label; an input field's text; a slider's value)
//   wait SECONDS        lets the game run before the next line (for lines given all at once)
using System;
using System.Collections.Concurrent;
using System.Threading;
using UnityEngine;

public static class PlayerConsole
{
    static readonly BlockingCollection<string> s_Lines = new BlockingCollection<string>();
    static float s_WaitUntil;
    static string s_Release;
    static string[] s_Typing;
    static UIInput s_ClickedInto;

    public static void Start()
    {
        Thread reader = new Thread(() =>
        {
            string line;
            while ((line = Console.In.ReadLine()) != null) s_Lines.Add(line);
        }) { IsBackground = true };
        reader.Start();
    }

    /// <summary>
    /// Hands the game the player's lines that are due, before a frame.
    /// </summary>
    public static void Apply()
    {
        if (s_Release != null)
        {
            // a frame with the key up, so that the next line's press of it is a press of its own
            Hold(s_Release, false);
            s_Release = null;
            return;
        }
        string line;
        while (Time.time >= s_WaitUntil && s_Release == null)
        {
            if (s_Typing != null)
            {
                string[] typing = s_Typing;
                s_Typing = null;
                Act(typing);
            }
            else if (s_Lines.TryTake(out line)) Act(line.Trim().Split(new[] { ' ' }, 3));
            else break;
        }
    }

    static void Act(string[] words)
    {
        string what = words.Length > 1 ? words[1] : string.Empty;
        GameObject go = (words[0] == "click" || words[0] == "look") && words.Length > 2 ? EngineHost.Find(what, int.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)) : GameObject.Find(what);
        if (go == null && (words[0] == "click" || words[0] == "type" || words[0] == "clear" || words[0] == "slide" || words[0] == "look"))
        {
            Console.WriteLine(what + ": not shown");
            return;
        }
        UIInput input = words[0] == "type" || words[0] == "clear" ? go.GetComponent<UIInput>() : null;
        if (input != null && !input.isSelected && input != s_ClickedInto)
        {
            // the player clicks into the field, and its keys reach the game a moment later (the game may take the
            // field's selection over a few frames, as the chat does)
            UIStandIn.Select(go);
            s_ClickedInto = input;
            s_Typing = words;
            s_WaitUntil = Time.time + 0.1f;
            return;
        }
        s_ClickedInto = null;
        switch (words[0])
        {
            case "click": UIStandIn.Click(go); break;
            case "type": UIStandIn.Type(input, words.Length > 2 ? words[2] : string.Empty); break;
            case "clear": UIStandIn.Clear(input); break;
            case "slide": UIStandIn.Slide(go.GetComponent<UISlider>(), float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture)); break;
            case "press": Hold(what, true); s_Release = what; break;
            case "hold": Hold(what, true, words.Length > 2 ? float.Parse(words[2], System.Globalization.CultureInfo.InvariantCulture) : 1f); break;
            case "release": Hold(what, false); break;
            case "mouse": Hold("Mouse" + what, true); s_Release = "Mouse" + what; break;
            case "wait": s_WaitUntil = Time.time + float.Parse(what, System.Globalization.CultureInfo.InvariantCulture); break;
            case "look": Console.WriteLine(what + ": shown " + Shown(go)); break;
            default: Console.WriteLine("unknown: " + words[0]); break;
        }
    }

    // what the object shows: an input field's text, a slider's value, else its label's text
    static string Shown(GameObject go)
    {
        if (go.GetComponents<UIInput>().Length > 0) return go.GetComponents<UIInput>()[0].value;
        UISlider[] sliders = go.GetComponents<UISlider>();
        if (sliders.Length > 0) return sliders[0].value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        return go.GetComponent<UILabel>() == null ? string.Empty : go.GetComponent<UILabel>().text;
    }

    static void Hold(string key, bool down, float axis = 1f)
    {
        KeyCode code;
        if (Enum.TryParse(key, out code) && Enum.IsDefined(typeof(KeyCode), code)) EngineHost.SetKey(code, down);
        else EngineHost.SetAxis(key, down ? axis : 0f);
    }
}
