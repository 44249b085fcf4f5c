/*
 * Asset holding the base names and the capture count used to name billboard and capture images.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;



namespace PribeLor.SmartTvLobby.Settings
{
	public class ImageNames : ScriptableObject 
	{
		public string pageBillboard		= "PageBillboard";
		public string contentBillboard	= "ContentBillboard";
		public int captureCount 		= 4;
		public string capture			= "Capture";
	}
}
