/*
 * Reports league, stars and whether any league game was played. Each change callback has a
 * register and unregister pair, and the two calls must be kept balanced.
 */
using System;

public interface ILeagueChangeNotifier
{
	bool IsLoading();

	uint GetCurrentLeague();

	uint GetCurrentStars();

	bool HasPlayedAnyLeagueGame();

	void RegisterOnPlayerLeagueChanged(Action<uint> p0);

	void UnregisterOnPlayerLeagueChanged(Action<uint> p0);

	void RegisterOnPlayerStarsChanged(Action<uint> p0);

	void UnregisterOnPlayerStarsChanged(Action<uint> p0);

	void RefreshPlayerLeague();
}
