/*
 * Copies each given string into the key text mesh at the same index.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.GameList{
public class ViewTheme : MonoBehaviour {

	public TextMesh[] keyText;
	
	public void SetKeyText(params string[] text){
		for (int i = 0; i < text.Length; i++) {
			keyText[i].text = text[i];
		}
	}
	
}

}
