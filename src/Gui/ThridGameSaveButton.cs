/*
 * Appends the current form contents as a new entry at the end of all five PlayerPrefs lists. The
 * lists are reloaded when the button is pressed, the new item is added to each, and all five are
 * saved back. Saving the same values twice adds a second identical entry. The combo box caption is
 * then set to the new name and game ID.
 */
using UnityEngine;
using System.Collections;

namespace PribeLor.SmartTvLobby.Gui{
public class ThridGameSaveButton : BaseAction {

	public string text;
	public GUIStyle style;

	public TextField nameField;
	public TextField gameIdField;
	public TextField packageNameField;
	public TextField modulePathField;
	public Toggle fullGameToggle;
	
	public Label[] errorMessage;
	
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
			
			keyNameList.Add(nameField.text);
			keyGameIDList.Add(gameIdField.text);
			keyPackageNameList.Add(packageNameField.text);
			keyModulePathList.Add(modulePathField.text);
			// The toggle is stored as 1 or 0; the combo box later treats only 1 as on.
			keyFullGameList.Add(fullGameToggle.sw ? 1 : 0);

			string[] savekeyNameList = (string[])keyNameList.ToArray(typeof(string));
			string[] savekeyGameIDList = (string[])keyGameIDList.ToArray(typeof(string));
			string[] savekeyPackageNameList = (string[])keyPackageNameList.ToArray(typeof(string));
			string[] savekeyModulePathList = (string[])keyModulePathList.ToArray(typeof(string));
			int[] savekeyFullGameList = (int[]) keyFullGameList.ToArray(typeof(int));

			PlayerPrefsX.SetStringArray("ThirdGameNameList" , savekeyNameList);
			PlayerPrefsX.SetStringArray("ThirdGameIDeList" , savekeyGameIDList);
			PlayerPrefsX.SetStringArray("ThirdGamePackageNameList" , savekeyPackageNameList);
			PlayerPrefsX.SetStringArray("ThirdGameModuldPathList" , savekeyModulePathList);
			PlayerPrefsX.SetIntArray("ThirdGameFullVersionList" , savekeyFullGameList);

			ThirdGameComboBox.slectedItem = nameField.text + "\t|\tGameID: " + gameIdField.text;

			
		}
	}

}

}
