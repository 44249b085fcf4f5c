/*
 * Test script that parses a sample JSON string with SimpleJSON on a button press and logs each
 * node's kind and value.
 */
using UnityEngine;
using SimpleJSON;

public class TestJSON : MonoBehaviour 
{
	public string json = "{\"name\":\"test\" , \"array\":[1,{\"data\":\"value\"}]}";
	void OnGUI()
	{
		if(GUILayout.Button("Test"))
		{
			JSONNode root = JSONNode.Parse(json);
			Debug.Log(root.GetType());

			ShowValue(root["name"]);
			ShowValue(root["array"]);
			ShowValue(root["array"][0]);
			ShowValue(root["array"][1]);
			ShowValue(root["array"][1]["data"]);
		}

		if(GUI.Button(new Rect(100 , 100 , 100 , 25) , "test2"))
		{
			Debug.Log("test2");
		}
	}

	/// <summary>
	/// Logs "value is empty" when a node has no text value, then separately logs whether it is an
	/// array, a class or plain data.
	/// </summary>
	private void ShowValue(JSONNode node)
	{
		if(string.IsNullOrEmpty(node.Value))
		{
			Debug.Log("value is empty");
		}

		if(node is JSONArray)
		{
			Debug.Log(string.Format("is array : {0}" ,node));
		}
		else if(node is JSONClass)
		{
			Debug.Log(string.Format("is class : {0}" ,node));
		}
		else if(node is JSONData)
		{
			Debug.Log(node.Value);
		}
	}
}
