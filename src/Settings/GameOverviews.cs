/*
 * Asset data listing game overview entries and game ids, with linear lookups by id: Get returns
 * the first entry with that id or null, and IsOemFullGame tests membership in oemFullGames.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;


namespace PribeLor.SmartTvLobby.Settings
{
	public class GameOverviews : ScriptableObject 
	{
		public GameOverviewContent[] games;
		public string[] oemFullGames;

		public GameOverviewContent Get(string gameId)
		{
			foreach(GameOverviewContent c in games)
			{
				if(c.id == gameId)
				{
					return c;
				}
			}
			return null;
		}

		public bool IsOemFullGame(string gameId)
		{
			foreach(string compareGameId in oemFullGames)
			{
				if(compareGameId == gameId)
				{
					return true;
				}
			}
			return false;
		}
	}
}
