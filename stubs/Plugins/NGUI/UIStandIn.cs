// Stand-in for the NGUI widget library: what its event system does when the player acts on a
// widget, for the host and the tests to call. Click, Select, Hover and Press send the message the
// library sends (OnClick, OnSelect, OnHover, OnPress) to every script on the object, which is how
// buttons, toggles, event listeners and the game's own OnClick handlers hear of it; Type, Clear and
// Submit work an input field as typing, deleting its text and pressing Enter do, Slide a slider as
// dragging its thumb.
using System;
using System.Reflection;
using UnityEngine;

public static class UIStandIn
{
    /// <summary>
    /// The press before the click takes the selection (the selected field hears OnSelect(false)
    /// before the clicked object's click).
    /// </summary>
    public static void Click(GameObject go)
    {
        Select(go);
        Send(go, "OnClick", null);
    }

    public static void Select(GameObject go)
    {
        UICamera.selectedObject = go;
    }

    public static void Hover(GameObject go, bool isOver)
    {
        Send(go, "OnHover", isOver);
    }

    public static void Press(GameObject go, bool isPressed)
    {
        Send(go, "OnPress", isPressed);
    }

    /// <summary>
    /// Types the text into the input, character by character through its validator; the keys go
    /// to the selected input, so one that is not selected is selected first (as the player's click
    /// into it does).
    /// </summary>
    public static void Type(UIInput input, string text)
    {
        if (!input.isSelected)
        {
            Select(input.gameObject);
        }
        input.Insert(text);
    }

    /// <summary>
    /// Deletes the input's text, as the player selecting all of it and pressing Delete does (an
    /// input that is not selected is selected first).
    /// </summary>
    public static void Clear(UIInput input)
    {
        if (!input.isSelected)
        {
            Select(input.gameObject);
        }
        input.value = string.Empty;
    }

    public static void Submit(UIInput input)
    {
        input.Submit();
    }

    /// <summary>
    /// Drags the slider's thumb to the value (0 to 1).
    /// </summary>
    public static void Slide(UISlider slider, float value)
    {
        slider.value = value;
    }

    /// <summary>
    /// Calls the named message on every script of an active object: the most derived method
    /// with that name that takes the argument (or nothing, when the argument is null).
    /// </summary>
    public static void Send(GameObject go, string message, object arg)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        foreach (MonoBehaviour script in go.GetComponents<MonoBehaviour>())
        {
            if (script == null)
            {
                continue;
            }
            System.Type[] signature = arg == null ? System.Type.EmptyTypes : new System.Type[] { arg.GetType() };
            for (System.Type type = script.GetType(); type != null && type != typeof(MonoBehaviour); type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, signature, null);
                if (method != null)
                {
                    try
                    {
                        method.Invoke(script, arg == null ? null : new object[] { arg });
                    }
                    catch (TargetInvocationException e)
                    {
                        Debug.LogException(e.InnerException ?? e);
                    }
                    break;
                }
            }
        }
    }
}
