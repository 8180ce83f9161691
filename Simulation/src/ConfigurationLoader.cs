using Svelto.IoC;
using Svelto.ServiceLayer;
using System;

internal sealed class ConfigurationLoader : IDependencyAware
{
    static FiringStub cachedConfig;
    bool loaded;

    /// <summary>
    /// The static cache is shared by every instance, so only the first loader sends a request;
    /// later ones count as loaded at once.
    /// </summary>
    void IDependencyAware.OnDependenciesInjected()
    {
        if (cachedConfig == null)
            LoadConfig();
        else
            loaded = true;
    }

    [Inject]
    public IServiceRequestFactory RequestFactory { private get; set; }

    public bool IsLoaded()
    {
        return loaded;
    }

    private void OnConfigLoaded(FiringStub config)
    {
        cachedConfig = config;
        // loaded stays false until the answer arrives, or forever if the request fails.
        loaded = true;
    }

    private void LoadConfig()
    {
        IServiceRequest request = RequestFactory.Create<ConfigRequest>().SetAnswer(new ServiceAnswer<FiringStub>(new Action<FiringStub>(OnConfigLoaded)));
        request.Execute();
    }
}
