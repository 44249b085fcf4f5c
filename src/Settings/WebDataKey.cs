/*
 * Asset of string keys. The first group names local preference entries, and the rest name fields
 * read from server JSON responses. Changing a value changes which stored entry or response field
 * gets read, so each value must match the stored data or the server's format.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Settings
{
    public class WebDataKey : ScriptableObject
    {
        #region inner pref key

        /// <summary>
        /// Keys for locally stored values; renaming one leaves data saved under the old key unread.
        /// </summary>
        public string prefKeyGameList		= "GameList";
        public string prefKeyOverview		= "Overview";
        public string prefKeyUsername		= "Username";
        public string prefKeyPassword		= "Password";
        public string prefKeyRestart		= "Restart";		//是否有夯遊戲要重新啟動
        public string prefLobbyCrash		= "LobbyCrash";		//Lobby是否有當機

        #endregion

        #region response key

        /// <summary>
        /// Response field names start here. Several share a name: responseAdType, responseGameType,
        /// responseServiceType and responsePriceType are all "type"; responseServicePrice and
        /// responseGamePrice are both "price"; responseAdGameId and responseRantlistId are both
        /// "gameid". Each therefore applies only within its own response object.
        /// </summary>
        public string responseStatus		= "status";

        public string responseDyid			= "dyid";
        public string responseTokey			= "token";

        public string responseDyPoint		= "dypoint";
        public string responseRewardPoint	= "rewardpoint";

        public string responseAdSlot		= "slot";
        public string responseAdType		= "type";
        public string responseAdGameId		= "gameid";
        public string responseAdOptions		= "options";
        public string responseAdDetailCount	= "detailcount";
        public string responseAdDetailList	= "detaillist";
        public string responseAdJumppage		= "jumppage";	//點擊廣告跳遊戲(0)為or Url(1)
        public string responseAdLobbyMenu	= "LobbyMenuId";

        public string responseList			= "list";
        public string responseListCount		= "totalcount";

        public string responseImageUrl		= "imageUrl";
        public string responseImageVersion	= "imageVersion";
        public string responseTime			= "time";
        public string responseTimestamp		= "timestamp";

        public string responseGameId		= "gameId";
        public string responseGameType		= "type";
        public string responseGameName		= "name";
        public string responseGamePackageName = "packageName";
        public string responseGameDegree	= "degree";
        public string responseGameDescription = "description";
        public string responseGameDetails	= "details";
        public string responseGameDeveloper	= "developer";
        public string responseGameDeveloperUrl = "developerUrl";
        public string responseGameComment	= "comment";
        public string responseGameRated		= "rated";
        public string responseGameCaptures	= "captures";
        public string responseGameCaptureUrl = "url";
        public string responseGameCaptureVersion = "version";

        public string responseServiceType	= "type";
        public string responseServiceDeadline = "deadline";
        public string responseServicePrice	= "price";
        /// <summary>
        /// Entries in rantlist carry their game id under responseRantlistId.
        /// </summary>
        public string responseRantlist		= "rantlist";
        public string responseRantlistId	= "gameid";

        /// <summary>
        /// Permission status and its remaining time come as separate fields under these keys.
        /// </summary>
        public string responsePermissionStatus = "permission";
        public string responsePermissionRemainingTime = "remainingTime";
        public string responsePriceList		= "pricelist";
        public string responsePriceType		= "type";
        public string responseGamePrice		= "price";
        public string responsePriceMonth	= "month";

        public string responseBalance		= "balance";
        public string responseAmountRate	= "rate";

        public string responseSnapshotConditionslist = "conditionslist";
        public string responseSnapshotCredentials = "credentials";
        #endregion
    }
}
