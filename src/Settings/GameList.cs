/*
 * ScriptableObject asset holding an array of game list entries.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings{
/// <summary>
/// gameID相關分類
/// </summary>
public class GameList : ScriptableObject{

	public GameListContent[] games;
}

}
