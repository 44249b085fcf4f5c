/*
 * Shows the user's recharge history. A logged-in user's log is requested, and
 * LoadUserRechargeLogEnd groups the entries by day into contents before Init builds the record UI
 * and hides the loading screen. A logged-out user goes straight to Init with no contents. A parse
 * failure is logged and the UI is still built.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Member;
using PribeLor.SmartTvLobby.Loading;
using SimpleJSON;

namespace PribeLor.SmartTvLobby.Manager
{
	public class PurchaseRecordView : View
	{
		/// <summary>
		/// The date format also serves as the grouping key, so entries from the same day share one
		/// item.
		/// </summary>
		const string RECORD_MENU_FORMAT = "yyyy-MM-dd";

		RecordUI recordUI;

		public List<PurchaseRecordContent> contents = new List<PurchaseRecordContent>();

		public override void StartView ()
		{
			ShowLoading();

			if(core.isAlive)
			{
				StartCoroutine( WebData.LoadUserRechargeLog(1,10,LoadUserRechargeLogEnd) );
			}
			else
			{
				Init();
			}
		}

		public override void Next ()
		{
			Core.Log("It can not to next view");
		}

		public override void Previous ()
		{
			if(!core.canControl)return;

			// contents is cleared on leaving, so the next visit does not add to old records.
			contents.Clear();

			Destroy(recordUI.gameObject);
			core.ToView(previousView);
		}

		public override void Control (Direction direction)
		{
			if(!recordUI)return;

			if(!core.canControl)return;

			recordUI.Move(direction);
		}
		
		private void Init()
		{
			recordUI = ((Component)Instantiate(PrefabNames.GetPrefab(PrefabNames.purchaseRecord))).GetComponent<RecordUI>();

			HideLoading();
		}

		void LoadUserRechargeLogEnd (string json)
		{
			Core.Log("LoadUserRechargeLogEnd : " + json);

			try
			{
				if(string.IsNullOrEmpty(json))
					throw new Exception( "Load user recharge log fail : result is null" );
				JSONNode jo = JSONNode.Parse ( json );
				if(jo==null)
					throw new Exception( "User recharge log no data" );
				if(jo.Count==0)
					throw new Exception( "User recharge log data format is not JSON" );
				ConnectStatus status = (ConnectStatus)jo[Keys.responseStatus].AsInt;
				if( status != ConnectStatus.Complete )
					throw new Exception( "Load user recharge log fail : status is " + status );

				string date = string.Empty;
				string data = string.Empty;

				// Maps each day string to its formatted entries. For example, two recharges on the
				// same day become one content with two data lines.
				Dictionary<string,List<string>> r = new Dictionary<string, List<string>>();
				JSONArray ja = jo [Keys.responseList].AsArray;
				for( int i=0; i < ja.Count; i++)
				{
					date = Core.UnixTimeToString(RECORD_MENU_FORMAT,ja[i][Keys.responseTime].Aslong);
					data = string.Format( Languages.purchaseRecordData, ja[i][Keys.responseDyPoint].AsInt );

					if(r.ContainsKey(date))
					{
						r[date].Add(data);
					}
					else
					{
						r.Add(date, new List<string>(){data});
					}
				}

				foreach(KeyValuePair<string,List<string>> pair in r)
				{
					contents.Add( new PurchaseRecordContent(){itemName = pair.Key, data = pair.Value.ToArray()} );
				}
				Core.Log("LoadUserRechargeLogEnd : parse complete contentCount : " + contents.Count );
			}
			catch(Exception err)
			{
				Core.Log(err.Message,LogType.Warning);
				Core.Log(err.StackTrace,LogType.Warning);
			}
			// Runs after both success and failure, so the loading screen is always hidden.
			Init();
		}
	}
}
