/*
 * Asset of base names for the lobby, game list and overview theme assets, with a version number
 * kept beside them.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Settings
{
	public class ThemeNames : ScriptableObject 
	{
		public int version;
		public string lobbyMenu		= "LobbyMenu";
		public string lobbyTheme	= "LobbyTheme";
		public string lobbyBillboards = "LobbyBillboards";
		public string	gameListTheme	= "GameListTheme";
		public string	gameOverviewTheme	= "GameOverviewTheme";
		public string	gameOverviewButton	= "GameOverviewButton";
		public string	gameRated	= "GameRated";
	}
}
