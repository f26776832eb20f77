/*
 * Shared enumerations for the games API: popup gravity, leaderboard start position, time span and
 * collection, and video capture mode, quality and overlay state. It also declares a delegate that
 * is called with an incoming invitation and whether it should be auto-accepted.
 */
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi
{	
    public enum Gravity
    {
        TOP = 0x30,
        BOTTOM = 0x50,
        LEFT = 0x03,
        RIGHT = 0x05,
        CENTER_HORIZONTAL = 0x01
    }

    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered = 2,
    }

    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly = 2,
        AllTime = 3,
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social = 2,
    }

    public enum VideoCaptureMode
    {
        Unknown = -1,
        File = 0,
        Stream = 1,
    }
	
    public enum VideoQualityLevel
    {
        Unknown = -1,
        SD = 0,
        HD = 1,
        XHD = 2,
        FullHD = 3,
    }

    public enum VideoCaptureOverlayState
    {
        Unknown = -1,
        /// <summary>
        /// No member here is 0, so default(VideoCaptureOverlayState) matches none of these names.
        /// </summary>
        Shown = 1,
        Started = 2,
        Stopped = 3,
        Dismissed = 4,
    }	
}
