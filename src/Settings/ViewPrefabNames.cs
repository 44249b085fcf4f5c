/*
 * Asset of prefab names under the Resources folder resourcePath, with GetPrefab turning a name
 * into the loaded prefab's root Transform.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Settings
{
	public class ViewPrefabNames : ScriptableObject 
	{
		public string resourcePath = "prefab";
		public string inputKeyboard;
		public string inputGui;
		public string inputApp;
		public string inputTouch;
		public string loadingIconFullScreen;
		public string loading;
		public string dialog;
		public string logo;
		public string[] welcome;
		public string lobbyMenu;
		public string lobbyTheme;
		public string lobbyBillboards;
		public string lobbyIconIPhone;
		public string lobbyIconAndroid;
		public string lobbyItemBorder;
		public string lobbyPhones;
		public string gameListUI;
		public string gameListItem;
		public string gameListTheme;
		public string gameOverview;
		public string gameOverviewButton;
		public string gameOverviewButtonDownload;
		public string gameOverviewButtonDeadline;
		public string rated;
		public string monthlyRent;
		public string recharge;
		public string purchaseRecord;
		public string switchAccount;
		public string customerInformation;
		public string aboutPribelor;
		public string changeGameModal = "ChangeGameModal";
		public string adsImages;
		public string thirdGameTestUI;
		public string homeView;
		/// <summary>
		/// Loads resourcePath + "/" + name, for example "prefab/dialog" with the default folder,
		/// and caches nothing here. The name must resolve to a GameObject prefab, because the
		/// result is cast and its transform is read.
		/// </summary>
		public Transform GetPrefab(string name)
		{
			return ((GameObject)Resources.Load (resourcePath + "/" + name)).transform;
		}

	}
}
