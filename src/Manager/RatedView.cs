/*
 * Shows a rating dialog. Up or Right adds a star, and Down or Left removes one. Next goes on to
 * nextView and Previous goes back. Both play the click sound and destroy the dialog, so each
 * StartView creates a fresh one.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Member;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Manager
{
	public class RatedView : View
	{
		Rated rated;

		public override void StartView ()
		{
			rated = InstantiateAnimEvent<Rated>(PrefabNames.GetPrefab(PrefabNames.rated));
			rated.SetText(Languages.gameRated,Languages.dialogButtonOkey,Languages.dialogButtonCancel);
		}
		
		public override void Next ()
		{
			core.ToView(nextView,true);
			core.PlayAudio(AudioName.Click);
			Object.Destroy(rated.gameObject);
			Core.Log("Submit Rated");
		}
		
		public override void Previous ()
		{
			core.ToView(previousView);
			core.PlayAudio(AudioName.Click);
			Object.Destroy(rated.gameObject);
			Core.Log("Cancel Rated");
		}
		
		public override void Control (Direction direction)
		{
			if(direction==Direction.Up || direction==Direction.Right)
			{
				rated.AddStar();
				return;
			}
			if(direction==Direction.Down || direction==Direction.Left)
			{
				rated.CutStar();
				return;
			}
		}

	}
}
