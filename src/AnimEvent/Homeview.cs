/*
 * Builds and manages a row of action buttons for a game overview screen, choosing which buttons
 * appear from the game's install state, its permission and price type, and the favorites list.
 * Start fills the service line text and calls CreateButton, which picks one of three builders
 * depending on whether content is set and whether permission data has finished loading. Each
 * builder collects button types, centres the row with GetFirstBtnX and lays out instances through
 * SetBtnContent, all kept in buttons. btnIdx tracks the focused button for FocusButton,
 * FocusButtonWithButtonType and ButtonType, and refreshButton clears and rebuilds the row.
 */
using UnityEngine;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
namespace PribeLor.SmartTvLobby.AnimEvent{
	public class Homeview : AnimEvent{
		public Gui.Manager guiManager;
		private GameOverviewContent content;
		
		public int accountLength = 25;
		public GameObject homeInformation;
		public GameObject iconA, iconB;
		public GameObject OemObj;
		public Label serviceLine;
		/// <summary>
		/// Holds the buttons left to right; ButtonType and FocusButtonWithButtonType index it
		/// directly through btnIdx, so they need at least one button.
		/// </summary>
		private List<GameOverviewButton> buttons = new List<GameOverviewButton>();
		private int btnIdx;
		
		private GameOverviewButtons GameOverviewBtns{
			get{
				return core.configs.gameOverviewButtons;
			}
		}
		
		public GameOverviewContent Content{
			get{
				return content;
			}
			set{
				content = value;
			}
		}
		
		
		void Start(){
			if(serviceLine != null){
				serviceLine.text = Languages.serviceLine;	
			}
			
			CreateButton();
		}
		
		
		
		
		
		private void CreateButton(){
			
			// NeverInstall stands when content is null; the lookup below runs only when content is
			// set.
			GameExistStatus gameExistStatus = GameExistStatus.NeverInstall;
			if(content != null){
				gameExistStatus = ModuleUtility.ins.IsGameState(content.id, core.webData.gamelist[GameListType.AllGame].GetContent(core.GetViewManager<HomeView>(ViewLayer.Home).gameId).packageName);
			}
			// Reset before building so that SetBtnContent gives focus to the first button.
			btnIdx = 0;
			
			if(content == null){
				CreateNoGameIDButton();
				return;
			}
			
			// Until permission data is complete, a fixed preload set is shown instead of the
			// permission-driven list.
			if(WebData.gamePermissionStatus == ConnectStatus.Complete){
				CreateNormalButton(gameExistStatus);
			}else{
				CreatePreloadButton(gameExistStatus);
			}
			// Buttons are built even when Home is not the current view, then hidden through the
			// Home view object.
			if(core.currentView != ViewLayer.Home){
				core.GetViewManager<HomeView>(ViewLayer.Home).viewObj.ShowButtons(false);
			}
		}
		
		private void CreatePreloadButton(GameExistStatus gameExistStatus){
			Core.Log("CreatePreloadButton : " + gameExistStatus);
			List<GameButtonType> btns = new List<GameButtonType>();
			// One install-state button leads, then four fixed ones; for example, Installed gives
			// Start, Recharge, RechargeRecord, SwitchAccount, ToConnect.
			if(gameExistStatus == GameExistStatus.NeedUpdate){
				btns.Add(GameButtonType.NeedUpdate);
			}else if(gameExistStatus == GameExistStatus.NeedUpdateModule){
				btns.Add(GameButtonType.NeedUpdateModule);
			}else if(gameExistStatus == GameExistStatus.Installed){
				btns.Add(GameButtonType.Start);
			}else{
				btns.Add(GameButtonType.Download);	
			}
			btns.Add(GameButtonType.Recharge);
			btns.Add(GameButtonType.RechargeRecord);
			btns.Add(GameButtonType.SwitchAccount);
			btns.Add(GameButtonType.ToConnect);
			
			float firstX = GetFirstBtnX(btns);
			for(int i=0; i<btns.Count; ++i){
				GameOverviewButton button = ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButton))).GetComponent<GameOverviewButton>();
				SetBtnContent(button, firstX, i, btns[i]);
				buttons.Add(button);
			}
			
		}
		
		private void CreateNormalButton(GameExistStatus gameExistStatus){
			Core.Log("CreateNormalButton : " + gameExistStatus);
			GamePermissionContent gamePermissionContent = WebData.getGamePermission(content.id);
			PermissionType permissionType = gamePermissionContent.permission;
			// A free permission on a game whose priceType is "Y" is treated as Trial, so the
			// configured Trial list is used.
			if(permissionType == PermissionType.Free && content.priceType == "Y"){
				permissionType = PermissionType.Trial;
			}
			
			// The configured list sets the order; the loop drops or swaps types per case, and
			// types with no case pass through unchanged.
			GameButtonType[] btns = GameOverviewBtns.Get(permissionType);
			List<GameButtonType> createButtonTypes = new List<GameButtonType>();
			foreach(GameButtonType btn in btns){
				if(btn == GameButtonType.Rated){
					continue;
				}
				var pCreateType = btn;// pCreateType to check which button will be created.
				switch (btn)
				{
					// Play and remove actions are kept only for an installed game.
					case GameButtonType.Trial:
					case GameButtonType.Start:
					case GameButtonType.Remove:
						if(gameExistStatus != GameExistStatus.Installed){
							continue;
						}
						break;
					// Download becomes the state-specific button (update, module update or
					// downloading); for an installed game no download-type button is added.
					case GameButtonType.Download:
						if(gameExistStatus == GameExistStatus.NeedUpdate){
							pCreateType = GameButtonType.NeedUpdate;
						}else if(gameExistStatus == GameExistStatus.NeedUpdateModule){
							pCreateType = GameButtonType.NeedUpdateModule;

						}else if(gameExistStatus == GameExistStatus.Installed){
							if(!ModuleUtility.ins.IsGameCanUninstall()){
								continue;
							}
							continue;
						}else if(gameExistStatus == GameExistStatus.Installing){
							pCreateType = GameButtonType.DownLoading;
						}else if(gameExistStatus == GameExistStatus.NeverInstall){
							pCreateType = GameButtonType.Download;
						}
						break;
					case GameButtonType.Pinned:

						// Pinning is offered only when the favorites list has content and an
						// account is set; the label then toggles on whether this game is already a
						// favorite.
						if(WebData.gamelist[GameListType.Favorites].checkListEmpty() ){
							continue;
						}

						if(string.IsNullOrEmpty(Core.ins.currentAccount)){
							continue ;
						}
						if(WebData.gamelist[GameListType.Favorites].IsGameExist(content.id)){
							pCreateType = GameButtonType.CancelPinned;
						}else{
							pCreateType = GameButtonType.Pinned;
						}
						break;
					
					case GameButtonType.MonthlyRent:
					case GameButtonType.Deadline:

						// Cant create monthlyRent and Deadline button, when Oem Full Game use MonthlyRent, they are cant shows.
						if(content.priceType != "Y" || ((core.OemCode == core.configs.obdalinOemCode && core.configs.gameOverviews.IsOemFullGame(content.id)) )){
							continue;
						}
						// With no remaining time, a Deadline entry becomes a MonthlyRent button.
						if(gamePermissionContent.remainingTime <= 0){
							pCreateType = GameButtonType.MonthlyRent;
						}
						
						break;
				}
				
				createButtonTypes.Add(pCreateType);// allow button created.
			}

			float firstX = GetFirstBtnX(createButtonTypes);
			for(int i=0; i<createButtonTypes.Count; ++i){
				GameOverviewButton button;
				// Under MonthlyRent permission the Deadline button uses its own prefab,
				// DownLoading uses the download prefab, and all others share the plain one.
				if(permissionType == PermissionType.MonthlyRent && createButtonTypes[i] == GameButtonType.Deadline){
					button= ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButtonDeadline))).GetComponent<GameOverviewButton>();
				}else if(createButtonTypes[i] == GameButtonType.DownLoading){
					button = ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButtonDownload))).GetComponent<GameOverviewButton>();
				}else{
					button = ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButton))).GetComponent<GameOverviewButton>();
				}
				SetBtnContent(button, firstX, i, createButtonTypes[i]);
				if(permissionType == PermissionType.MonthlyRent && createButtonTypes[i] == GameButtonType.Deadline){
					// The third text slot shows remaining time capped for display, e.g. 1200 shows
					// ">999" and 45 shows "45"; the colour comes from the configured deadline
					// thresholds.
					button.text[2].text = gamePermissionContent.remainingTime > 999 ? ">999" : gamePermissionContent.remainingTime.ToString();
					button.SetColor(GameOverviewBtns.GetDeadlineColor(gamePermissionContent.remainingTime));
				}
				buttons.Add(button);
			}
		}

		private void CreateNoGameIDButton(){
			Core.Log("CreateNoGameIDButton");
			// Without content, the NoGameID list from config is used as is, with no filtering.
			GameButtonType[] btns = GameOverviewBtns.Get(PermissionType.NoGameID);
			List<GameButtonType> createButtonTypes = new List<GameButtonType>();
			foreach(GameButtonType btn in btns){
				createButtonTypes.Add(btn);
			}
			float firstX = GetFirstBtnX(createButtonTypes);
			for(int i=0; i<createButtonTypes.Count; ++i){
				GameOverviewButton button = ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButton))).GetComponent<GameOverviewButton>();
				SetBtnContent(button, firstX, i, createButtonTypes[i]);
				buttons.Add(button);
			}
		}
		
		
		private void SetBtnContent(GameOverviewButton btn, float firstX, int n, GameButtonType type){
			btn.manager = guiManager;
			// Buttons are spaced by the configured distance from firstX at a fixed height of 750,
			// e.g. n = 2 sits at firstX plus twice the distance.
			btn.position.x = firstX + GameOverviewBtns.distance*n;
			btn.position.y = 750;
			btn.focusColor = GameOverviewBtns.focusColor;
			// Only the button at btnIdx starts focused, which is zero after CreateButton.
			btn.Focus(n == btnIdx);
			btn.transform.parent = transform;
			btn.type = type;
			
			
			
			// Text slots are filled in order, so the button needs at least as many text entries as
			// the language table returns for the type.
			string[] btnTexts = Languages.GetBtnText(type);
			for(int i=0; i<btnTexts.Length; ++i){
				btn.text[i].text = btnTexts[i];
			}
		}
		
		
		
		private float GetFirstBtnX(List<GameButtonType> btnTypes){
			// Every button is assumed to be as wide as the plain prefab when centring the row.
			float center = guiManager.aspect.width/2;
			GameOverviewButton testButton = PrefabNames.GetPrefab(PrefabNames.gameOverviewButton).GetComponent<GameOverviewButton>();
			float firstX = 0;
			// With an odd count the middle button is centred; for 3 buttons Floor(3/2) = 1, so the
			// first sits one distance left of the centred slot.
			if(btnTypes.Count % 2 == 1){
				firstX = center - testButton.position.width/2 - Mathf.Floor(btnTypes.Count / 2) * GameOverviewBtns.distance;
			}else{
				// The two middle buttons sit half a distance either side of the centre.
				firstX = center - testButton.position.width/2 - (btnTypes.Count - 1) / 2f * GameOverviewBtns.distance;
			}
			return firstX;
		}
		
		
		
		
		public void FocusButton(Direction direction){
			// Movement stops at either end of the row instead of wrapping; the focus sound plays
			// only when focus moves.
			if((direction == Direction.Left && btnIdx == 0) ||
				(direction == Direction.Right && btnIdx >= buttons.Count-1) ) return;
				
			buttons[btnIdx].Focus(false);
			if(direction == Direction.Left){
				--btnIdx;
			}else if(direction == Direction.Right){
				++btnIdx;
			}
			buttons[btnIdx].Focus(true);
			core.PlayAudio(AudioName.Focus);
		}
		
		public void FocusButtonWithButtonType(GameButtonType buttonType){
			// The current button is unfocused before searching; on a match the loop sets btnIdx
			// and returns at once.
			buttons[btnIdx].Focus(false);			
			for(int i=0; i<buttons.Count; ++i){
				if(buttons[i].type == buttonType){
					buttons[i].Focus(true);
					btnIdx = i;
					return;
				}
			}
			
			core.PlayAudio(AudioName.Focus);
		}
		
		public GameButtonType ButtonType{
			get{
				return buttons[btnIdx].type;
			}
		}
		
		
		private void ClearButton(){
			foreach(GameOverviewButton btn in buttons){
				// DestroyImmediate removes the objects at once, before CreateButton adds new
				// children under this transform.
				DestroyImmediate(btn.gameObject);
			}
			buttons.Clear();
		}
		
		public void refreshButton(){
			
			// Rebuilding is skipped when the Home view object is gone, since CreateButton works
			// through the same view manager.
			if(core.GetViewManager<HomeView>(ViewLayer.Home).viewObj == null ){
				return ;
			}
			ClearButton();
			CreateButton();
		}

	
		public void ShowButtons(bool isShow){
			foreach(GameOverviewButton btn in buttons){
				// The OEM object and both icons are shown or hidden together with the row.
				btn.gameObject.SetActive(isShow);
			}
			OemObj.gameObject.SetActive(isShow);
			iconA.gameObject.SetActive(isShow);
			iconB.gameObject.SetActive(isShow);
		}

		
		
		
	}
}
