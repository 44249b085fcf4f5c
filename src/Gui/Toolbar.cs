/*
 * Keeps the toolbar's selected index, updated from each GUI.Toolbar call.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class Toolbar : BaseAction {

	public int selected;
	public string[] texts;
	public GUIStyle style;
	
	internal override void Show ()
	{
		selected = GUI.Toolbar(position , selected , texts , style);
	}

}

}
