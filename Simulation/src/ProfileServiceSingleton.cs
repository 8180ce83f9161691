/*
 * Single lazily created instance that owns one ProfileClient. The client is built on first use
 * from the service locator's user name and then shared by RequestProfile and GetClient. The
 * enabled flag is only stored and returned.
 */
using System;

sealed class ProfileServiceSingleton : ConnectionBase
{
    private ProfileServiceSingleton()
    {
    }

    public static ProfileServiceSingleton Instance()
    {
        if (ProfileServiceSingleton.instance == null)
        {
            ProfileServiceSingleton.instance = new ProfileServiceSingleton();
        }
        return ProfileServiceSingleton.instance;
    }

    public bool IsEnabled()
    {
        return this.enabled;
    }

    public void SetEnabled(bool enabled)
    {
        this.enabled = enabled;
    }

    public void RequestProfile(Action<RequestDispatcher> onSuccess, Action<Exception> onError)
    {
        // The client is created only once, so it is built with the user name that was current at
        // that first call.
        if (this.client == null)
        {
            this.client = new ProfileClient(ServiceLocator.GetInstance().GetUserName());
        }
        this.client.FetchProfile(onSuccess, onError);
    }

    public ConnectionProxy GetClient()
    {
        if (this.client == null)
        {
            this.client = new ProfileClient(ServiceLocator.GetInstance().GetUserName());
        }
        return this.client as ProfileClient;
    }

    private static ProfileServiceSingleton instance;

    private bool enabled;
}
