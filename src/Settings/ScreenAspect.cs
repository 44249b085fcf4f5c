/*
 * Design resolution. GUIScale maps it to the screen; for example, design width 1280 on a 1920 wide
 * screen gives an x scale of 1.5.
 */
using UnityEngine;


namespace PribeLor.SmartTvLobby.Settings
{
	public class ScreenAspect : ScriptableObject 
	{
		public float width;
		public float height;

		public float Ratio{
			get{
				return width / height;
			}
		}

		public Vector2 GUIScale{
			get{
				return new Vector2((float)Screen.width / width , (float)Screen.height / height);
			}
		}
	}
}
