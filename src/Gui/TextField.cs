/*
 * Edits text in place: each Show writes back whatever GUI.TextField returns.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class TextField : BaseAction {

		public string text;
		public GUIStyle style;
		internal override void Show ()
		{
			text = GUI.TextField(position , text , style);
		}

}

}
