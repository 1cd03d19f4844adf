/*
 * Builds Photon Chat settings from the realtime AppSettings by copying the chat app ID, version,
 * logging and protocol options. A fixed region is passed only when best-region is off, and a
 * server only when the default name server is not used; otherwise each is null. The port is
 * narrowed to ushort.
 */
using Photon.Realtime;
using UnityEngine;

namespace Photon.Chat.Demo
{
    public static class AppSettingsExtensions
    {
        /// <summary>Converts AppSettings to ChatAppSettings.</summary>
        /// <param name="appSettings">AppSettings to get Server, port, AppId and Region from.</param>
        /// <returns>ChatAppSettings.</returns>
        public static ChatAppSettings GetChatSettings(this AppSettings appSettings)
        {
            return new ChatAppSettings()
            {
                AppIdChat = appSettings.AppIdChat,
                AppVersion = appSettings.AppVersion,
                FixedRegion = appSettings.IsBestRegion ? null : appSettings.FixedRegion,
                NetworkLogging = appSettings.NetworkLogging,
                Protocol = appSettings.Protocol,
                EnableProtocolFallback = appSettings.EnableProtocolFallback,
                Server = appSettings.IsDefaultNameServer ? null : appSettings.Server,
                Port = (ushort)appSettings.Port
            };
        }
    }
}
