/*
 * Stores the game list and game overview responses as UTF-8 text files, and reads them back. Each
 * path comes from Paths, built from a key plus the request parameters, so each parameter
 * combination has its own file. Start makes sure the save folder exists before any write.
 */
using System.IO;
using System.Text;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Loading{
public class CacheData : ServerResource {
									
	void Start() {
		Debug.LogWarning("CacheData start");
		Paths.CheckSaveDataPath();
	}
	
	// Setter
	public void SetDataGameList(string oem, string userId, int type, int start, int length, string data) {
		File.WriteAllText(Paths.GetSaveDataPath(Keys.prefKeyGameList, oem, userId, type, start, length), data, Encoding.UTF8);
	}
	
	public void SetDataGameOverview(string oem, string gameId, string data) {
		File.WriteAllText(Paths.GetSaveDataPath(Keys.prefKeyOverview, oem, gameId), data, Encoding.UTF8);
	}
	
	// Getter
	public string GetDataGameList(string oem, string userId, int type, int start, int length) {
		// File.ReadAllText throws if nothing was ever saved for these parameters.
		return File.ReadAllText(Paths.GetSaveDataPath(Keys.prefKeyGameList, oem, userId, type, start, length), Encoding.UTF8);
	}
	
	public string GetDataGameOverview(string oem, string gameId) {
		return File.ReadAllText(Paths.GetSaveDataPath(Keys.prefKeyOverview, oem, gameId), Encoding.UTF8);
	}
	
}

}
