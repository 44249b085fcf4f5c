/*
 * Shows a game name and price and marks the chosen option by color: ToOkey highlights text[1], and
 * ToCancel highlights text[0].
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
	public class MonthlyRent : WheelRollGui 
	{
		public Gui.Label gameName;
		public Gui.Label price;

		public Color focusColor;
		public Color unfocusColor;

		public void Init( string gameName, string price )
		{
			this.gameName.text = gameName;
			this.price.text = price;
		}

		public void ToOkey()
		{
			text[0].color = unfocusColor;
			text[1].color = focusColor;
		}

		public void ToCancel()
		{
			text[0].color = focusColor;
			text[1].color = unfocusColor;
		}
	}
	
}
