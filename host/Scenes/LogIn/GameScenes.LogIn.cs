using Login;
using UnityEngine;

public static partial class GameScenes
{
    // The log-in scene's objects that its start needs: the log-in's dialogs, held under the names of its fields,
    // hidden until the log-in opens them (the e-mail capture's, the error dialog, the Steam log-in's), the Steam
    // log-in's panel and buttons, the cursor set-up of the scene that starts first, the log-in button and the hour's
    // time-out quit.
    static partial void BuildLogIn(GameObject root)
    {
        EmailCapture email = (EmailCapture)EngineHost.AddSceneObject(root, typeof(EmailCapture));
        email.CaptureEmailDialog.gameObject.SetActive(false);
        // the e-mail dialog's buttons: submit, later, don't ask again
        EmailCaptureDialog capture = email.CaptureEmailDialog;
        DialogButton(capture.gameObject, "SubmitButton", capture.OnSubmitClicked);
        DialogButton(capture.gameObject, "LaterButton", capture.OnLaterClicked);
        DialogButton(capture.gameObject, "DontAskAgainButton", capture.OnDontAskAgainClicked);
        email.ValidateEmailDialog.gameObject.SetActive(false);
        email.Reward3Dialog.gameObject.SetActive(false);
        GenericErrorDialogue error = (GenericErrorDialogue)EngineHost.AddSceneObject(root, typeof(GenericErrorDialogue));
        error.name = "errorDialog";
        error.graphicHolder.SetActive(false);
        GameObject steam = new GameObject("SteamLogin");
        steam.transform.parent = root.transform;
        foreach (string name in new[] { "DisplayNameDialog", "PromptDialog", "ConfirmationDialog" })
        {
            InputDialog dialog = (InputDialog)EngineHost.AddSceneObject(steam, typeof(InputDialog));
            dialog.name = name;
            dialog.GraphicHolder.SetActive(false);
        }
        // the Steam log-in's panel, with its log-in button and the button that swaps to the name and password; the
        // display name dialog checks the name as it is typed
        GameObject panel = new GameObject("SteamLoginPanel");
        panel.transform.parent = steam.transform;
        DialogButton(panel, "SteamLoginButton", () => steam.GetComponent<SteamLogin>().LoginWithSteam());
        DialogButton(panel, "UsernameLoginButton", () => steam.GetComponent<SteamLogin>().SwapToUsernameAndPasswordLogin());
        EventDelegate.Add(steam.transform.Find("DisplayNameDialog").GetComponent<InputDialog>().Input.onChange, () => steam.GetComponent<SteamLogin>().CheckPlayerNameAvailablity());
        // the log-in button and the remember-me toggle, which tell the log-in
        DialogButton(root, "LoginButton", () => root.GetComponent<Login.Login>().OnClickLoginButton());
        UIToggle rememberMe = (UIToggle)EngineHost.AddSceneObject(root, typeof(UIToggle));
        rememberMe.name = "rememberMe";
        EventDelegate.Add(rememberMe.onChange, () => root.GetComponent<Login.Login>().OnValueChangeRememberMe());
        EngineHost.AddSceneObject(root, typeof(CursorInit));
        // kept across the scenes that follow
        new GameObject("QuitOnTimeoutThreaded").AddComponent<QuitOnTimeoutThreaded>();
    }

    // a button of the given name under the object, which calls back when clicked
    static void DialogButton(GameObject parent, string name, EventDelegate.Callback onClick)
    {
        UIButton button = (UIButton)EngineHost.AddSceneObject(parent, typeof(UIButton));
        button.name = name;
        EventDelegate.Add(button.onClick, onClick);
    }
}
