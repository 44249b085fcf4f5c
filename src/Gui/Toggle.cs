/*
 * Draws a box with an invisible button over triggerPosition; each click flips sw. While sw is on,
 * a check image is drawn tinted with imageColor.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class Toggle : BaseAction {

	public Texture image;
	public Rect imagePosition;
	public Color imageColor;
	public bool sw;
	public string text;
	public Rect textPosition;
	public Rect triggerPosition;
	public GUIStyle textStyle;
	public GUIStyle boxStyle;

	internal override void Show ()
	{
		GUI.Box(position , string.Empty , boxStyle);
		if (GUI.Button(triggerPosition , string.Empty , textStyle)) {
			sw = !sw;
		}
		if (sw && image != null) {
			Color origin = GUI.color;
			GUI.color = imageColor;
			GUI.DrawTexture(imagePosition , image , ScaleMode.ScaleToFit);
			// Restoring the colour keeps the tint off every control drawn after this one.
			GUI.color = origin;
		}
		GUI.Label(textPosition , text , textStyle);
	}

}

}
