/*
 * Sets a row's TextMesh text and turns on both its own renderer and the text's renderer.
 */
#region

using UnityEngine;

#endregion

namespace PribeLor.SmartTvLobby.Member {
	public class MenuItem : MonoBehaviour {
		public TextMesh text;

		public void SetText(string text) {
			this.text.text = text;
			renderer.enabled = this.text.renderer.enabled = true;
		}
	}
}
