/*
 * Shows a boxed panel of device details read from Unity's SystemInfo, one labelled line per
 * property, drawn with infoStyle. The panel covers OS, processor, memory, graphics device and
 * shader level, device identity and type, and maximum texture size. It is rebuilt on every Show
 * call.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
	public class SystemInformation : BaseAction {
		public GUIStyle infoStyle;

		internal override void Show ()
		{
			GUI.Box(position , string.Empty);
			// Labels inside the area are laid out downward from its top-left corner; a list longer
			// than position simply runs out of the box.
			GUILayout.BeginArea(position);
			GUILayout.Label("OS : " + SystemInfo.operatingSystem , infoStyle);
			GUILayout.Label("CPU : " + SystemInfo.processorType , infoStyle);
			GUILayout.Label("CPU Count : " + SystemInfo.processorCount , infoStyle);
			GUILayout.Label("Memory : " + SystemInfo.systemMemorySize , infoStyle);
			GUILayout.Label("Graphics Memory : " + SystemInfo.graphicsMemorySize , infoStyle);
			GUILayout.Label("Graphics Device : " + SystemInfo.graphicsDeviceName , infoStyle);
			GUILayout.Label("Graphics Vendor : " + SystemInfo.graphicsDeviceVendor , infoStyle);
			GUILayout.Label("Graphics Device Version : " + SystemInfo.graphicsDeviceVersion , infoStyle);
			GUILayout.Label("Graphics Shader Level : " + SystemInfo.graphicsShaderLevel , infoStyle);
			GUILayout.Label("Device Unique ID : " + SystemInfo.deviceUniqueIdentifier , infoStyle);
			GUILayout.Label("Device : " + SystemInfo.deviceName , infoStyle);
			GUILayout.Label("Device Model : " + SystemInfo.deviceModel , infoStyle);
			GUILayout.Label("Device Type : " + SystemInfo.deviceType , infoStyle);
			GUILayout.Label("Max Texture Size : " + SystemInfo.maxTextureSize , infoStyle);
			GUILayout.EndArea();
		}

	}

}
