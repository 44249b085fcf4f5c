/*
 * Asset holding direct Transform references to view prefabs set in the editor, plus a
 * ControllerPrefab for standard input. Unlike ViewPrefabNames, nothing here loads from Resources.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings
{
	public class ViewPrefabs : ScriptableObject 
	{
		public ControllerPrefab standardInput;
		public Transform loadingIconFullScreen;
		public Transform loading;
		public Transform dialog;
		public Transform logo;
		/// <summary>
		/// Holds several welcome prefabs, in array form like ViewPrefabNames.welcome and
		/// Languages.welcome.
		/// </summary>
		public Transform[] welcome;
		public Transform lobbyMenu;
		public Transform lobbyTheme;
		public Transform lobbyBillboards;
		public Transform lobbyIconIPhone;
		public Transform lobbyIconAndroid;
		public Transform gameListUI;
		public Transform gameListItem;
		public Transform gameListTheme;
		public Transform gameOverview;
		public Transform gameOverviewButton;
		public Transform gameOverviewButtonDownload;
		public Transform gameOverviewButtonDeadline;
		public Transform rated;
		public Transform monthlyRent;
		public Transform recharge;
		public Transform purchaseRecord;
		public Transform switchAccount;
		public Transform adsImages;
	}
}
