/*
 * Displays the integer value and name of the last Unity key pressed. Update scans every KeyCode
 * while any key is held, and OnGUI draws the result in a scaled box.
 */
using UnityEngine;
using System;
using PribeLor.SmartTvLobby.Settings;

/// <summary>
/// Obtain key int.
/// </summary>
public class ObtainKeyInt : MonoBehaviour
{
	public ScreenAspect aspect = null;
	public Rect position = new Rect ();
	public GUIStyle style = null;

	private KeyCode keyCode = KeyCode.None;
	private int keyInt = -1;

	private void Update ()
	{
		if (Input.anyKey) {
			// If several keys go down in the same frame, the one latest in KeyCode order wins.
			foreach (KeyCode code in Enum.GetValues(typeof(KeyCode))) {
				if (Input.GetKeyDown(code)) {
					keyInt = (int)code;
					keyCode = code;
				}
			}
		}
	}

	private void OnGUI ()
	{
		GUIUtility.ScaleAroundPivot (aspect.GUIScale, Vector2.zero);
		GUI.Box (position, string.Format ("{0} {1}", keyInt, keyCode), style);
	}

}
