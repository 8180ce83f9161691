/*
 * Shows error dialogues outside the log-in screen. Init hands it the scene's factory; each window is
 * a GenericErrorDialogue built from that factory and destroyed when one of its buttons is pressed,
 * after which the button's own action runs. A window that reports an error also sends it to the
 * remote log.
 */
using System;
using Svelto.Factories;
using Svelto.ServiceLayer;
using UnityEngine;

public static class ErrorWindow
{
    public static void Init(IGameObjectFactory factory)
    {
        _factory = factory;
    }

    public static bool IsErrorWindowOpen()
    {
        return _openWindows > 0;
    }

    public static void ShowStandardErrorWindow(ServiceBehaviour behaviour)
    {
        ShowErrorWindow(new GenericErrorData(behaviour.errorTitle, behaviour.errorBody, behaviour.mainText,
            behaviour.alternativeText, behaviour.MainBehaviour, behaviour.Alternative), null, true);
    }

    public static void ShowErrorWindow(GenericErrorData errorData, Action onClosed, bool logError)
    {
        if (logError)
        {
            RemoteLogger.LogError(errorData.header, errorData.body, null, null);
        }

        GenericErrorDialogue dialogue = _factory.Build("GenericErrorDialogue").GetComponent<GenericErrorDialogue>();
        _openWindows++;

        GenericErrorData shown = new GenericErrorData(errorData.header, errorData.body, errorData.okButtonText,
            errorData.cancelButtonText, Closing(dialogue, errorData.onOkClicked, onClosed),
            Closing(dialogue, errorData.onCancelClicked, onClosed));
        dialogue.Open(shown);
    }

    static Action Closing(GenericErrorDialogue dialogue, Action onClicked, Action onClosed)
    {
        return delegate
        {
            dialogue.Close();
            UnityEngine.Object.Destroy(dialogue.gameObject);
            _openWindows--;

            if (onClicked != null)
            {
                onClicked();
            }
            if (onClosed != null)
            {
                onClosed();
            }
        };
    }

    static IGameObjectFactory _factory;
    static int _openWindows;
}
