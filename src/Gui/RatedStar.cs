/*
 * Draws a row of star textures for a rating that is clamped to 0..totalStar. Stars below the whole
 * part are full, the next star is half or empty, and the rest are empty.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui{
public class RatedStar : BaseAction {

	public int totalStar;
	public Texture normalStar;
	public Texture halfStar;
	public Texture fullStar;
	public float interval;

	public float rated;
	
	private Rect starPosition;
	private Texture[] showStar;

	public void SetRated(float rated){
		this.rated = Mathf.Clamp(rated , 0 , totalStar);
		showStar = new Texture[totalStar];
		int total = Mathf.FloorToInt(this.rated);
		for (int i = 0; i < total; i++) {
			showStar[i] = fullStar;
		}
		if (total >= totalStar)return;
		// The fraction picks this star: rated 3.6 of 5 gives stars 0-2 full, star 3 half (0.6 ≥
		// 0.5) and star 4 empty.
		showStar[total] = this.rated % 1f >= 0.5f ? halfStar : normalStar;
		if (total >= totalStar-1)return;
		for (int i = total+1; i < totalStar; i++) {
			showStar[i] = normalStar;
		}
	}

	internal override void Show ()
	{
		for (int i = 0; i < totalStar; i++) {
			starPosition = position;
			starPosition.x = position.x + (position.width + interval)*i;
			GUI.DrawTexture(starPosition , showStar[i] , ScaleMode.StretchToFill);
		}
	}

}

}
