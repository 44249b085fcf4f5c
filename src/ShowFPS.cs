/*
 * Debug overlay that shows the frame rate with its running min and max, drawn scaled through a
 * ScreenAspect.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

public class ShowFPS : MonoBehaviour {
	
	public float startDelay = 1.2f;
	public float updateTime = 0.05f;
	
	public ScreenAspect aspect;
	public GUIStyle style;
	
	private float fps;
	private float min;
	private float max;
	
	private float elapsed;
	
	void Update()
	{
		if(Time.time < startDelay)
		{
			return;
		}
		
		// Samples once per updateTime, ignoring the first startDelay seconds. fps is one frame's
		// 1/deltaTime (0.02 s gives 50, for example), and min and max treat 0 as unset.
		if(elapsed > updateTime)
		{
			fps = 1 / Time.deltaTime;
			min = (min==0) ? fps : Mathf.Min(min,fps);
			max = (max==0) ? fps : Mathf.Max(max,fps);
			elapsed = 0;
		}
		
		elapsed += Time.deltaTime;
	}
	
	void  OnEnable()
	{
		Debug.Log("OnEnable");
	}
	
	void OnDisable()
	{
		Debug.Log("OnDisable");
	}
	
	void OnGUI()
	{
		GUIUtility.ScaleAroundPivot(aspect.GUIScale , Vector2.zero);
		GUILayout.Box(string.Format("<b><color=red>F</color><color=green>P</color><color=blue>S</color></b> {0} , min {1} , max {2}" , fps , min , max) , style);
	}
	
}
