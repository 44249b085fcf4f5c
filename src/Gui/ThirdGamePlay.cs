/*
 * Holds the third-party game form and exposes itself through the static ins. On Awake it fills the
 * fields from single-value PlayerPrefs keys, which are separate from the list keys the combo box
 * uses. A missing key gives an empty string, or 0 for the toggle. A click clears every error label
 * after the base handling, and ShowGameIdError writes a fixed game-ID error message into all of
 * them.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class ThirdGamePlay : ButtonEvent {

	public const string keyName = "ThirdGameName";
	public const string keyGameID = "ThirdGameID";
	public const string keyPackageName = "ThirdGamePackageName";
	public const string keyModulePath = "ThirdGameModuldPath";
	public const string keyFullGame = "ThirdGameFullVersion";


	public static ThirdGamePlay ins;
	public TextField nameField;
	public TextField gameIdField;
	public TextField packageNameField;
	public TextField modulePathField;
	public Toggle fullGameToggle;
	
	public Label[] errorMessage;

	private void Awake(){
		ins = this;
		
		nameField.text = PlayerPrefs.GetString(keyName);
		gameIdField.text = PlayerPrefs.GetString(keyGameID);
		packageNameField.text = PlayerPrefs.GetString(keyPackageName);
		modulePathField.text = PlayerPrefs.GetString(keyModulePath);
		fullGameToggle.sw = PlayerPrefs.GetInt(keyFullGame) == 1;
	}

	public override void Click ()
	{
		base.Click ();
		ShowErrorMessage(string.Empty);
	}

	public void ShowGameIdError(){
		ShowErrorMessage("GameID 錯誤，該遊戲不存在");
	}
	
	private void ShowErrorMessage(string msg){
		for (int i = 0; i < errorMessage.Length; i++) {
			errorMessage[i].text = msg;
		}
	}
	
}

}
