/*
 * Test script whose GUI button toggles a mode that sends a random direction to the lobby view's
 * Control every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;

public class TestHomeItemBorder : MonoBehaviour 
{
	public Core core;
	private LobbyView lobbyView;
	private bool onTest;

	private List<Direction> direction = new List<Direction>();
	// Use this for initialization
	void Start () 
	{
		lobbyView = core.GetViewManager<LobbyView>(ViewLayer.Lobby);
		direction.Add(Direction.Up);
		direction.Add(Direction.Down);
		direction.Add(Direction.Left);
		direction.Add(Direction.Right);
	}

	// Update is called once per frame
	void Update () 
	{
		if(onTest)
		{
			// Integer Random.Range excludes the upper bound, so indices 0 to 3 cover all four
			// directions.
			lobbyView.Control(direction[Random.Range(0 , direction.Count)]);
		}
	}

	void OnGUI()
	{
		if(GUILayout.Button("Test"))
		{
			onTest = !onTest;
		}
	}
}
