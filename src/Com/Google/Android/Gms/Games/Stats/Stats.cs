/*
 * Declares a player-stats loader that takes an api client and a boolean and returns a pending
 * result, plus a Result subtype that exposes the loaded PlayerStats.
 */
using Com.Google.Android.Gms.Common.Api;

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
		PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats( GoogleApiClient param_GoogleApiClient_1,  bool param_Boolean_2);
	}
	
	public interface Stats_LoadPlayerStatsResult : Result
	{
		PlayerStats getPlayerStats ();
	}
}
