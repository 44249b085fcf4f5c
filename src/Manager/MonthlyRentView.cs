/*
 * Shows a monthly rent confirmation for one game. SetString must supply the game id before
 * StartView, which reads the game's name and price from WebData.gameOverviews. Right moves the
 * selection from Cancel to Okey and Left moves it back. Next destroys the dialog and returns to
 * the previous view whichever button is selected; Okey only adds a log line. Previous does
 * nothing.
 */
using UnityEngine;
using System;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.AnimEvent;

namespace PribeLor.SmartTvLobby.Manager
{
	public class MonthlyRentView : View
	{
		MonthlyRentBtnStatus btnStatus;
		MonthlyRent monthlyRent;

		string gameId;
		
		public override void StartView ()
		{
			monthlyRent = InstantiateAnimEvent<MonthlyRent>(PrefabNames.GetPrefab(PrefabNames.monthlyRent));		
			monthlyRent.SetText(Languages.dialogButtonCancel,Languages.dialogButtonOkey,Languages.monthlyRentQ,Languages.monthlyRentPrice);
			monthlyRent.gameName.text = WebData.gameOverviews[gameId].name;
			monthlyRent.price.text = WebData.gameOverviews[gameId].price.ToString();
			InitSelectStatus();
		}
		
		public override void Next ()
		{
			if(btnStatus == MonthlyRentBtnStatus.Cancel)
			{
				Destroy(monthlyRent.gameObject);
				core.ToView(previousView);
				return;
			}
			Core.Log("submit monthly rent");
			Destroy(monthlyRent.gameObject);
			core.ToView(previousView);
			
		}
		
		public override void Previous ()
		{
		}
		
		public override void Control (Direction direction)
		{
			if(direction==Direction.Right)
			{
				if(btnStatus==MonthlyRentBtnStatus.Cancel)
				{
					monthlyRent.ToOkey();
					btnStatus = MonthlyRentBtnStatus.Okey;
				}
				return;
			}
			if(direction==Direction.Left)
			{
				if(btnStatus==MonthlyRentBtnStatus.Okey)
				{
					monthlyRent.ToCancel();
					btnStatus = MonthlyRentBtnStatus.Cancel;
				}
				return;
			}
			
		}
		
		/// <summary>
		/// strings[0] is the game id, and StartView uses it as the key into gameOverviews. An empty
		/// array throws here.
		/// </summary>
		public override void SetString (string[] strings)
		{
			gameId = strings[0];
		}

		void InitSelectStatus()
		{
			// The dialog always opens with Cancel selected.
			monthlyRent.ToCancel();
			btnStatus = MonthlyRentBtnStatus.Cancel;
		}
	}
}
