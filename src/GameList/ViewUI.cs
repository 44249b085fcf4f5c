/*
 * Sets the title label, and a count label that shows a one-based position.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Gui;

namespace PribeLor.SmartTvLobby.GameList{
public class ViewUI : MonoBehaviour {

	// Interface
	
	public Label title;
	public Label count;
	
	// Setting
	public string countFormat = "{0} / {1}";
	public void SetTitle(string title) {
		this.title.text = title;
	}
	
	public void SetCount(int currect, int total) {
		// Index 0 of 12 shows "1 / 12"; a total of 0 shows nothing.
		count.text = (total==0)?string.Empty:string.Format(countFormat, currect + 1, total);
	}
	
}

}
