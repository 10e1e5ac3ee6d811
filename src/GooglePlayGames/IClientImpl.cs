/*
 * Per-platform Play Games hooks: fetch player stats asynchronously through a callback that
 * receives a status code, set the gravity for popups, and build the platform configuration and
 * token client.
 */
namespace GooglePlayGames {
    using UnityEngine;
    using System;
    using GooglePlayGames.Native.PInvoke;
    using GooglePlayGames.BasicApi;
    using GooglePlayGames.OurUtils;

    internal interface IClientImpl {

        void GetPlayerStats(System.IntPtr apiClientPtr,
            Action<CommonStatusCodes, PlayerStats> callback);

        void SetGravityForPopups(System.IntPtr apiClient, Gravity gravity);

        PlatformConfiguration CreatePlatformConfiguration(
            PlayGamesClientConfiguration clientConfig);

        TokenClient CreateTokenClient(bool reset);
    }
}
