/*
 * Unity test screen for the lobby phones prefab. Until one exists, OnGUI offers Create, which
 * instantiates the prefab and calls Init with the shared devices dictionary and languages.
 * Afterward it shows Destroy and one text row per deviceInfo slot. A row's + builds a DeviceHolder
 * from the typed text, stores it under the slot index and shows it, while - removes the entry and
 * hides it. Escape quits.
 */
using System.Collections.Generic;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;


public class TestLobbyPhones : MonoBehaviour 
{
	public Languages lang;
	public ViewPrefabNames prefabs;

	private LobbyPhones lobbyPhones = null;

	public float guiWidth = 300;
	public string[] deviceInfo = new string[] { string.Empty, string.Empty, string.Empty, string.Empty };
	/// <summary>
	/// The same instance goes to Init, and + and - edit it after that.
	/// </summary>
	private Dictionary<int, DeviceHolder> devices = new Dictionary<int, DeviceHolder>();

	private void Update()
	{
		if(Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.Log("Quit");
			Application.Quit();
		}
	}

	private void OnGUI()
	{
		GUILayout.Box( System.Text.Encoding.Default.ToString() );

		if( lobbyPhones == null )
		{
			if( GUILayout.Button("Create", GUILayout.Width(guiWidth)) )
			{
				Transform phones = (Transform)Instantiate(prefabs.GetPrefab(prefabs.lobbyPhones));
				lobbyPhones = phones.GetComponent<LobbyPhones>();
				lobbyPhones.Init(devices, lang);
			}
		}
		else
		{
			if( GUILayout.Button("Destroy", GUILayout.Width(guiWidth)) )
				Destroy(lobbyPhones.gameObject);

			GUILayout.BeginVertical();
			for( int i = 0; i < deviceInfo.Length; ++i)
			{
				DeviceInfoField(i);
			}
			GUILayout.EndVertical();
		}
	}

	private void DeviceInfoField(int idx)
	{
		// Rows that have a stored holder are tinted, and the colour resets to white at the end of
		// each row.
		if( devices.ContainsKey(idx) )
			GUI.color = new Color(1, 0.8f, 1);
		GUILayout.BeginHorizontal();
		deviceInfo[idx] = GUILayout.TextField(deviceInfo[idx], GUILayout.Width(250));
		if( GUILayout.Button("+") )
		{
			// The indexer replaces an existing holder, because Add would throw on a duplicate key.
			if( devices.ContainsKey(idx) )
				devices[idx] = new DeviceHolder(deviceInfo[idx]);
			else
				devices.Add(idx, new DeviceHolder( deviceInfo[idx] ));

			lobbyPhones.ShowDevice(idx, devices[idx]);
		}
		if( GUILayout.Button("-") )
		{
			devices.Remove(idx);
			lobbyPhones.HideDevice(idx);
		}
		GUILayout.EndHorizontal();
		GUI.color = Color.white;
	}
}
