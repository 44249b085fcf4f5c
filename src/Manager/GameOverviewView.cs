/*
 * Shows one game's detail screen for the id set through SetString. StartView loads the overview
 * data, and the permission data too if it has not loaded yet. Init then builds the GameOverview
 * object, copies its rating into the cached lists, starts the image loads and hides the game list.
 * Next acts on the focused button type, and the monthly-rent dialog's answer returns through
 * SetBool, leading to BuyGame and OnBuyGame. clickType carries the pressed button from Next to
 * SetBool, and ClearView destroys the screen so a later StartView rebuilds it.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
	public class GameOverviewView : View
	{
		public string gameId;

		public GameOverview gameoverview;

		/// <summary>
		/// Remembers which button opened a dialog, so SetBool knows what the answer refers to; it
		/// is reset to None after a purchase attempt.
		/// </summary>
		private GameButtonType clickType = GameButtonType.None;

		public override void StartView ()
		{
			// An existing screen is kept as is when the view is entered again.
			if (gameoverview) {
				return;
			}
			ShowLoading ();
			StartCoroutine (WebData.LoadGameOverview (gameId, OnLoadGameOverviewEnd));
		}

		public override void Next ()
		{
			// Button presses are ignored while the screen animates.
			if (gameoverview.animation.isPlaying) {
				return;
			}

			core.PlayAudio (AudioName.Click);


			clickType = gameoverview.ButtonType;
			Core.Log ("Click button " + clickType);
			if (clickType == GameButtonType.Start) {
				LaunchGame ();
			} else if (clickType == GameButtonType.Rated) {
				core.ToView (ViewLayer.Rated);
			} else if (clickType == GameButtonType.Download || clickType == GameButtonType.NeedUpdate || clickType == GameButtonType.NeedUpdateModule) {
				ModuleUtility.ins.DownloadAPKandInstall (gameId);
			} else if (clickType == GameButtonType.MonthlyRent || clickType == GameButtonType.Deadline) {
				// The dialog body is the game name plus the price, with a Renminbi line only when
				// amountRate is positive.
				string msg = string.Format ("{0}\n{1}", WebData.gameOverviews [gameId].name, 
					                        string.Format (Languages.monthlyRentPrice, WebData.gameOverviews [gameId].price));
				if (core.amountRate > 0) {
					msg += string.Format (Languages.gamePriceCommentRenminbi, core.GetRenminbi (WebData.gameOverviews [gameId].price));
				}
				Core.ins.ShowDialog (Languages.monthlyRentQ, msg);
			} else if (clickType == GameButtonType.Remove) {
				// The package name to remove is looked up in the AllGame list.
				ModuleUtility.ins.RemoveAPK (WebData.gamelist [GameListType.AllGame].GetContent (gameId).packageName);
			} else if (clickType == GameButtonType.CancelPinned) {
				StartCoroutine (core.webData.GameDeletePinned(gameId));
			} else if (clickType == GameButtonType.Pinned) {
				StartCoroutine (core.webData.GamePinned(gameId));
			}
		}
        
		public override void Previous ()
		{
			ClearView ();
			core.ToView (previousView);
			core.PlayAudio (AudioName.Click);
		}
        
		public override void Control (Direction direction)
		{
			if (gameoverview.animation.isPlaying) {
				return;
			}
			gameoverview.FocusButton (direction);
		}

		private void Init ()
		{
			// Loading is hidden before the early return, so the indicator clears even when the
			// screen already exists.
			HideLoading ();
			if (gameoverview){
				return;
            }

			if(core.IsChangeGame){
				Debug.Log("gameOverview change game");
				// Both delayed calls use the same configured delay. Invoke finds
				// LaunchGameForGameChange by its name string, so renaming that method stops this
				// call.
				core.Invoke("DestroyChangeGameModal", core.configs.changeGameModalShowTime);
				Invoke ("LaunchGameForGameChange", core.configs.changeGameModalShowTime);
			}
			core.GetViewManager<LobbyView>(ViewLayer.Lobby).LeaveLobbyRemove();
			gameoverview = InstantiateAnimEvent<GameOverview> (PrefabNames.GetPrefab (PrefabNames.gameOverview));
			gameoverview.Content = WebData.gameOverviews [gameId];
			gameoverview.SetText (Languages);
			// The fresh rating is written into each of the three cached lists that holds this
			// game; a list that lacks it is skipped.
			int rated = gameoverview.Content.rated;
			GameListContent listContent = WebData.gamelist [GameListType.AllGame].GetContent (gameId);
			if (listContent != null) {
				listContent.rated = rated;
			}
			listContent = WebData.gamelist [GameListType.Favorites].GetContent (gameId);
			if (listContent != null) {
				listContent.rated = rated;
			}
			listContent = WebData.gamelist [GameListType.Recent].GetContent (gameId);
			if (listContent != null) {
				listContent.rated = rated;
			}
			loadImg ();
			core.GetViewManager<GameListView> (ViewLayer.GameList).Hide ();
		}

		public override void ClearView ()
		{
			if (gameoverview) {
				gameId = string.Empty;
				// DestroyImmediate makes the checks on gameoverview in StartView and Init see the
				// screen as gone within the same frame, which JumpToGameOverview relies on when it
				// reopens the view at once. gameId is cleared only when a screen existed.
				DestroyImmediate (gameoverview.gameObject);
			}
		}

		public override void JumpToGameOverview (ViewLayer currentView, string gameId)
		{
			base.JumpToGameOverview (currentView, gameId);
			ClearView ();
			core.ToView (ViewLayer.GameOverview, new string[]{ gameId });
		}

		public void loadImg ()
		{
			GameOverviewContent gContent = gameoverview.Content;

			gameoverview.billboard.Loading ();
			// The billboard passes slot -1 and each capture passes its own index as the final
			// argument; OnLoadedImg reads the last two arguments as the game id and the slot.
			ResourseManager.ins.loadImg (
                ImageType.GameOverview,
                gContent.id, gContent.imageVersion,
                gContent.imageUrl,
                OnLoadedImg, true, 0, gContent.id, -1);

			for (int i = 0; i < gameoverview.captures.Length; i++) {
				gameoverview.captures [i].Loading ();
				// Capture slots beyond the content's captures get a null image right away rather
				// than a load.
				if (gContent.captures.Length <= i)
				{
					OnLoadedImg(null, gContent.id, i);
				}
				else
				{
				    GameOverviewCapture capture = gContent.captures[i];
					ResourseManager.ins.loadImg(
						ImageType.Capture,
						gContent.id, capture.version,
						capture.url,
						OnLoadedImg, true, i, gContent.id, i);
				}
			}
		}
        
		private void OnLoadedImg (Texture image, params object[] args)
		{
			// Late results are dropped: those with missing arguments, those arriving after the
			// screen is destroyed, and those carrying another game's id.
			if(args.Length <2 || gameoverview==null){
				return;
			}
			string id = (string)args [0];
			int idx = (int)args [1];
			if (gameoverview.Content == null || id != gameoverview.Content.id) {
				return;
			}
			if (idx < 0) {
				gameoverview.billboard.SetImage (image);
			} else {
				gameoverview.captures [idx].SetImage (image);
			}
		}

		public override void SetString (string[] strings)
		{
			Core.Log (string.Format ("GameOverview input string : {0}", strings [0]));
			// strings[0] is the game id; it must be set before StartView.
			gameId = strings [0];
		}

		public override void SetBool (params bool[] bools)
		{
			// Only the rent and deadline dialogs act on the answer, where bools[0] true means
			// confirm. Start only logs.
			switch (clickType) {
			case GameButtonType.Start:
				Debug.Log ("GameOverviewView click Start button alert to setBool");
				break;

			case GameButtonType.MonthlyRent:
			case GameButtonType.Deadline:
				if (bools [0]) {
					Core.Log ("submit monthly rent");
					ShowLoading ();
					StartCoroutine (WebData.BuyGame (gameId, OnBuyGame));
					clickType = GameButtonType.None;
				} else {
					Core.Log ("cancel monthly rent");
				}
				break;
			default:
				break;
			}
		}

		public void OnBuyGame (bool status, int balance)
		{
			HideLoading ();
			// On success the dialog shows the name, price and remaining balance, the points are
			// updated, and permissions are reloaded with refreshButton as the callback. A failure
			// with a negative balance means not enough points; any other failure shows a generic
			// error.
			if (status) {
				string msg = string.Format (Languages.monthlyRentPrice, WebData.gameOverviews [gameId].price);
				if (core.amountRate > 0) {
					msg += string.Format (Languages.gamePriceCommentRenminbi, core.GetRenminbi (WebData.gameOverviews [gameId].price));
				}
				Core.ins.ShowDialog (Languages.buyGameSucces, 
					string.Format ("{0}\n{1}\n{2}{3}", 
						WebData.gameOverviews [gameId].name,
						msg,
						Languages.dyPointLeft, balance), DialogType.Alert);
				Core.ins.dyPoint = balance;
				Core.ins.UpdateMemberInfo ();
				StartCoroutine (WebData.LoadGamePermission (gameoverview.refreshButton));
			} else if (balance < 0) {
				Core.ins.ShowDialog (Languages.buyGameError, Languages.dyPointNotEnough, DialogType.Alert);
			} else {
				Core.ins.ShowDialog (Languages.buyGameError, string.Empty, DialogType.Alert);
			}
			clickType = GameButtonType.None;
		}

		private void LaunchGame ()
		{
			Debug.Log (string.Format ("LaunchGame : {0}", gameId));
			// When the game list shows Recent, it is cleared so that it is rebuilt on return.
			if (core.GetViewManager<GameListView> (ViewLayer.GameList).type == GameListType.Recent) {
				core.GetViewManager<GameListView> (ViewLayer.GameList).ClearView ();
			}
			GameListContent gameContent = WebData.gamelist [GameListType.AllGame].GetContent (gameId);
			// The game is added to Recent only if that list has loaded and does not hold it yet.
			if (WebData.gamelist.ContainsKey (GameListType.Recent) 
				&& WebData.gamelist [GameListType.Recent].status == ConnectStatus.Complete 
				&& !WebData.gamelist [GameListType.Recent].IsGameExist (gameId)) {
				WebData.gamelist [GameListType.Recent].addContent (gameContent);
				            
			}
			// An OEM full game on the configured OEM code always launches with true; any other
			// game follows the same monthly-rent or priceType rule as GameListView.
			if (core.configs.gameOverviews.IsOemFullGame (gameContent.id) 
				&& core.OemCode == core.configs.obdalinOemCode) {
				Core.Log (string.Format ("Launch Game packageName:{0}", gameContent.packageName));
				ModuleUtility.ins.LaunchGame (gameContent.id, gameContent.packageName, gameContent.name, true);
			} else {
				PermissionType permission = WebData.getGamePermission (gameId).permission;
				string priceType = WebData.gameOverviews [gameId].priceType;

				bool launchType = permission == PermissionType.MonthlyRent || priceType != "Y";
				Core.Log (string.Format ("Launch Game packageName:{0} launchType:{1} permission:{2} priceType:{3}",
					gameContent.packageName, launchType, permission, priceType));
				ModuleUtility.ins.LaunchGame (gameId, gameContent.packageName, gameContent.name, launchType);
			}
		}

		private void LaunchGameForGameChange(){
			// Launches only when the game's package reports as installed.
			GameExistStatus status = ModuleUtility.ins.IsGameState(gameId,WebData.gamelist [GameListType.AllGame].GetContent (gameId).packageName);
			if (status==GameExistStatus.Installed) {
				LaunchGame();
			}
		}
		
		private void OnLoadGameOverviewEnd ()
		{
			// A game with no overview, or one absent from the AllGame list, sends the view back.
			// Missing permission data is loaded first, and Init runs once it arrives.
			if (!WebData.gameOverviews.ContainsKey (gameId) || !WebData.gamelist [GameListType.AllGame].IsGameExist (gameId)) {
				Debug.Log("Has No Game:"+gameId);
				HideLoading ();
				Previous();
			} else if (WebData.gamePermissionStatus == ConnectStatus.None) {
				StartCoroutine (WebData.LoadGamePermission (OnLoadGamePermissionEnd));
			} else {
				Init ();
			}
		}

		private void OnLoadGamePermissionEnd ()
		{
			Init ();
		}

		protected override void OnFocus ()
		{
			// Returning to the screen reloads its images and refreshes the button state.
			if (gameoverview != null) {
				loadImg ();
				gameoverview.refreshButton ();
			}
			if( core.currentView == ViewLayer.GameOverview){
				core.canControl = true;
			}
		}
	}
}
