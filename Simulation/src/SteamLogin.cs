#region

using System;
using System.Collections;
using System.Collections.Generic;
using Svelto.Tasks;
using UnityEngine;

#endregion

public class SteamLogin : MonoBehaviour
{
    private const string PLAYER_NAME_AVAILABLE = "strNameAvailable";
    private const string PLAYER_NAME_UNAVAILABLE = "strDisplayNameInUse";
    private const float AvailabilityTypingDelay = 0.5f;
    private const string DontAskSteamLink = "DontAskSteamLink";

    public Login.Login LoginScript;
    public UIPanel SteamLoginPanel;

    public InputDialog DisplayNameDialog;
    public InputDialog PromptDialog;
    public InputDialog ConfirmationDialog;
    private Svelto.Tasks.ITaskRoutine _playerNameAvailabilityTask;

    private readonly Color32 PLAYER_NAME_AVAILABLE_COLOR = new Color32(58, 184, 116, 255);
    private readonly Color32 PLAYER_NAME_UNAVAILABLE_COLOR = new Color32(219, 0, 0, 255);

    public void RegisterSteamPlayer(Dictionary<string, object> args, bool available)
    {
        LoginScript.ShowLoadingScreen(false);
        DisplayNameDialog.Open(new InputDialogData
        {
            OnOkClicked = r =>
            {
                DisplayNameDialog.Close();
                LoginScript.ShowLoadingScreen(true);

                RoboAuthService.RegisterSteamUser(DisplayNameDialog.Input.value, t =>
                {
                    LoginScript.ConnectToPlayerIOUsingBasic(t);
                },
                () =>
                {
                    LoginScript.OnLoginError(new Exception("strUserNotFound"));
                }, LoginScript.OnLoginError);
            },
            OnCancelClicked = () =>
            {
                DisplayNameDialog.Close();
            }
        });

        DisplayNameDialog.Input.value = args["displayName"] as string;
        UpdatePlayerNameAvailabilityMessage(available);
    }

    public void LoginWithSteam()
    {
        LoginScript.PreAuthentication(() =>
        {
            LoginScript.loadingScreen.text = StringTableBase<StringTable>.Instance.GetString("strSteamLogin").ToUpperInvariant() + "...";
            LoginScript.ShowLoadingScreen(true);

            RoboAuthService.FindSteamUser(CompleteSteamLogin,
                RegisterSteamPlayer, () =>
                {
                    LoginScript.OnLoginError(new Exception("strSteamLoginError"));
                },
                LoginScript.OnLoginError);
        });
    }

    private void CompleteSteamLogin(Dictionary<string, object> args)
    {
        RoboAuthService.ValidateSteamUser((results) =>
        {
            LoginScript.ConnectToPlayerIOUsingBasic(results);
        },
        () =>
        {
            LoginScript.OnLoginError(new Exception("strDisabledAccount"));
        }, LoginScript.OnLoginError);
    }

    public void CheckPlayerNameAvailablity()
    {
        // only allow one task at a time
        if (_playerNameAvailabilityTask != null) _playerNameAvailabilityTask.Stop();

        _playerNameAvailabilityTask = TaskRunner.Instance.AllocateNewTask()
                                                .Start(UpdatePlayerNameAvailable(), true);
    }

    private IEnumerator UpdatePlayerNameAvailable()
    {
        // wait for user to stop typing
        yield return new WaitForSeconds(AvailabilityTypingDelay);

        RoboAuthService.IsPlayerNameAvailable(DisplayNameDialog.Input.value, (name, available) =>
        {
            // if the value has not changed since the request was made; display the result
            if (name == DisplayNameDialog.Input.value)
                UpdatePlayerNameAvailabilityMessage(available);
            // if the value has changed while the query was executing; hide the message as we don't know the correct status
            else
                DisplayNameDialog.Message.UpdateVisibility(false, false);
        }, () => { Utility.Console.Log("[RoboAuth] Player name request timed out"); });
    }

    public void LinkWithSteam(string username, string password, Action onComplete, Action onFailure, Action<Exception> onError)
    {
        RoboAuthService.FindSteamUser((results) =>
        {
            bool alreadyExists = ( bool )results["alreadyExists"];

            if(alreadyExists)
                PromptForSteamLink(username, password, alreadyExists, onComplete, onFailure, onError);
            else
                onComplete();
        },
        (reuslts, available) =>
        {
            PromptForSteamLink(username, password, false, onComplete, onFailure, onError);
        },
        () =>
        {
            LoginScript.OnLoginError(new Exception("strUserNotFound"));
        },
        onError);
    }

    private void PromptForSteamLink(string username, string password, bool displayConfirmation, Action onComplete, Action onFailure,
        Action<Exception> onError)
    {
        if (!PlayerPrefs.HasKey(DontAskSteamLink))
        {
            LoginScript.ShowLoadingScreen(false);

            PromptDialog.Open(new InputDialogData
            {
                OnOkClicked = s =>
                {
                    PromptDialog.Close();

                    if (displayConfirmation)
                    {
                        ConfirmSteamLink(username, password, onComplete, onFailure, onError);
                    }
                    else
                    {
                        LoginScript.ShowLoadingScreen(true);
                        PerformLinkToSteam(username, password, onComplete, onFailure, onError);
                    }
                },
                OnCancelClicked = () =>
                {
                    PromptDialog.Close();

#if UNITY_STANDALONE
                    if (PromptDialog.Toggle.value)
                    {
                        PlayerPrefs.SetInt(DontAskSteamLink, 1);
                        PlayerPrefs.Save();
                    }
#endif

                    LoginScript.ShowLoadingScreen(true);

                    onComplete();
                }
            });
        }
        else
        {
            onComplete();
        }
    }

    private void ConfirmSteamLink(string username, string password, Action onComplete, Action onFailure, Action<Exception> onError)
    {
        ConfirmationDialog.Open(new InputDialogData
        {
            OnOkClicked = s =>
            {
                LoginScript.ShowLoadingScreen(true);

                ConfirmationDialog.Close();
                PerformLinkToSteam(username, password, onComplete, onFailure, onError);
            },
            OnCancelClicked = () =>
            {
                ConfirmationDialog.Close();
            }
        });
    }

    private void PerformLinkToSteam(string username, string password, Action onComplete, Action onFailure, Action<Exception> onError)
    {
        RoboAuthService.LinkToSteam(username, password, () =>
        {                
            LoginScript.RememberMe = false;
            onComplete();
        }, onFailure, onError);
    }

    public void UpdatePlayerNameAvailabilityMessage(bool available)
    {
        if (available)
        {
            DisplayNameDialog.Message.color = PLAYER_NAME_AVAILABLE_COLOR;
            DisplayNameDialog.Message.effectColor = PLAYER_NAME_AVAILABLE_COLOR;
            DisplayNameDialog.Message.text = StringTableBase<StringTable>.Instance.GetString(PLAYER_NAME_AVAILABLE);
            DisplayNameDialog.Message.UpdateVisibility(true, true);
        }
        else
        {
            DisplayNameDialog.Message.color = PLAYER_NAME_UNAVAILABLE_COLOR;
            DisplayNameDialog.Message.effectColor = PLAYER_NAME_UNAVAILABLE_COLOR;
            DisplayNameDialog.Message.text = StringTableBase<StringTable>.Instance.GetString(PLAYER_NAME_UNAVAILABLE);
            DisplayNameDialog.Message.UpdateVisibility(true, true);
        }
    }

    public void Show(bool active)
    {
        if (SteamLoginPanel != null)
        {
            SteamLoginPanel.enabled = active;
            SteamLoginPanel.gameObject.SetActive(active);
        }
    }

    public void SwapToUsernameAndPasswordLogin()
    {
        Show(false);
        LoginScript.Show(true);
    }
}
