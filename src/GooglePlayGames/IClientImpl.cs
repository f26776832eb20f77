/*
 * Internal contract for the platform-specific parts of the games client: creating a token client,
 * fetching player stats through a native api client pointer, setting popup gravity, and building a
 * platform configuration from the client configuration.
 */
using System;
using System.Security.Cryptography.X509Certificates;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.OurUtils;
using UnityEngine;
using UnityEngine.SocialPlatforms;
using GooglePlayGames.Native.PInvoke;

namespace GooglePlayGames
{
    using System.Security.Cryptography;
    using Certificates;

    internal interface IClientImpl
    {
        TokenClient CreateTokenClient(bool reset);
        
        void GetPlayerStats(
            IntPtr apiClientPtr,
            Action<CommonStatusCodes, BasicApi.PlayerStats> callback);

        void SetGravityForPopups(IntPtr apiClient, Gravity gravity);

        PlatformConfiguration CreatePlatformConfiguration(PlayGamesClientConfiguration clientConfig);
    }

    /// <summary>
    /// Signature for reporting progress toward an id, with a callback that receives a bool result.
    /// </summary>
    internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
}
