/*
 * Test script that moves a LobbyItemBoreder between targets picked on a numbered GUI grid. It
 * plays the newly focused target's animation forward and the previous one's in reverse.
 */
using UnityEngine;

public class TestBorder : MonoBehaviour 
{
	public LobbyItemBoreder borderObj;
	public Transform initTarget;
	public LobbyItemBoreder.BorderType initType;
	public Rect position;

	public TestBorderTarget[] targets;
	[System.Serializable]
	public class TestBorderTarget
	{
		public Transform obj;
		public LobbyItemBoreder.BorderType type;
	}

	public enum TargetType
	{
		Small = 1,
		Medium = 2,
		Large = 3
	}

	private int currentIdx;
	private int activeIdx;
	private string[] uiIdx;
	// Use this for initialization
	void Start () 
	{
		borderObj.Init(initTarget , initType);
		Play(initTarget.animation);
		uiIdx = new string[targets.Length];
		for(int i=0 ; i<targets.Length ; i++)
		{
			uiIdx[i] = i.ToString();
		}
	}

	void OnGUI()
	{
		GUILayout.BeginArea(position);
		GUILayout.BeginHorizontal();

		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		// The grid shows one button per target, four per row. A new pick rewinds the old target,
		// moves the border and plays the new target's animation.
		currentIdx = GUI.SelectionGrid(position , currentIdx , uiIdx , 4);

		if(currentIdx != activeIdx)
		{
			Backwind(targets[activeIdx].obj.animation);
			activeIdx = currentIdx;
			borderObj.FocusTo(targets[activeIdx].obj , targets[activeIdx].type);
			Play(targets[activeIdx].obj.animation);
		}
	}

	private void Play(Animation anim)
	{
		string clipName = anim.clip.name;
		anim[clipName].speed = 1;
		anim.Play();
	}

	/// <summary>
	/// Jumps to the clip's end at speed -1 and samples that pose, so playback runs from end to
	/// start.
	/// </summary>
	private void Backwind(Animation anim)
	{
		string clipName = anim.clip.name;
		anim[clipName].speed = -1;
		anim[clipName].time = anim[clipName].length;
		anim.Sample();
		anim.Play();
	}
}
