/*
 * Offers a drop-down of saved third-party game entries. The entries are kept in five parallel
 * PlayerPrefs lists: name, game ID, package name, module path and a 1/0 full-version flag. While
 * the drop-down is open, Show reloads the lists every call, so saves and deletes appear at once.
 * Picking a row sets the static caption and index and copies that entry into the form fields. The
 * clear and save buttons read and write these statics.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class ThirdGameComboBox : BaseAction {

	public string[] items;
	public static string slectedItem;
	public GUIStyle style;

	private bool editing;
	
	public TextField nameField;
	public TextField gameIdField;
	public TextField packageNameField;
	public TextField modulePathField;
	public Toggle fullGameToggle;

	private string[] keyNameList;
	private string[] keyGameIDList;
	private string[] keyPackageNameList;
	private string[] keyModulePathList;
	private int[] keyFullGameList;

    public static int slectediD;

	
	private void Awake(){
		
		slectedItem = "GameName | GameID";
		
		keyNameList = PlayerPrefsX.GetStringArray("ThirdGameNameList");
		keyGameIDList = PlayerPrefsX.GetStringArray("ThirdGameIDeList");
		keyPackageNameList = PlayerPrefsX.GetStringArray("ThirdGamePackageNameList");
		keyModulePathList = PlayerPrefsX.GetStringArray("ThirdGameModuldPathList");
		keyFullGameList = PlayerPrefsX.GetIntArray("ThirdGameFullVersionList");
	}

	internal override void Show ()
	{
		if (GUI.Button(position , slectedItem , style)) {
			editing = true;
		}
		if (editing) {
			
			keyNameList = PlayerPrefsX.GetStringArray("ThirdGameNameList");
			keyGameIDList = PlayerPrefsX.GetStringArray("ThirdGameIDeList");
			keyPackageNameList = PlayerPrefsX.GetStringArray("ThirdGamePackageNameList");
			keyModulePathList = PlayerPrefsX.GetStringArray("ThirdGameModuldPathList");
			keyFullGameList = PlayerPrefsX.GetIntArray("ThirdGameFullVersionList");
		
			// Rows are counted from the ID list, and the other lists are read at the same index,
			// so all five must stay the same length.
			for (int i = 0 ; i < keyGameIDList.Length ; i++) {
				// Each row sits one button height below the previous one, starting one height plus
				// 5 pixels below the main button.
				if (GUI.Button(new Rect(position.x , position.height*i + 5 + position.y + position.height , position.width , position.height) , keyNameList[i] + "\t|\tGameID: " + keyGameIDList[i] , style)) {
					slectedItem = keyNameList[i] + "\t|\tGameID: " +  keyGameIDList[i];
                    slectediD = i;
					editing = false;
					
					nameField.text = keyNameList[i];
					gameIdField.text = keyGameIDList[i];
					packageNameField.text = keyPackageNameList[i];
					modulePathField.text = keyModulePathList[i];
					fullGameToggle.sw = keyFullGameList[i] == 1;
				}
			}
		}
	}

}

}
