/*
 * Runs the login screen from launch until game data starts loading. Awake invokes the
 * auto-registered static initializers, captures logged exceptions, checks the screen size and
 * waits for localization before checking a localized maintenance flag. Start restores remembered
 * credentials and picks either the Steam panel or the username panel. A login click validates the
 * fields, authenticates, optionally links Steam, connects to the game service, waits for and
 * validates the anti-cheat token, checks the build, queries server maintenance, may prompt for an
 * email, then loads quality, garage and user data. Failures are reported by setting _errorMessage,
 * which Update turns into a single error dialog.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using BCrypt.Net;
using Fabric;
using PlayerEvriVex;
using Svelto.ServiceLayer;
using Svelto.SignalChain;
using Svelto.Tasks;
using UnityEngine;
using Utility;
using Console = Utility.Console;

namespace Login
{
  public class Login : MonoBehaviour
  {
    public UIInput username;
    public EmailCapture EmailCapture;
    public UIInput password;
    public GenericErrorDialogue errorDialog;
    public GenericLoadingScreen loadingScreen;
    public UIPanel Panel;
    public SteamLogin SteamLogin;
    public GameObject steamLogo;
    public UISprite PanelDark;
    public UIButton LoginWithSteam;
    public UIToggle rememberMe;
    public GameObject gameAnalytics;
    public UILabel version;
    public bool RememberMe;
    /// <summary>
    /// Static, so the value is shared by every Login instance; Start, Show and LoginWithUsername
    /// combine it with Steam readiness.
    /// </summary>
    public static bool SteamLoginEnabled = true;
    /// <summary>
    /// Credentials used by authentication, seeded from stored prefs in Start and overwritten by
    /// input submits or UsernamePreAuthentication.
    /// </summary>
    string _username;
    
    string _password;

    /// <summary>
    /// A non-empty value is a pending error that Update shows once and then resets to empty, so
    /// callbacks only need to set it.
    /// </summary>
    string _errorMessage = string.Empty;

    string _stackTrace = string.Empty;

    /// <summary>
    /// Lets Show shrink the dark backdrop and hide the Steam button just once, however often Show
    /// is called.
    /// </summary>
    bool _steamLoginShowing = true;

    /// <summary>
    /// Becomes true once the localization wait finishes; until then LogLoginError skips remote
    /// logging.
    /// </summary>
    bool _errorLogReady = false;

    void Awake()
    {
      // Runs first so that statics registered through AutoRegisterAttribute exist before the rest
      // of the login uses them.
      InitializeStaticClasses();

      // From here on, logged exceptions and asserts become pending errors; OnDestroy removes this
      // hook.
      UnityLoggerCallback.AddLogger(OnGenericError);

      _loginFunnel = new LoginFunnel();
      _loginFunnel.GameStarted();

      // The anti-cheat client that the log-in waits for runs on an object of its own.
      new GameObject(typeof(EasyAntiCheatClient).Name).AddComponent<EasyAntiCheatClient>();

      Application.targetFrameRate = 60;

      // Falls back to a 1024x768 window when the current size is not a supported resolution at
      // least 800 wide.
      ValidateScreenResolution();

      Utility.Console.Log("Date + Time: " + DateTime.Now);
      Utility.Console.Log("Date + Time (UTC): " + DateTime.UtcNow);
      Utility.Console.Log("MemorySize: " + SystemInfo.systemMemorySize);
      Utility.Console.Log("Processor: " + SystemInfo.processorType);
      Utility.Console.Log("OS: " + SystemInfo.operatingSystem);
      Utility.Console.Log("Unity: " + Application.unityVersion);
      Utility.Console.Log("Platform: " + Application.platform);
      Utility.Console.Log("ShaderLevel: " + SystemInfo.graphicsShaderLevel);
      Utility.Console.Log("DeviceName: " + SystemInfo.graphicsDeviceName);
      Utility.Console.Log("DeviceType: " + SystemInfo.graphicsDeviceType);
      Utility.Console.Log("DeviceID: " + SystemInfo.graphicsDeviceID);

      // Stays visible until CheckMaintenanceMode hides it.
      ShowLoadingScreen(true);

      ChangeLoginState("Game_Launching");

      // CheckMaintenanceMode reads localized values, so it only runs once the coroutine has waited
      // for localization.
      TaskRunner.Instance.Run(LoadConfigDataAndContinueExecution(CheckMaintenanceMode), false);

	    // Uses the text of the VersionFile resource; a missing resource, or one that is not a
	    // TextAsset, shows "Version: Error".
	    var versionFile = Resources.Load("VersionFile") as TextAsset;
	    if(versionFile != null) {
				version.text = "Version: " + versionFile.text;
			}
			else {
				version.text = "Version: Error";
			}
    }

    void CheckMaintenanceMode()
    {
      _loginFunnel.RequestingMaintenanceMode();

      ChangeLoginState("Game_RetrieveMaintenanceData");

      // A supplemental launch argument "mm-override" set to "true" bypasses the maintenance block
      // below.
      var maintenanceModeOverride = string.Empty;
      if(SaveFileChecker.SupplementalArgExists())
      {
        SaveFileChecker.SupplementalArgGet("mm-override", out maintenanceModeOverride);
      }

      string maintenanceMode;
      // Maintenance blocks login only when the localized lookup succeeds, equals the expected
      // value and no override is set; any other outcome lets login proceed.
      if (LocalizationLookup.TryGetLocalized<string>(ResourceStrings.Lookup(-700063427), out maintenanceMode) && maintenanceMode == ResourceStrings.Lookup(-700106109)  &&
          maintenanceModeOverride != "true")
      {
        // The message contains the same resource string (-700119324) that Update searches for,
        // which makes Update strip the text before it and show a quit-only dialog.
        var message = string.Format(ResourceStrings.Lookup(-700063459),
                                          ResourceStrings.Lookup(-700119324),
                                          StringTableBase<StringTable>.Instance.GetString(ResourceStrings.Lookup(-700063474)));

        _errorMessage = message;
      }

      // Hidden in both cases; when a maintenance message was set, Update shows it on the next
      // frame.
      ShowLoadingScreen(false);
    }

    /// <summary>
    /// Yields until LocalizationLookup.WaitForWww completes, handing it a callback that enables
    /// remote error logging, then calls the continuation once.
    /// </summary>
    private IEnumerator LoadConfigDataAndContinueExecution(Action continueExecution)
    {
      yield return LocalizationLookup.WaitForWww(() => { _errorLogReady = true; });

      continueExecution();
    }

    /// <summary>
    /// Wired as Authenticate's second callback: connects with the entered credentials, and on
    /// success migrates the account through GatherAuthInfo before running LoginWithUsername again.
    /// </summary>
    private void ConnectToPlayerIOUsingSimple()
    {
      ServiceLocator.GetInstance().SimpleConnect(_username, _password, authClient => {
        GatherAuthInfo(LoginWithUsername);
      }, OnLoginError); 
    }


    /// <summary>
    /// Scans every type in this assembly; for each type marked with AutoRegisterAttribute it
    /// invokes, without arguments, the first non-public static method that also carries the
    /// attribute. Types without such a method are skipped, and at most one method per type runs, in
    /// GetTypes order.
    /// </summary>
    void InitializeStaticClasses()
    {
      Assembly assembly = typeof(Login).Assembly;

      foreach (Type type in assembly.GetTypes())
      {
        var attr = typeof(AutoRegisterAttribute);
        object[] attributes = type.GetCustomAttributes(attr, true);

        if (attributes.Length <= 0)
          continue;

        //Get all static methods
        MemberInfo[] staticClasses = type.FindMembers(MemberTypes.Method, BindingFlags.Static | BindingFlags.NonPublic, DelegateToSearchCriteria, attr);

        if (staticClasses.Length <= 0)
          continue;

        (staticClasses[0] as MethodInfo).Invoke(null, null);
      }
    }


    /// <summary>
    /// FindMembers filter: matches a member that carries the attribute type passed as the search
    /// criteria, inherited use included.
    /// </summary>
    static bool DelegateToSearchCriteria(MemberInfo objMemberInfo, object objSearch)
    {
      // If the member is decorated with the searched attribute, return true.
      if (objMemberInfo.IsDefined((Type)objSearch, true))
        return true;
      else
        return false;
    }

    void OnDestroy()
    {
      // Detaches the logger so this destroyed component stops receiving log callbacks.
      UnityLoggerCallback.RemoveLogger(OnGenericError);

      GenericErrorCatch.Init();
    }

    void OnGenericError(string condition, string stackTrace, LogType type, Thread thread)
    {
      // Other log types are ignored; a second exception before Update runs overwrites the first
      // message and trace.
      if(type != LogType.Exception && type != LogType.Assert)
      {
        return;
      }

      _errorMessage = condition;
      _stackTrace = stackTrace;
    }

    void Start()
    {
      SteamAvailable((SteamManager.GetInstance().IsSteamReady() && SteamLoginEnabled));

      username.value = string.Empty;
      password.value = string.Empty;

      // PlayerPrefs.GetString returns an empty string for a missing key, and that empty string is
      // what gets decrypted.
      _username = StringUtil.Decrypt(PlayerPrefs.GetString("PlayerIO_User_Name"));
      _password = StringUtil.Decrypt(PlayerPrefs.GetString("PlayerIO_User_Password"));

      RememberMe = PlayerPrefs.GetInt("RememberMe") == 1;

      username.isSelected = true;
      username.value = _username;
      password.value = _password;
      rememberMe.value = RememberMe;

      // Later service requests use this factory, so it must exist before OnEACConnected runs.
      _loginWebservicesRequestFactory = new GameServiceRequestFactory();
    }

    /// <summary>
    /// The logo follows raw Steam availability, but the Steam panel appears only when no username
    /// is stored and remember-me is off. Example: Steam ready with a saved username gives available
    /// false, so the username panel is shown and the Steam panel hidden.
    /// </summary>
    void SteamAvailable(bool available)
    {
      steamLogo.SetActive(available);
      available &= !PlayerPrefs.HasKey("PlayerIO_User_Name");
      available &= (PlayerPrefs.GetInt("RememberMe", 0) == 0);
      Show(!available);
      SteamLogin.Show(available);
    }

    #region screen resolution helpers

    /// <summary>
    /// Valid only when the current width and height exactly match a listed resolution and the width
    /// is at least 800, so a listed 640x480 still fails.
    /// </summary>
    static void ValidateScreenResolution()
    {
      var resolutions = Screen.resolutions;
      bool valid = false;

      for (int i = 0; i < resolutions.Length; i++)
      {
        Resolution r = resolutions[i];
        if (Screen.width == r.width && Screen.height == r.height && Screen.width >= 800)
        {
          valid = true;
          break;
        }
      }

      if (!valid)
      {
        Screen.SetResolution(1024, 768, false);
      }
    }
    #endregion
    #region Inputs

    public void OnSubmitPassword()
    {
      // UIInput.current is the input that raised the submit event.
      SubmitPassword(UIInput.current.value);
    }

    void SubmitPassword(string password)
    {
      _password = password;
    }

    public void OnSubmitUsername()
    {
      SubmitUsername(UIInput.current.value);
    }

    void SubmitUsername(string username)
    {
      _username = username;
    }

    public void OnValueChangeRememberMe()
    {
      RememberMe = rememberMe.value;
    }

    #endregion

    #region Buttons

    public void OnClickRegisterButton()
    {
      Application.OpenURL(ResourceStrings.Lookup(-700063041));
    }

    public void OnClickLoginButton()
    {
      // Ignored while an error dialog is open, so a second login cannot start behind it.
      if (errorDialog.isOpen)
        return;

      if (UsernamePreAuthentication())
      {
        PreAuthentication(LoginWithUsername);
      }
    }
      
    LoginFunnel _loginFunnel;

    /// <summary>
    /// Records the funnel step and shows the loading screen, then calls the continuation
    /// synchronously.
    /// </summary>
    public void PreAuthentication(Action preAuthenticationEventComplete)
    {
      _loginFunnel.LoginButtonClicked();

      ShowLoadingScreen(true);
      Console.Log("Pre Authentication Logged");
      preAuthenticationEventComplete();
    }

    public void ShowLoadingScreen(bool visible)
    {
      loadingScreen.gameObject.SetActive(visible);
    }

    public void Show(bool visible)
    {
      // A null Panel skips everything, including the Steam button handling.
      if (Panel != null)
      {
        Panel.enabled = visible;
        Panel.gameObject.SetActive(visible);

        // When Steam cannot be used, the backdrop loses 36 units of height and the Steam button is
        // hidden.
        if (!SteamLoginEnabled || !SteamManager.GetInstance().IsSteamReady())
        {
          if (_steamLoginShowing)
          {
            PanelDark.GetComponent<UISprite>().height -= 36;

            LoginWithSteam.enabled = false;
            LoginWithSteam.gameObject.SetActive(false);

            _steamLoginShowing = false;
          }
        }
      }
    }

    public void OnSwapToSteamLoginClicked()
    {
      Show(false);
      SteamLogin.Show(true);
    }
    #endregion

    /// <summary>
    /// Reads the authentication result: a missing key throws KeyNotFoundException, and casting a
    /// missing SSO value to bool throws.
    /// </summary>
    public void ConnectToPlayerIOUsingBasic(Dictionary<string, object> data)
    {
      _username = data[ResourceStrings.Lookup(-700089500)] as string;

      var playerUID  = data[ResourceStrings.Lookup(-700090889)] as string;
      var isSSO      = ((bool) data[ResourceStrings.Lookup(-700062991)]);
      var reasonCode = data[ResourceStrings.Lookup(-700062242)] as List<object>;
      var password = data[ResourceStrings.Lookup(-700062998)] as string;

      // Initialized before connecting, because the email prompt later reads
      // Authentication.User.Instance().
      Authentication.User.Initialize(_username, password, playerUID, isSSO, reasonCode);
      ChangeLoginState("Game_Login_BuildData");
      
      // The game service credentials come from a nested dictionary and are separate from the
      // user's own password.
      var gameUserData = data[ResourceStrings.Lookup(-700063175)] as Dictionary<string, object>;
      var playerIOuser = gameUserData[ResourceStrings.Lookup(-700063192)] as string;
      var playerIOpass = gameUserData[ResourceStrings.Lookup(-700091244)] as string;

      ServiceLocator.GetInstance().BasicConnect(
          playerIOuser, 
          playerIOpass, 
          OnLoginSuccess, 
          OnLoginError);
    }

    public void OnClickRecoverPassword()
    {
      Application.OpenURL(ResourceStrings.Lookup(-700063203));
    }
    public void OnLoginSuccess(Client client)
    {
      ShowLoadingScreen(true);

      _loginFunnel.LoginSucceeded();

      // With remember-me off only the password is deleted; the stored username stays, so
      // SteamAvailable keeps showing the username panel next launch.
      if (RememberMe)
      {
        PlayerPrefs.SetInt("RememberMe", 1);
        PlayerPrefs.SetString("PlayerIO_User_Name", StringUtil.Encrypt(_username));
        PlayerPrefs.SetString("PlayerIO_User_Password", StringUtil.Encrypt(_password));
      }
      else
      {
        PlayerPrefs.SetInt("RememberMe", 0);
        PlayerPrefs.DeleteKey("PlayerIO_User_Password");
      }

      Console.Log("Validating E.A.C." + _username);

      ChangeLoginState("Game_EACConnecting");

      // Success continues to token validation; failure hides the loading screen and raises a
      // pending error.
      EasyAntiCheatClient.WaitForReady(

        () => { // EAC Connected
          _loginFunnel.EACConnected();
          Console.Log("EAC Connected.");
          OnEACConnected(client);
        }, (message) => {
          ShowLoadingScreen(false);
          var completeMessage = "EAC Encountered Error. Please restart the game." + message;
          _errorMessage = completeMessage;
        });

 
    }

    private const int timeInSeconds = 90;
    /// <summary>
    /// After 90 seconds it logs a timeout naming the current loading text and stops the loading
    /// routine through LogLoginError, without opening a dialog.
    /// </summary>
    IEnumerator CheckForTimeOut()
    {
      yield return new WaitForSeconds(timeInSeconds);
      LogLoginError(ResourceStrings.Lookup(-700061857), "Login Time Out - " + loadingScreen.text);
    }

    public void OnLoginFail(PlayerIOError error)
    {
      OnLoginError(error);
    }

    public void OnLoginError(Exception error)
    {
      EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuClosed));

      // Stored for Update, which shows the dialog on the next frame.
      _errorMessage = error.Message;
      _stackTrace = error.StackTrace;
    }

    void ChangeLoginState(string message)
    {
      // The argument is a string table key, not display text.
      loadingScreen.text = StringTableBase<StringTable>.Instance.GetString(message);
    }


    /// <summary>
    /// Checks the field values rather than _username and _password, copying them over only when
    /// both are filled; with both empty, only the missing username is reported.
    /// </summary>
    bool UsernamePreAuthentication()
    {
      if (username.value == string.Empty)
      {
        _errorMessage = StringTableBase<StringTable>.Instance.GetString("PlayerNameIsRequired");

        return false;
      }

      if (password.value == string.Empty)
      {
        _errorMessage = StringTableBase<StringTable>.Instance.GetString("PlayerPasswordIsRequired");

        return false;
      }

      SubmitUsername(username.value);
      SubmitPassword(password.value);

      return true;
    }

    void LoginWithUsername()
    {
      ChangeLoginState("Game_LinkingToSteam"); 
      ShowLoadingScreen(true);

      // Success yields the auth data, the second callback falls back to the direct connection, and
      // errors go to OnLoginError.
      RoboAuthService.Authenticate(_username, _password, 
        authArgs => {
          // handle steam login / authentication
          if (SteamManager.GetInstance().IsSteamReady() && SteamLoginEnabled) {
            // All three outcomes of the Steam link continue with the same connection, so a failed
            // link never stops the login.
            SteamLogin.LinkWithSteam(_username, _password, 
              () => ConnectToPlayerIOUsingBasic(authArgs),
              () => ConnectToPlayerIOUsingBasic(authArgs),
              _ => ConnectToPlayerIOUsingBasic(authArgs)
            );
          }
          else {
            ConnectToPlayerIOUsingBasic(authArgs);
          }
        }, ConnectToPlayerIOUsingSimple, OnLoginError);     
    }

    void GatherAuthInfo(Action onCompleteCallback = null)
    {
      // BCrypt work factor 8 means 2^8 key-expansion rounds; the hash goes to Migrate together
      // with the connected user id.
      var hashedPassword = BCrypt.Net.BCrypt.HashPassword(_password, 8);

      RoboAuthService.Migrate(ServiceLocator.GetInstance().GetConnectedUserId(), hashedPassword, onCompleteCallback);
    }

    void OnEACConnected(Client client)
    {
      ChangeLoginState("Game_GetEasyAntiCheatClientToken");
      // The token from the anti-cheat client is sent to the server as a binary request; failures
      // go to OnServiceError.
      byte[] token = EasyAntiCheatClient.GetUserToken();

      //Eac will send a return token which is then passed into the server
      IBinaryRequest eacValidationRequest = _loginWebservicesRequestFactory.Create<IBinaryRequest, byte[]>(token);
      eacValidationRequest.SetAnswer(new ServiceAnswer(delegate ()
      {
        OnEACValidationRequestSuccessful(client);
      }, a => OnServiceError(a)));

      eacValidationRequest.Execute();
    }

    void OnEACValidationRequestSuccessful(Client client)
    {

      _loginFunnel.EACValidated();
      Console.Log("EAC-Validated.");
      OnEACValidated(client);
    }

    void OnEACValidated(Client client)
    {
      ChangeLoginState("Game_Login_Validating");
      // Only a success callback is passed here.
      CheckGameVersion.instance.CheckLatestBuild(client,

        (build, testInfo) => { // Success
          _loginFunnel.LastBuildChecked();
          Console.Log("New Story Check.");
          BuildInfo.AssignAbTest(testInfo);
          OnClientVersionVerified(build);
        });
    }

    void OnClientVersionVerified(int build)
    {
      // The build number is sent as the event name, together with the username.
      AnalyticsTracker.TrackCustomEvent(build.ToString(), _username);

      // submit the game version to the instance of Game Analytics in the login screen for pre-login error reporting
      gameAnalytics.SetActive(true);

      EventManager.Instance.PostEvent(AudioFabricEvent.Name(AudioFabricGameEvents.UIMenuOpen)); 
      
      ChangeLoginState("Game_RetrieveMaintenanceData");

      _loginFunnel.RequestingMaintenanceMode();

      // A server-side maintenance query, separate from the localized check in
      // CheckMaintenanceMode.
      ErrorDialogueRequest maintenanceMode = _loginWebservicesRequestFactory.Create<ErrorDialogueRequest>();
      maintenanceMode.SetAnswer(new ServiceAnswer<StatusResult>(HandleMaintenanceModeRequestComplete,
        a => OnServiceError(a)));
      maintenanceMode.Execute();
    }


    void HandleMaintenanceModeRequestComplete(StatusResult result)
    {
      // A set flag turns the server message into an error and the login goes no further.
      if (result.GetFlag())
      {
        _errorMessage = result.GetMessage();
      }
      else
      {
        // Hidden while the email prompt may be shown, then shown again in its callback.
        ShowLoadingScreen(false);

        EmailCapture.PromptForEmailCaptureIfRequired(Authentication.User.Instance(), () => {
          ShowLoadingScreen(true);

          ChangeLoginState("Game_Login_Validating");

          _loginFunnel.RequestingUserValidation();

          // The quality request and the garage validation start together; only user validation
          // waits for the garages.
          ISessionRequest loadQualityLevelData = _loginWebservicesRequestFactory.Create<ISessionRequest>();
          loadQualityLevelData.SetAnswer(new ServiceAnswer<QualityLevelResponse>(OnLoadQualityLevelDataComplete,
            a => OnServiceError(a)));
          loadQualityLevelData.Execute();

          ValidateGarages();
        });
      }
    }

    void LogLoginError(string category, string message, string stackTrace = null)
    {
      if(_errorLogReady)
      {
        RemoteLogger.LogErrorWithDefaults(category, message, stackTrace, null);
      }

      // Stops the loading routine if one was started, whether or not remote logging is ready.
      _loadingRoutine?.Stop();
    }

    void OnServiceError(ServiceBehaviour serviceBehaviour)
    {
      // An exception message takes precedence over the response body.
      if(serviceBehaviour.exceptionThrown != null)
      {
        _errorMessage = serviceBehaviour.exceptionThrown.Message;
      }
      else
      {
        _errorMessage = serviceBehaviour.errorBody;
      }
    }

    void OnLoadQualityLevelDataComplete(QualityLevelResponse response)
    {
      var autoQualityChooser = new AutoQualityChooser();

      // Quality levels are computed from the benchmark thresholds returned by the server.
      autoQualityChooser.CalculateQualityLevels(response.LowBenchmarkValue, response.HighBenchmarkValue);
    }

    void OnValidateUserSuccessful(ConfigFlags response)
    {
      _loginFunnel.UserValidated();

      Console.Log("User-Validated.");

      // Copies the server flags into ErrorPopupController and analytics before loading starts.
      ErrorPopupController.SetConnectionLost(response.IsEnabled);
      ErrorPopupController.SetUpdatePending(response.IsLocked);
      ErrorPopupController.SetPendingErrorTitle(response.Label);
      ErrorPopupController.SetPendingErrorBody(response.Description);
      ErrorPopupController.SetServerUnavailable(response.IsVisible);
      ErrorPopupController.SetRenameRequested(response.IsActive);
      ErrorPopupController.SetPurchaseFailed(response.IsReady);
      AnalyticsTracker.SetAnalyticsEnabled(response.IsHidden);

      Console.Log("Finishing Loading.");

      _loginFunnel.LoadingGameData();

      // The routine handle is kept so that LogLoginError can stop loading when an error arrives.
      _loadingRoutine = LoadingScreenController.RunLoadingRoutine(false, loadingScreen);
    }

    void ValidateGarages()
    {
      Console.Log("GetLevelingData.");
      loadingScreen.text = StringTableBase<StringTable>.Instance.GetString("Loading Level Data");
      IServiceRequestFactory gratuitousServiceRequestFactory = new RelationRequestFactory();
      ServiceRequestKey startRequest = gratuitousServiceRequestFactory.Create<ServiceRequestKey>();
      // The user validation request is sent only after the garage request succeeds.
      startRequest.SetAnswer(new ServiceAnswer(delegate ()
      {
        _loginFunnel.GaragesValidated();

        Console.Log("Verifying User");
        SlotRequest validationRequest = _loginWebservicesRequestFactory.Create<SlotRequest>();
        validationRequest.SetAnswer(new ServiceAnswer<ConfigFlags>(OnValidateUserSuccessful,
          OnServiceError));
        validationRequest.Execute();
      }, delegate (ServiceBehaviour a)
      {
        _errorMessage = "Error loading Garage File: " + a.errorBody;
      }));
      startRequest.Execute();
    }
    
   GameServiceRequestFactory _loginWebservicesRequestFactory;

   Svelto.Tasks.ITaskRoutine _loadingRoutine;

    void Update()
    {
      // Polls the pending error once per frame.
      if (_errorMessage != string.Empty)
      {
        try
        {
          Console.LogError("Error: " + _errorMessage);
          LogLoginError(ResourceStrings.Lookup(-700061857), _errorMessage, _stackTrace);

          // These error codes get a quit-only dialog instead of an OK button.
          var disableButtons = _errorMessage.Contains(EACException.CODE_ERROR) ||
                               _errorMessage.Contains(CheckGameVersionException.CODE_ERROR) ||
                               _errorMessage.Contains(ValidateEACException.CODE_ERROR) ||
                               _errorMessage.Contains(ResourceStrings.Lookup(-700119729));

          if(_errorMessage.Contains(ResourceStrings.Lookup(-700119324)))
          {
            disableButtons = true;
            // remove the special error id
            var index = _errorMessage.IndexOf(ResourceStrings.Lookup(-700119324));
            // Drops the first index + 23 characters; with the marker at index 10, the first 33
            // characters go.
            _errorMessage = _errorMessage.Remove(0, index + 23);
          }

          ShowLoadingScreen(false);

          var errorTitle = StringTableBase<StringTable>.Instance.GetString("Error");

          // If stripping left nothing, the generic UnknownError text is shown.
          var message =
            _errorMessage == string.Empty ?
                StringTableBase<StringTable>.Instance.GetString("UnknownError")
              : _errorMessage;

          var button = disableButtons ?
                StringTableBase<StringTable>.Instance.GetString("ErrorEACMessage")
              : StringTableBase<StringTable>.Instance.GetString("OK");

          GenericErrorData modalData = new GenericErrorData(errorTitle,
              message, button, delegate ()
              {
                // Pressing the button re-enables polling, then either quits or just closes the
                // dialog.
                enabled = true;

                if (disableButtons)
                  Application.Quit();
                else
                  errorDialog.Close();
              });

          errorDialog.Open(modalData);
          _errorMessage = string.Empty;
          // Disabling stops Update, so errors that arrive while the dialog is open stay pending
          // until the button is pressed.
          enabled = false;
        }
        catch (Exception e)
        {
          // If this happens before the message is cleared, the error stays pending and Update
          // tries again next frame.
          Console.LogError("Unhandled Error: " + e.Message);
          LogLoginError("Unhandled Error: ", e.Message, e.StackTrace);
        }
      }
    }
  }
}
