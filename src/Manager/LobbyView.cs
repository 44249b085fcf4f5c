/*
 * Runs the lobby screen. StartView takes one of two paths. If the restart preference is set, it
 * waits for the AllGame list and opens the overview of the restarted game. Otherwise it waits for
 * the ad billboard data, and OnAllLoadEnd then runs Init once. Init builds the menu, theme text,
 * phone list and billboard objects and picks the starting menu. Next, Previous and Control ignore
 * input while ad data is loading or a billboard animation plays. UpdateAdImage points billboard
 * slots and touch areas at the Ads view only while the ad data is complete.
 */
using UnityEngine;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Controller;
using PribeLor.SmartTvLobby.Lobby;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
	public class LobbyView : View
	{
		/// <summary>
		/// True while the cursor is on the menu. Next then plays the error sound, and Control moves
		/// the menu as well as the billboards. ShowMenuCursor sets it.
		/// </summary>
		public bool onMenu;
		public LobbyMenuId lobbyView;
		public LobbyMenu lobbyMenu { get; private set; }
		public LobbyBillboards lobbyBillboards { get; private set; }

		/// <summary>
		/// Read by Next to pick the slot it logs. ShowMenuCursor resets it to 0.
		/// </summary>
		public int billboardId;
		/// <summary>
		/// Id passed along with nextView to core.ToView. SetNextView sets both together.
		/// </summary>
		private int idForNextView;

		private ThemeText themeText;
		private LobbyPhonesGUI lobbyPhonesGUI;

		private Dictionary<int,PhoneIcon> phoneIcon = new Dictionary<int, PhoneIcon>();

		/// <summary>
		/// Stays false while a requested ad billboard load is running. IsLoading is its inverse.
		/// </summary>
		private bool adBillboardLoaded;

		/// <summary>
		/// Lets only the first Init jump to the game reported by ModuleUtility or open the Connect
		/// menu. The restart path and the end of Init clear it.
		/// </summary>
		private bool isFirstIn = true;

		/// <summary>
		/// Longest account name shown before truncation. A longer name keeps accountLength - 1
		/// characters plus "..", so a 30-character name with 25 becomes 24 characters and "..".
		/// </summary>
		public int accountLength = 25;
		/// <summary>
		/// Truncation limit used on the billboard when the account is not verified. The
		/// not-verified text is appended after the truncated name.
		/// </summary>
		public int verifiedAccountLength = 20;
		bool IsLoading{get{return !adBillboardLoaded;}}
		void Awake ()
		{
			// Only a logging handler is added here. Init is subscribed in StartView and removes
			// itself after it runs, so each StartView runs it at most once.
			OnAllLoadEnd += _OnAllLoadEnd;
		}
		public override void StartView ()
		{
			ShowLoading ();
			if(PlayerPrefs.GetInt(core.configs.webDataKeys.prefKeyRestart,0)==1)
			{
				// Subscribes before starting sign-in, so the end of the AllGame load reaches
				// ToGameover.
				WebData.onLoadGameListEnd+=ToGameover;
				core.AutoUserSignIn();
				ModuleUtility.ins.RestartCheckMobileConnect();
				isFirstIn = false;
				// The AllGame load begun at SetOEM may have ended already; then go on at once.
				if(WebData.gamelist[GameListType.AllGame].status!=ConnectStatus.None)ToGameover(GameListType.AllGame);
				return;
			}
			// Init is attached only on the normal path. The restart path goes through ToGameover
			// instead.
			OnAllLoadEnd += Init;

			// Loads ads only when they are not yet complete and the network is up. Otherwise Init
			// runs at once, and with incomplete data UpdateAdImage clears the ad targets.
			if(WebData.adBillboardStatus!=ConnectStatus.Complete && core.networkAvilable )
			{
				adBillboardLoaded = false;
				core.webData.onLoadAdBillboardEnd += LoadAdBillboardEnd;
				StartCoroutine ( WebData.LoadAdBillboard () );
			}
			else
			{
				adBillboardLoaded = true;
				OnAllLoadEnd();
			}
		}

		public void ToGameover(GameListType type)
		{
			// Other list types are ignored. The handler stays subscribed until the AllGame load
			// ends.
			if(type!=GameListType.AllGame)return;
			WebData.onLoadGameListEnd-=ToGameover;
			// Deleting the restart key makes the fallback StartView below take the normal lobby
			// path.
			PlayerPrefs.DeleteKey(core.configs.webDataKeys.prefKeyRestart);
			// Looks up the id of the package saved under "RestartPackagename". An empty result
			// means the game was not found, and the lobby starts normally instead.
			string id = WebData.gamelist[GameListType.AllGame].GetIdWithPackageName(PlayerPrefs.GetString("RestartPackagename"));
			core.playGameId = id;
			HideLoading();
			if(!string.IsNullOrEmpty(id))
				core.ToView(ViewLayer.GameOverview,id);
			else
			{
				StartView();
			}
		}
		public override void Next ()
		{
			if(IsLoading)return;
			if(lobbyBillboards.AnimIsPlaying)return;
			// With no target, or with the cursor on the menu, Next plays the error sound and stays
			// in the lobby.
			if(nextView == ViewLayer.None || onMenu)
			{
				core.PlayAudio(AudioName.Error);
				return;
			}

			// The lobby objects are kept when going to Ads. Any other target destroys them before
			// the switch.
			if(nextView != ViewLayer.Ads)
				LeaveLobbyRemove();

			core.ToView(nextView, idForNextView );
			core.PlayAudio(AudioName.Click);

			if(lobbyView == LobbyMenuId.Game)
			{
				int tmp = billboardId; 
				// Slots 2, 5 and 6 share slot 1's ad in UpdateAdImage, so they are logged as slot
				// 1. For example, billboardId 5 is reported as slot 1.
				if( tmp == 2 || tmp == 5 || tmp == 6)tmp = 1;
				ADM_ClickSlot(tmp,System.Convert.ToInt32(core.OemCode));
			}
			// Touch control is enabled again after Next leaves the lobby.
			core.touchController.touchCanControl = true;
		}
		
		public override void Previous ()
		{
			if(IsLoading)return;
			if(lobbyBillboards.AnimIsPlaying)return;
			if(!core.touchController.touchCanControl)return;

			// On the Connect or Member menu, Previous returns to the Game menu instead of leaving
			// the lobby.
			if(lobbyView == LobbyMenuId.Connect)
			{
				ConnectToGame();
				return;
			}

			if(lobbyView == LobbyMenuId.Member)
			{
				MemberToGame();
				return;
			}
			// The objects are destroyed only when there is a view to go back to.
			if( previousView != ViewLayer.None)
				LeaveLobbyRemove();

			core.ToView(previousView);
		}
		public override void Control(Direction direction)
		{
			if(IsLoading)return;
			if(lobbyBillboards==null)return;
			if(lobbyBillboards.AnimIsPlaying)return;

			if(onMenu)
			{
				// On the menu, the same direction moves both the menu and the billboards.
				MoveMenu(direction);
			}
			lobbyBillboards.Change(direction);
		}

		public override void ShowViewDebug ()
		{
			ShowViewDebug(KeyCode.None);
		}
		public override void ShowViewDebug (KeyCode keyCode)
		{
			Debug.LogWarning(string.Format("lobbyView:{0} idForNextView:{1} onMenu:{2} keyCode:{3}",lobbyView,idForNextView,onMenu,keyCode));
		}

		void Init()
		{
			for(int i=0;i<core.configs.preloadedGame.games.Length;i++)
			{
				// Copies and installs only preloaded games whose state is NeverInstall. A copy
				// that returns an empty path is skipped.
				if(ModuleUtility.ins.IsGameState(core.configs.preloadedGame.games[i].id,core.configs.preloadedGame.games[i].packageName)!= GameExistStatus.NeverInstall)continue;
				string path = core.configs.preloadedGame.CopyToLocal(i);
				if(string.IsNullOrEmpty(path))continue;
				ModuleUtility.ins.InstallAPKFromPath(path);
			}


			HideLoading();
			// Unsubscribing stops later OnAllLoadEnd calls from running Init again.
			OnAllLoadEnd -= Init;
			core.PlayAudio (AudioName.BackgroundMusic,false);
			// On first entry, if the game reported by ModuleUtility has an id in the AllGame list,
			// this opens its overview with Lobby as the back target. It returns before any lobby
			// objects are built.
			if(isFirstIn&&WebData.gamelist.ContainsKey(GameListType.AllGame))
			{
				string id = WebData.gamelist[GameListType.AllGame].GetIdWithPackageName(ModuleUtility.ins.GetPackageNameFromGame());
				if(!string.IsNullOrEmpty(id))
				{
					core.ToView(ViewLayer.GameOverview,id);
					core.GetViewManager<GameOverviewView>(ViewLayer.GameOverview).previousView = ViewLayer.Lobby;
					isFirstIn = false;
					return;
				}
			}

			// With no connected devices on first entry, the lobby opens on the Connect menu with
			// no next view.
			if(Entry.ins.devices.Count==0&&isFirstIn)
			{
				lobbyView = LobbyMenuId.Connect;
				nextView = ViewLayer.None;
			}

			Debug.Log("prefLobbyCrash:"+PlayerPrefs.GetInt(core.configs.webDataKeys.prefLobbyCrash)+"  LobbyCrash: "+Entry.ins.LobbyCrash);
			// The crash preference and the Entry flag must both be set. Clearing the Entry flag
			// makes the Member menu open only once per crash.
			if(PlayerPrefs.GetInt(core.configs.webDataKeys.prefLobbyCrash,0)==1
			   &&Entry.ins.LobbyCrash)
			{
				Debug.Log("LobbyCrash To Lobby Member");
				lobbyView = LobbyMenuId.Member;
				nextView = ViewLayer.None;
				Entry.ins.LobbyCrash = false;
			}

			// Each object is built only if it is missing. After LeaveLobbyRemove destroys them,
			// Init rebuilds them all.
			if(!lobbyMenu)
			{
				lobbyMenu = InstantiateAnimEvent<LobbyMenu>(PrefabNames.GetPrefab(PrefabNames.lobbyMenu));
			}

			if(!themeText)
			{
				themeText =  ((Transform)Instantiate(PrefabNames.GetPrefab(PrefabNames.lobbyTheme))).GetComponent<ThemeText>();
				themeText.SetKeys(Languages.appKeySelect,Languages.appKeyBack);
				themeText.SetTvName();
			}

			if(!lobbyPhonesGUI)
			{
				lobbyPhonesGUI =  ((Component)Instantiate(PrefabNames.GetPrefab(PrefabNames.lobbyPhones))).GetComponent<LobbyPhonesGUI>();
			}
			
			if(!lobbyBillboards)
			{
				lobbyBillboards= InstantiateAnimEvent<LobbyBillboards>(PrefabNames.GetPrefab(PrefabNames.lobbyBillboards));
				lobbyBillboards.SetText(Languages);
				// This runs right after lobbyBillboards is assigned, because UpdateAdImage reads
				// and writes its gameNextView entries.
				ReloadAd();
				lobbyBillboards.Init_2_5(this);
			}



			SetMemberInfo();

			isFirstIn = false;

			ShowViewDebug();
		}

		public void MoveMenu(Direction direction)
		{
			lobbyMenu.Change(direction);
		}

		public void MenuConnectToGame()
		{
			lobbyMenu.ConnectToGame();
		}

		public void ShowMenuCursor(bool show)
		{
			// Opening or closing the menu cursor resets billboardId to 0.
			onMenu = show;
			billboardId = 0;
			lobbyMenu.ShowCursor(show);
			ShowViewDebug();
		}

		public void SetNextView(LobbyBillboardNextView target)
		{
			nextView = target.nextView;
			idForNextView = target.id;
		}

		public void AddPhoneIcon(int idx,DeviceHolder device)
		{
			// Either object may already be destroyed, so each call is guarded. Adding or removing
			// a phone both refresh the QR code.
			if(lobbyPhonesGUI)
			{lobbyPhonesGUI.ShowDevice(idx,device);}
			if(lobbyBillboards)
			{lobbyBillboards.ShowQRCode();}
		}
		public void RemovePhoneIcon(int idx)
		{
			if(lobbyPhonesGUI)
			{lobbyPhonesGUI.HideDevice(idx);}
			if(lobbyBillboards)
			{lobbyBillboards.ShowQRCode();}
		}

		public void SetMemberInfo()
		{
			// Logged-out users see the not-logged-in text and zero points. Logged-in users see
			// their account and points.
			if(core.isAlive )
			{
				string acc = core.currentAccount;
				if(lobbyBillboards)
				{
					lobbyBillboards.dyPoint.text = core.dyPoint.ToString();
					lobbyBillboards.rewardPoint.text = core.rewardPoint.ToString();
					// An unverified 22-character account on the billboard, with
					// verifiedAccountLength 20, shows 19 characters, "..", and then the
					// not-verified text. The theme text always uses accountLength.
					if(core.accountVerified==false)
					{
						lobbyBillboards.account.text = (acc.Length>verifiedAccountLength?
						                                acc.Substring (0, verifiedAccountLength - 1) + "..": acc
						                                 ) + Languages.lobbyAccountNotVerilied;
					}
					else
					{
						lobbyBillboards.account.text = acc.Length>accountLength?
						acc.Substring (0, accountLength - 1) + "..": acc;
					}
				}
				if(themeText)
				{
					themeText.account.text = acc.Length>accountLength?
			                acc.Substring (0, accountLength - 1) + "..": acc;
					themeText.dyPoint.text = core.dyPoint.ToString();
				}
			}
			else
			{
				if(lobbyBillboards)
				{
					lobbyBillboards.account.text = Languages.notLoggedIn;
					lobbyBillboards.dyPoint.text = "0";
					lobbyBillboards.rewardPoint.text = "0";
				}
				if(themeText)
				{
					themeText.account.text = Languages.notLoggedIn;
					themeText.dyPoint.text = "0";
				}
			}
		}


		public void MemberToGame()
		{
			if(lobbyView!=LobbyMenuId.Member)return;
			// Moves the menu left before switching to the Game menu.
			MoveMenu(Direction.Left);
			lobbyView = LobbyMenuId.Game;
			lobbyBillboards.MemberToGame();
		}

		public void ConnectToGame()
		{
			if(lobbyView!=LobbyMenuId.Connect)return;
			lobbyView = LobbyMenuId.Game;
			lobbyBillboards.ConnectToGame();
			lobbyMenu.ConnectToGame();
			// Needs themeText to exist. It shows the A-key hint once the Game menu is active.
			themeText.ShowKeyA(true);
		}

		public void LeaveLobbyRemove ()
		{
			if(themeText)
			{
				// DestroyImmediate makes the objects compare as null right away, which the
				// existence checks in Init and AddPhoneIcon rely on.
				Object.DestroyImmediate(themeText.gameObject);
			}
			
			if(lobbyBillboards)
			{
				Object.DestroyImmediate(lobbyBillboards.gameObject);
			}
			if(lobbyMenu)
			{
				Object.DestroyImmediate(lobbyMenu.gameObject);
			}
			if(lobbyPhonesGUI)
			{
				Object.DestroyImmediate(lobbyPhonesGUI.gameObject);
			}
		}


		private void ClearPhoneIcon()
		{
			foreach(KeyValuePair<int,PhoneIcon> pair in phoneIcon)
			{
				// Calls Out on each icon, then empties the dictionary.
				pair.Value.Out();
			}
			phoneIcon.Clear();
		}
		
		private PhoneIcon InstantiatePhoneIcon(int idx, string os)
		{
			// Uses the Android prefab only when os is exactly "Android". Any other value gets the
			// iPhone prefab.
			return ((Component)Instantiate(PrefabNames.GetPrefab(os=="Android"?PrefabNames.lobbyIconAndroid:PrefabNames.lobbyIconIPhone))).GetComponent<PhoneIcon>();
		}

		public void ReloadAd()
		{
			Core.Log(string.Format("ReloadAd adBillboardStatus:{0}",WebData.adBillboardStatus ));
			
			UpdateAdImage();
		}

		public void ReLoadtest()
		{
			// When the ad data is incomplete and the network is up, this destroys the lobby
			// objects and asks core to show the Lobby view again.
			if(WebData.adBillboardStatus!=ConnectStatus.Complete&&core.networkAvilable)
			{
				Debug.Log("ReLoad");
				LeaveLobbyRemove();
				core.ToView(ViewLayer.Lobby);
			}
		}

		void UpdateAdImage()
		{
			if(WebData.adBillboardStatus==ConnectStatus.Complete)
			{
				// Index i of each ad entry becomes the Ads id of its slot. For example, entry 3 on
				// slot 1 sets the id of slots 1, 2, 5 and 6 to 3.
				for(int i=0;i<WebData.adBillboardData.Length;i++)
				{
					AdBillboardData target = WebData.adBillboardData[i];
					lobbyBillboards.AdLoading(target.slot);
					// The slot is passed as the extra argument, and OnloadedImg receives it as
					// args[0].
					ResourseManager.ins.loadImg(ImageType.Ad,target.slot.ToString(),target.imageVersion,target.imageUrl,OnloadedImg,true,0,target.slot);
					
					if(lobbyBillboards.gameNextView[target.slot].nextView==ViewLayer.Ads)
					{
						lobbyBillboards.gameNextView[target.slot].id = i;
						if(target.slot == 1)
						{
							lobbyBillboards.gameNextView[2].id = i;
							lobbyBillboards.gameNextView[5].id = i;
							lobbyBillboards.gameNextView[6].id = i;
						}
					}
				}
				
				// Once ads are available, touch areas with no target open Ads, each with its slot's
				// ad; the else branch reverses this.
				foreach(LobbyTouchItem touchItem in TouchController.ins.refGameArea)
				{
					if(touchItem.touchNextView.nextView==ViewLayer.None)
						touchItem.touchNextView.nextView=ViewLayer.Ads;
					if(touchItem.touchNextView.nextView==ViewLayer.Ads)
						touchItem.touchNextView.id=lobbyBillboards.gameNextView[touchItem.objId].id;
				}
			}
			else
			{
				// Without complete ad data, images are removed and ad slots, including 2, 5 and 6
				// for slot 1, lead nowhere.
				for(int i=0;i<WebData.adBillboardData.Length;i++)
				{
					AdBillboardData target = WebData.adBillboardData[i];
					lobbyBillboards.SetAdImg(target.slot,null);
					lobbyBillboards.gameNextView[target.slot].nextView=ViewLayer.None;
					if(target.slot == 1)
					{
						lobbyBillboards.gameNextView[2].nextView=ViewLayer.None;
						lobbyBillboards.gameNextView[5].nextView=ViewLayer.None;
						lobbyBillboards.gameNextView[6].nextView=ViewLayer.None;
					}
				}
				foreach(LobbyTouchItem touchItem in TouchController.ins.refGameArea)
				{
					if(touchItem.touchNextView.nextView==ViewLayer.Ads)
						touchItem.touchNextView.nextView=ViewLayer.None;
				}
			}
		}

	    void LoadAdBillboardEnd()
		{
			Core.Log("Lobby View LoadAdBillboardEnd");
            // One-shot handler: it unsubscribes, marks the ads loaded, and fires OnAllLoadEnd so
            // Init runs.
            core.webData.onLoadAdBillboardEnd -= LoadAdBillboardEnd;
			adBillboardLoaded = true;
			OnAllLoadEnd();
		}

	    void OnloadedImg(Texture image,params object[] args)
		{
			// Images that arrive after the billboards are destroyed are dropped.
			if(lobbyBillboards==null || args.Length<1)return;
			int slot = (int)args[0];
			lobbyBillboards.SetAdImg(slot,image);
		}

		void _OnAllLoadEnd()
		{
			Core.Log(Log.lobbyDataLoaded);
		}

	    protected override void OnFocus()
		{
			// Regaining focus refreshes the ad targets, but only while the billboards exist.
			if(lobbyBillboards)
			{
				ReloadAd();
			}
		}

		void ADM_ClickSlot(int slot,int oem)
		{
			Dictionary<string,object> args = new Dictionary<string, object>();
			args.Add("slot",slot);
			args.Add("oem",oem);
			Debug.Log("ADM_ClickSlot slot : " + slot + " oem : " + oem);
			// Sends the click log with the slot and OEM code as a coroutine.
			StartCoroutine ( Core.ins.webData.LogCenter( LogTypeForApi.ADM_ClickSlot, args ) );
		}

	}
}
