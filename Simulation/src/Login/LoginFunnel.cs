/*
 * Records the login progress steps. Each method stands for one step and passes its own
 * HardwareIdentifier key to ReportIdentity and then to WriteToFile. Login calls these methods as
 * the flow advances, from game start through the login click, anti-cheat connection and
 * validation, the build check, maintenance and user validation, to garages and game-data loading.
 * A step can be reported more than once per launch, because Login requests maintenance data both
 * at launch and after the build check.
 */
namespace Login
{
  public class LoginFunnel
  {
    HardwareIdentifier _loginFunnelData;

    /// <summary>
    /// One HardwareIdentifier per funnel, so every step of a session reports through the same
    /// instance.
    /// </summary>
    public LoginFunnel()
    {
      _loginFunnelData = new HardwareIdentifier();
    }

    public void GameStarted()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyOne);

      WriteToFile(HardwareIdentifier.configKeyOne);
    }

    public void LoginButtonClicked()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyTwo);

      WriteToFile(HardwareIdentifier.configKeyTwo);
    }

    public void LoginSucceeded()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyThree);

      WriteToFile(HardwareIdentifier.configKeyThree);
    }

    public void EACConnected()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyFour);

      WriteToFile(HardwareIdentifier.configKeyFour);
    }

    public void EACValidated()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyFive);

      WriteToFile(HardwareIdentifier.configKeyFive);
    }

    public void LastBuildChecked()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeySix);

      WriteToFile(HardwareIdentifier.configKeySix);
    }

    public void RequestingMaintenanceMode()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeySeven);

      WriteToFile(HardwareIdentifier.configKeySeven);
    }

    public void RequestingUserValidation()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyEight);

      WriteToFile(HardwareIdentifier.configKeyEight);
    }

    public void MaintenanceModeRetrieved()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyNine);

      WriteToFile(HardwareIdentifier.configKeyNine);
    }

    public void UserValidated()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyTen);

      WriteToFile(HardwareIdentifier.configKeyTen);
    }

    public void GaragesValidated()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyEleven);

      WriteToFile(HardwareIdentifier.configKeyEleven);
    }

    public void LoadingGameData()
    {
      _loginFunnelData.ReportIdentity(HardwareIdentifier.configKeyTwelve);

      WriteToFile(HardwareIdentifier.configKeyTwelve);
    }

    void WriteToFile(string category)
    {
    }
  }
}
