/*
 * Deletes the entry currently chosen in the combo box from all five PlayerPrefs lists. The lists
 * are reloaded when the button is pressed, the item at the stored index is removed from each, and
 * all five are saved back. The selection is then reset.
 */
using UnityEngine;
using System.Collections;

namespace PribeLor.SmartTvLobby.Gui{
public class ThridGameClearButton : BaseAction {

	public string text;
	public GUIStyle style;

	public ArrayList keyNameList;
	public ArrayList keyGameIDList;
	public ArrayList keyPackageNameList;
	public ArrayList keyModulePathList;
	public ArrayList keyFullGameList;
	
	private void Awake(){

	}

	internal override void Show ()
	{
		if (GUI.Button(position , text , style)) {

			keyNameList = new ArrayList(PlayerPrefsX.GetStringArray("ThirdGameNameList"));
			keyGameIDList = new ArrayList(PlayerPrefsX.GetStringArray("ThirdGameIDeList"));
			keyPackageNameList = new ArrayList(PlayerPrefsX.GetStringArray("ThirdGamePackageNameList"));
			keyModulePathList = new ArrayList(PlayerPrefsX.GetStringArray("ThirdGameModuldPathList"));
			keyFullGameList = new ArrayList(PlayerPrefsX.GetIntArray("ThirdGameFullVersionList"));
			
			// With no entry chosen at the index (none since the last removal) nothing is removed.
			int id = ThirdGameComboBox.slectediD;
			Debug.Log(id);
			if (id < 0 || id >= keyNameList.Count) return;
			keyNameList.RemoveAt(id);
			keyGameIDList.RemoveAt(id);
			keyPackageNameList.RemoveAt(id);
			keyModulePathList.RemoveAt(id);
			keyFullGameList.RemoveAt(id);

			string[] savekeyNameList = (string[])keyNameList.ToArray(typeof(string));
			string[] savekeyGameIDList = (string[])keyGameIDList.ToArray(typeof(string));
			string[] savekeyPackageNameList = (string[])keyPackageNameList.ToArray(typeof(string));
			string[] savekeyModulePathList = (string[])keyModulePathList.ToArray(typeof(string));
			// The cast works because the list holds boxed ints from GetIntArray.
			int[] savekeyFullGameList = (int[]) keyFullGameList.ToArray(typeof(int));

			PlayerPrefsX.SetStringArray("ThirdGameNameList" , savekeyNameList);
			PlayerPrefsX.SetStringArray("ThirdGameIDeList" , savekeyGameIDList);
			PlayerPrefsX.SetStringArray("ThirdGamePackageNameList" , savekeyPackageNameList);
			PlayerPrefsX.SetStringArray("ThirdGameModuldPathList" , savekeyModulePathList);
			PlayerPrefsX.SetIntArray("ThirdGameFullVersionList" , savekeyFullGameList);

			// SetStringArray and SetIntArray write nothing for an empty array, so after the last
			// entry is removed the old values would remain; deleting the keys empties the lists.
			if (keyNameList.Count == 0) {
				PlayerPrefs.DeleteKey("ThirdGameNameList");
				PlayerPrefs.DeleteKey("ThirdGameIDeList");
				PlayerPrefs.DeleteKey("ThirdGamePackageNameList");
				PlayerPrefs.DeleteKey("ThirdGameModuldPathList");
				PlayerPrefs.DeleteKey("ThirdGameFullVersionList");
			}

			ThirdGameComboBox.slectedItem = "GameName | GameID";
			// With -1 stored, another press does nothing until a new row is picked.
			ThirdGameComboBox.slectediD = -1;

		}
	}

}

}
