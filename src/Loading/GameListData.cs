/*
 * Plain record holding a game's id, type and name. ToString formats them after a "[GameListData]"
 * tag for logging, in the order id, name, type.
 */
using Settings = PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Loading{
public class GameListData {
	
	// variable /////////////////////////////////////////////////////////////////////////////////
	
	public string id;
	public Settings.GameType type;
	public string name;
	
	// method /////////////////////////////////////////////////////////////////////////////////
	
	public override string ToString() {
		return string.Format("[GameListData] {0} {1} {2}", this.id, this.name, this.type);
	}
	
}

}
