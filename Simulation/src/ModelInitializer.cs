/*
 * Once dependencies are injected, fetches the action handler from DataProvider and binds a
 * callback for asset arrays that calls OnAssetsLoaded.
 */
using System;
using Svelto.IoC;

internal sealed partial class ModelInitializer : IDependencyAware
{
	private ActionHandler actionHandler;

	private IHandlerProvider dataProvider;

	private IHandlerFactory stateProvider;

	void IDependencyAware.OnDependenciesInjected()
	{
		actionHandler = DataProvider.GetHandler();
		this.Subscribe();
	}

	[Inject]
	public IHandlerProvider DataProvider
	{
		private get
		{
			return dataProvider;
		}
		set
		{
			dataProvider = value;
		}
	}

	[Inject]
	public IHandlerFactory StateProvider
	{
		private get
		{
			return stateProvider;
		}
		set
		{
			stateProvider = value;
		}
	}

	private void Subscribe()
	{
		((FriendEventRegistry)actionHandler).Bind<ArrayOperationHandler, AssetHandle[]>(new Action<AssetHandle[]>(delegate(AssetHandle[] assets)
		{
			this.OnAssetsLoaded();
		}));
	}
}
