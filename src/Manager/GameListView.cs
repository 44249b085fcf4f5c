/*
 * Drives a horizontally scrolling game list for one GameListType, with up to visibleCount
 * focusable items and a short trail of items scrolled off to the left. StartView waits until both
 * the permission data and the selected list have loaded, tracking each through WebData callbacks,
 * and then runs Init to build the UI. Left and right input either move focus among the visible
 * items or shift the whole window by one entry. Through all of this, items and itemsIdx stay
 * aligned, so each item knows its position in gameList.list. Exec launches an installed game,
 * either directly or after its overview loads; otherwise it opens the overview through Next.
 */
using UnityEngine;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.GameList;
using PribeLor.SmartTvLobby.Loading;

using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
	public class GameListView : View
	{
		/// <summary>
		/// Number of focus slots; Init creates one more item than this, so the next entry already
		/// exists to the right of the last slot.
		/// </summary>
		public int visibleCount = 4;
		/// <summary>
		/// Largest number of items kept in leftItems once the window has scrolled.
		/// </summary>
		public int leftItemCount = 2;

		public GameListType type;
		public GameListRespones gameList;

		private ViewUI viewInfo;
		private ViewTheme viewTheme;
		/// <summary>
		/// items and itemsIdx are parallel: itemsIdx[i] is the gameList.list position shown by
		/// items[i]. leftItems is ordered nearest first, so leftItems[0] sits just left of
		/// items[0].
		/// </summary>
		private List<Item> items = new List<Item>();
		private List<int> itemsIdx = new List<int>();
		private List<Item> leftItems = new List<Item>();
		/// <summary>
		/// Focused position inside items, from 0 to visibleCount - 1, not an index into the game
		/// list.
		/// </summary>
		private int visibleIdx;
		/// <summary>
		/// One flag per list type, set false when a load starts and true when it ends.
		/// </summary>
		private Dictionary<GameListType, bool> gameListLoaded = new Dictionary<GameListType, bool>() {
			{ GameListType.AllGame, false },
			{ GameListType.Favorites, false },
			{ GameListType.Recent, false }
		};

		private bool gamePermissionLoaded = false;

		private bool IsLoading {
			get {
				return !gameListLoaded[type] || !gamePermissionLoaded;
			}
		}

		/// <summary>
		/// Input is ignored while any item animation plays, so the lists are not reshuffled in the
		/// middle of a move.
		/// </summary>
		private bool ItemsIsPlaying {
			get {
				foreach (Item i in items) {
					if (i.animation.isPlaying) {
						return true;
					}
				}
				foreach (Item i in leftItems) {
					if (i.animation.isPlaying) {
						return true;
					}
				}
				return false;
			}
		}

		void Awake ()
		{
			// _OnAllLoadEnd only logs; Init is attached separately on each StartView that has to
			// wait.
			OnAllLoadEnd += _OnAllLoadEnd;
			WebData.onLoadGameListStart += OnLoadGameListStart;
			WebData.onLoadGameListEnd += OnLoadGameListEnd;
		}
        

        public override void StartView()
        {
          ShowLoading();
          // Permission data is requested only when its status is None; any other status counts as
          // already loaded.
          if (WebData.gamePermissionStatus == ConnectStatus.None){
            gamePermissionLoaded = false;
            StartCoroutine(WebData.LoadGamePermission(new WebData.LoadGamePermissionEnd(OnLoadGamePermissionEnd)));
          }else{
            gamePermissionLoaded = true;
          }
          if (IsLoading) {
            // Init is run by OnAllLoadEnd, which fires from whichever end callback leaves nothing
            // loading.
            OnAllLoadEnd += Init;
            if (WebData.gamelist [type].status != ConnectStatus.Complete) {
              StartCoroutine (WebData.LoadGameList ((int)type , 1, 100));
            }
          } else {
            Init ();
          }
        }


		public override void Next ()
		{
			if (ItemsIsPlaying)
				return;
			if (!HasList ())
				return;

			// The id comes from itemsIdx at the focused slot and is passed to nextView. Only the
			// title UI is destroyed, so the items survive for the return trip.
			int cIdx = visibleIdx;
			string gID = WebData.gamelist [type].list [itemsIdx [cIdx]].id;
			if (viewInfo) {
				Destroy (viewInfo.gameObject);
			}
			Debug.Log (string.Format ("Gamelist to gameoverview idx : {0} id : {1}",cIdx,gID));
			core.ToView (nextView, new string[]{ gID });
			core.PlayAudio (AudioName.Click);
		}

		public override void Previous ()
		{
			// Everything is torn down, so a later StartView builds the list again from scratch.
			ClearView ();
			core.ToView (previousView);
			core.PlayAudio (AudioName.Click);
		}

		public override void Control (Direction direction)
		{
			if (ItemsIsPlaying)
				return;
			if (!HasList ())
				return;
			if (direction == Direction.Right) {
				FocusRight ();
			}
			if (direction == Direction.Left) {
				FocusLeft ();
			}
		}

		public override void Exec ()
		{
			if (!HasList ())
				return;
			GameListContent gameContent = WebData.gamelist[type].list[itemsIdx[visibleIdx]];
			Core.Log (string.Format ("Game List launch game : {0} {1}", gameContent.id, gameContent.packageName));

			// Installed games may be added to a loaded Recent list that lacks them. An OEM full
			// game on the configured OEM code launches at once with launchType true. Any other
			// installed game first loads its overview, and LoadGameOverviewEndForLaunchGame
			// decides the launch type.
			GameExistStatus status = ModuleUtility.ins.IsGameState (gameContent.id, gameContent.packageName);
			if (status == GameExistStatus.Installed) {
				if (WebData.gamelist.ContainsKey (GameListType.Recent) 
					&& WebData.gamelist [GameListType.Recent].status == ConnectStatus.Complete
					&& !WebData.gamelist [GameListType.Recent].IsGameExist (gameContent.id)) {
					WebData.gamelist [GameListType.Recent].addContent (gameContent);
					
				}
                
				if (core.configs.gameOverviews.IsOemFullGame (gameContent.id) && core.OemCode == core.configs.obdalinOemCode) {
					Core.Log (string.Format ("Launch Game packageName:{0}", gameContent.packageName));
					HideItems ();
					ModuleUtility.ins.LaunchGame (gameContent.id, gameContent.packageName, gameContent.name, true);
				} else {
					ShowLoading ();
					StartCoroutine (WebData.LoadGameOverview (gameContent.id, LoadGameOverviewEndForLaunchGame));
				}
			} else {
				Next ();
			}
		}

		public override void SetInts (int[] ints)
		{
			// The first int is cast to GameListType; it needs to be set before StartView, because
			// loading and IsLoading both read type.
			type = (GameListType)ints [0];
		}
        
		private void Init ()
		{
			HideLoading ();
			// Detaches itself, so it runs once per wait.
			OnAllLoadEnd -= Init;
			viewInfo = ((Component)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListUI))).GetComponent<ViewUI> ();
			viewInfo.SetTitle (Languages.gameListTitle[(int)type]);
			Core.Log ("143 ROBIN 帳號=" + core.currentAccount);
			// Items are built only when an account is set or the list is AllGame. On a return
			// visit, viewTheme already exists, so the existing items just get their images reset.
			if (!string.IsNullOrEmpty (core.currentAccount) || type == GameListType.AllGame) {
				if (!viewTheme) {
					gameList = WebData.gamelist [type];
					// Creates min(visibleCount + 1, list length) items: with visibleCount 4 and 10
					// games this gives entries 0 to 4, and with 3 games it gives 0 to 2.
					for (int i = 0; i < Mathf.Min (visibleCount + 1, gameList.list.Length); i++) {
						Item item = ((Transform)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListItem))).GetComponent<Item> ();
						item.StartInInit (i, gameList.list [i].name, GameTypeName (i));
						items.Add (item);
						itemsIdx.Add (i);
					}
					viewTheme = ((Component)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListTheme))).GetComponent<ViewTheme> ();
					viewTheme.SetKeyText (new string[]{ Languages.appKeySelect, Languages.appKeyBack, Languages.appKeyRunGame });
				} else {
					ResetImages ();
				}
				SetCountText ();
			} else {
				//not login
				Core.ins.ShowDialog (string.Empty, Core.ins.configs.languages.dialogNoUserIDAndNoist, DialogType.Alert);
				// No items are created on this path, and gameList is not assigned here, so
				// SetCountText shows 0 of 0 whenever gameList is null.
				if (!viewTheme) {
					viewTheme = ((Component)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListTheme))).GetComponent<ViewTheme> ();
					viewTheme.SetKeyText (new string[]{ Languages.appKeySelect, Languages.appKeyBack, Languages.appKeyRunGame });

				}
				SetCountText ();
			}


			viewTheme.gameObject.SetActive (true);
		}

		public override void SetBool (bool[] bools)
		{
		}

		private void FocusRight ()
		{
			// Refuses to move past the last entry according to the list's total.
			if (itemsIdx [visibleIdx] >= gameList.total - 1) {
				core.PlayAudio (AudioName.Error);
				return;
			}

			if (visibleIdx < visibleCount - 1) {
				//Play visible Focus
				if (visibleIdx >= itemsIdx.Count - 1) {
					core.PlayAudio (AudioName.Error);
					return;
				}
				items [visibleIdx].Unfocus ();
				visibleIdx++;
				items [visibleIdx].Focus ();
			} else {
				// Shifting needs the extra item beyond the visible slots.
				if (itemsIdx.Count <= visibleCount) {
					core.PlayAudio (AudioName.Error);
					return;
				}
				//Play !visible Focus
				int shiftIdx = itemsIdx [itemsIdx.Count - 1];
				for (int i = 0; i < items.Count; i++) {
					items [i].ToLeft (i);
				}
				if (shiftIdx < gameList.list.Length - 1) {
					int addIdx = shiftIdx + 1;
					Item item = ((Transform)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListItem))).GetComponent<Item> ();
					item.StartNormalInit (addIdx, gameList.list [addIdx].name, GameTypeName (addIdx));
					items.Add (item);
					itemsIdx.Add (addIdx);
				}
				for (int i = 0; i < leftItems.Count; i++) {
					leftItems [i].LeftToLeft (i);
				}
				// When leftItems is full, the farthest entry is removed from the list before the
				// newest is inserted at the front.
				if (leftItems.Count >= leftItemCount) {
					leftItems.RemoveAt (leftItems.Count - 1);
				}
				leftItems.Insert (0, items [0]);
				items.RemoveAt (0);
				itemsIdx.RemoveAt (0);
			}
            
			SetCountText ();
			core.PlayAudio (AudioName.Focus);
		}

		private void FocusLeft ()
		{
			if (visibleIdx > 0) {
				items [visibleIdx].Unfocus ();
				visibleIdx--;
				items [visibleIdx].Focus ();
			} else {
				// Entry 0 already sits in the first slot.
				if (itemsIdx [0] == 0) {
					core.PlayAudio (AudioName.Error);
					return;
				}
				for (int i = 0; i < items.Count; i++) {
					items [i].ToRight (i);
				}
				for (int i = 0; i < leftItems.Count; i++) {
					leftItems [i].LeftToRight (i);
				}
				// The nearest left item comes back as the first visible item, one index lower, and
				// any item beyond visibleCount + 1 is dropped from the end.
				items.Insert (0, leftItems [0]);
				itemsIdx.Insert (0, itemsIdx [0] - 1);
				leftItems.RemoveAt (0);
				if (items.Count > visibleCount + 1) {
					int rmIdx = items.Count - 1;
					items.RemoveAt (rmIdx);
					itemsIdx.RemoveAt (rmIdx);
				}
				// Refills the far end of leftItems. Example with leftItemCount 2 and itemsIdx[0]
				// now 3: leftItems holds entry 2, and entry 1 is added after it.
				if (itemsIdx [0] >= leftItemCount) {
					Item item = ((Transform)Instantiate (PrefabNames.GetPrefab (PrefabNames.gameListItem))).GetComponent<Item> ();
					int addIdx = itemsIdx [0] - leftItemCount;
					item.LeftStartInit (addIdx, gameList.list [addIdx].name, GameTypeName (addIdx));
					leftItems.Add (item);
				}
			}
            
			SetCountText ();
			core.PlayAudio (AudioName.Focus);
		}
        
		/// <summary>
		/// The gameListLoaded flags are left untouched, so the next StartView reuses lists that
		/// have already loaded.
		/// </summary>
		public override void ClearView ()
		{
			if (viewInfo) {
				Destroy (viewInfo.gameObject);
			}
			if (viewTheme) {
				Destroy (viewTheme.gameObject);
			}
			foreach (Item item in leftItems) {
				item.OwnDestroy ();
			}
			foreach (Item item in items) {
				item.OwnDestroy ();
			}
			gameList = null;
			items.Clear ();
			itemsIdx.Clear ();
			leftItems.Clear ();
			visibleIdx = 0;
		}

		public override void JumpToGameOverview (ViewLayer currentView, string gameId)
		{
			base.JumpToGameOverview (currentView, gameId);
			// Unlike Previous, only the title UI is destroyed here.
			if (viewInfo) {
				Destroy (viewInfo.gameObject);
			}
			core.ToView (ViewLayer.GameOverview, new string[]{ gameId });
		}

		private void SetCountText ()
		{
			// The guard avoids reading itemsIdx when no list has been built. Otherwise the count
			// shows the focused entry's index and the total.
			if (gameList == null || gameList.total == 0) {
				viewInfo.SetCount (0, 0);
				return;
			}
			viewInfo.SetCount (itemsIdx [visibleIdx], gameList.total);
		}

		private string GameTypeName (int idx)
		{
			// Maps the entry's type value to its localized label in Languages.gameType.
			return Languages.gameType [(int)gameList.list [idx].type];
            
		}

		private void HideItems ()
		{
			foreach (Item item in leftItems) {
				item.gameObject.SetActive (false);
			}
            
			foreach (Item item in items) {
				item.gameObject.SetActive (false);
			}
		}
        
		/// <summary>
		/// Reactivates every item hidden by HideItems or Hide and resets its image.
		/// </summary>
		public void ResetImages ()
		{
			foreach (Item item in leftItems) {
				item.resetImg ();
				item.gameObject.SetActive (true);
			}
            
			foreach (Item item in items) {
				item.resetImg ();
				item.gameObject.SetActive (true);
			}
		}  

		/// <summary>
		/// Also hides the theme; GameOverviewView calls this after building its screen.
		/// </summary>
		public void Hide ()
		{
			if (viewTheme) {
				viewTheme.gameObject.SetActive(false);
			}

			if(leftItems.Count>0){
				foreach (Item item in leftItems) {
					item.gameObject.SetActive (false);
				}
			}
			if(items.Count>0){
				foreach (Item item in items) {
					item.gameObject.SetActive (false);
				}
			}
		}

		public bool InLeftList (Item item)
		{
			return leftItems.Contains (item);
		}
        
		public void SetReloadList (GameListType type)
		{
			// Resetting to None with an empty array makes the next StartView request the list
			// again.
			gameListLoaded [type] = false;
			WebData.gamelist [type].Set (ConnectStatus.None, 0, new GameListContent[0]);
		}

		private bool HasList ()
		{
			// An empty or missing list plays the error sound and stops the calling input.
			if (!WebData.gamelist.ContainsKey (type) || WebData.gamelist[type].list.Length == 0) {
				core.PlayAudio (AudioName.Error);
				return false;
			}
			return true;
		}

		/// <summary>
		/// The parameter shadows the field, so this flags whichever list reported, not only the
		/// current one.
		/// </summary>
		private void OnLoadGameListStart (GameListType type)
		{
			gameListLoaded [type] = false;
		}
        
		private void OnLoadGameListEnd (GameListType type)
		{
			gameListLoaded [type] = true;
			// IsLoading checks only the current type, so another list finishing does not start
			// Init.
			if (!IsLoading) {
				OnAllLoadEnd ();
			}
		}

		private void OnLoadGamePermissionEnd ()
		{
			gamePermissionLoaded = true;
			if (!IsLoading) {
				OnAllLoadEnd ();
			}
		}

		private void LoadGameOverviewEndForLaunchGame ()
		{
			GameListContent gameContent = WebData.gamelist[type].list[itemsIdx[visibleIdx]];
			PermissionType permission = WebData.getGamePermission (gameContent.id).permission;
			string priceType = WebData.gameOverviews [gameContent.id].priceType;

			// The launch flag is true for monthly-rent permission or any priceType other than "Y";
			// GameOverviewView.LaunchGame uses the same rule.
			bool launchType = permission == PermissionType.MonthlyRent || priceType != "Y";
			HideLoading ();

			HideItems ();
			Core.Log (string.Format ("Launch Game packageName:{0} launchType:{1} permission:{2} priceType:{3}",
					gameContent.packageName, launchType, permission, priceType));
			ModuleUtility.ins.LaunchGame (gameContent.id, gameContent.packageName, gameContent.name, launchType);
		}

		private void _OnAllLoadEnd ()
		{
			Core.Log (string.Format (Log.gameListDataLoaded, type));
		}

		protected override void OnFocus ()
		{
			// Runs only when this view is the current one; it reactivates the items and restores
			// input.
			if(core.currentView == ViewLayer.GameList){
				ResetImages ();
				core.canControl = true;
			}
		}
	}
}
