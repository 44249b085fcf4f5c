/*
 * Asset of log message texts for loading lobby data. Each data kind (ad billboard, game list, game
 * overview, game service and game permission) has a start, a complete, a no-data and a not-JSON
 * text. Some kinds also have texts for falling back to preloaded data or for emptied data.
 */
using System.Collections.Generic;
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings
{
    public class LogMsg : ScriptableObject
    {
        public string notReachableInternet = "Not reachable internet";

        public string loadNoUserId = "Loading data have not userId";

        public string loadAdBillboard = "Start Loading Ad Billboard data";
        public string updateAdBillboardComplete = "Ad Billboard data update complete";
        public string adBillboardNoData = "Ad Billboard no data";
        public string adBillboardFormatError = "Ad Billboard data format is not JSON";
        public string adBillboardUsePreloaded = "Ad Billboard data use preloaded data";
        public string adbillboardFail = "Ad Billboard data get fail";

        /// <summary>
        /// The game list, overview and service texts contain {0} and need string.Format with one
        /// argument, while the ad billboard texts above have no placeholder.
        /// </summary>
        public string loadGameList = "Start Loading Game List : {0}";
        public string updateGameListComplete = "Game List data update complete : {0}";
        public string gameListNoData = "Game List no data : {0}";
        public string gameListFormatError = "Game List data format is not JSON : {0}";
        public string gameListUsePreloaded = "Game List data use preloaded data : {0}";
        public string gameListEmptied = "Game List data was emptied : {0}";

        public string loadGameOverview = "Start Loading Game Overview : {0}";
        public string updateGameOverviewComplete = "Game Overview data updata complete : {0}";
        public string gameOverviewNoData = "Game Overview no data : {0}";
        public string gameOverviewFormatError = "Game Overview data format is not JSON : {0}";
        public string gameOverviewUsePreloaded = "Game Overview data use preloaded data : {0}";
        /// <summary>
        /// Only the overview group has a text for when no preloaded data can be used either.
        /// </summary>
        public string gameOverviewNoPreloaded = "Game Overview no preloaded data can be used : {0}";

        public string loadGameService = "Start Loading Game Service : {0}";
        public string updateGameServiceComplete = "Game Service data update complete : {0}";
        public string gameServiceNoData = "Game Service no data : {0}";
        public string gameServiceFormatError = "Game Service data format is not JSON : {0}";

        /// <summary>
        /// Permission texts, like the ad billboard ones, have no placeholder.
        /// </summary>
        public string loadGamePermission = "Start Loading Game Permission";
        public string updateGamePermissionComplete = "Game Permission data update complete";
        public string gamePermissionNoData = "Game Permission no data";
        public string gamePermissionFormatError = "Game Permission data format is not JSON";
        public string gamePermissionEmptied = "Game Permission data was emptied";

        /// <summary>
        /// lobbyDataLoaded takes no argument, while gameListDataLoaded takes one through {0}.
        /// </summary>
        public string lobbyDataLoaded = "Lobby view all data have was loaded";
        public string gameListDataLoaded = "Game List all data have was loaded : {0}";

        public string buyGameNoData = "Buy Game no data";
    }
}
