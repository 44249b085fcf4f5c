/*
 * Pressing the button erases every PlayerPrefs key, not only the third-party game lists, and
 * resets the combo box caption.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class ThridGameClearAllButton : BaseAction {

	public string text;
	public GUIStyle style;

	internal override void Show ()
	{
		if (GUI.Button(position , text , style)) {
			PlayerPrefs.DeleteAll();
			ThirdGameComboBox.slectedItem = "GameName | GameID";
		}
	}

}

}
