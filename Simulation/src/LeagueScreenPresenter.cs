/*
 * Drives the league screen. On framework initialization it subscribes to league and star change
 * notifications and requests the player's league data from the server. A notification can arrive
 * before the server reply, so each one received while data is still loading sets a flag. The reply
 * then keeps the notified league or stars rather than overwriting them with its own values. Every
 * value is pushed straight to the LeagueScreen view, which SetLeagueScreen must supply before
 * notifications, navigation or IsActive are used.
 */
using System;
using Mothership;
using Svelto.Context;
using Svelto.ES.Legacy;
using Svelto.IoC;
using Svelto.ServiceLayer;

internal sealed class LeagueScreenPresenter : IGuiScreen, IWaitForFrameworkInitialization, IComponent, ILeagueScreenController
{
	[Inject]
	public GuiScreenManager DialogService
	{
		private get
		{
			return this.dialogService;
		}
		set
		{
			this.dialogService = value;
		}
	}

	[Inject]
	public IServiceRequestFactory RequestFactory
	{
		private get
		{
			return this.requestFactory;
		}
		set
		{
			this.requestFactory = value;
		}
	}

	[Inject]
	internal ILeagueChangeNotifier LeagueNotifier
	{
		private get
		{
			return this.leagueNotifier;
		}
		set
		{
			this.leagueNotifier = value;
		}
	}

	void IWaitForFrameworkInitialization.OnFrameworkInitialized()
	{
		this.LeagueNotifier.RegisterOnPlayerLeagueChanged(delegate(uint league)
		{
			// The flag is set only before loading completes, which stops the pending reply from
			// replacing this newer league value.
			if (!this.dataLoaded)
			{
				this.leagueChanged = true;
			}
			this.league = league;
			this.leagueScreen.SetLeague(this.league);
		});
		this.LeagueNotifier.RegisterOnPlayerStarsChanged(new Action<uint>(this.OnStarsChanged));
		this.RequestLeagueData();
	}

	public GuiScreens GetScreenType()
	{
		return GuiScreens.LeagueScreen;
	}

	public TopBarStyle GetTopBarStyle()
	{
		return TopBarStyle.FullScreenInterface;
	}

	public ShortCutMode GetShortCutMode()
	{
		return ShortCutMode.OnlyGUINoSwitching;
	}

	public bool IsBackgroundEnabled()
	{
		return true;
	}

	public bool IsModal()
	{
		return false;
	}

	public void EnableBackground(bool enable)
	{
	}

	public bool IsDataLoaded()
	{
		return this.dataLoaded;
	}

	public void OnStarsChanged(uint stars)
	{
		if (!this.dataLoaded)
		{
			this.starsChanged = true;
		}
		this.stars = stars;
		this.leagueScreen.SetStars(this.stars);
	}

	private void RequestLeagueData()
	{
		this.dataLoaded = false;
		IPhotonRequest request = this.RequestFactory.Create<IPhotonRequest>();
		request.SetAnswer(new ServiceAnswer<RangeRecord>(new Action<RangeRecord>(this.OnLeagueDataReceived), new Action<ServiceBehaviour>(this.OnLeagueDataFailed)));
		request.Execute();
	}

	private void OnLeagueDataReceived(RangeRecord response)
	{
		// The reply's Start holds the league and End holds the stars. Each is used only if no
		// notification arrived during the request; for example, a stars notification of 12
		// followed by a reply carrying 10 leaves stars at 12.
		if (!this.leagueChanged)
		{
			this.league = response.Start();
		}
		if (!this.starsChanged)
		{
			this.stars = response.End();
		}
		this.hasPlayed = response.IsActive();
		this.leagueScreen.SetLeague(this.league);
		this.leagueScreen.SetStars(this.stars);
		this.leagueScreen.SetHasPlayed(this.hasPlayed);
		this.dataLoaded = true;
	}

	private void OnLeagueDataFailed(ServiceBehaviour behaviour)
	{
		// A failed request leaves the change flags untouched and keeps IsDataLoaded false.
		this.dataLoaded = false;
	}

	public void SetLeagueScreen(LeagueScreen screen)
	{
		this.leagueScreen = screen;
	}

	public bool IsActive()
	{
		return this.leagueScreen.IsActive();
	}

	public ScreenResult GetNavigationConfig()
	{
		this.leagueScreen.Show();
		return ScreenResult.OpenScreen;
	}

	public bool Hide()
	{
		this.leagueScreen.Hide();
		return true;
	}

	private uint league;

	private uint stars;

	private bool hasPlayed;

	private bool leagueChanged;

	private bool starsChanged;

	private LeagueScreen leagueScreen;

	private bool dataLoaded;

	private GuiScreenManager dialogService;

	private IServiceRequestFactory requestFactory;

	private ILeagueChangeNotifier leagueNotifier;
}
