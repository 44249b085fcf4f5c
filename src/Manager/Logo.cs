/*
 * Shows the startup logo. StartView attaches Init to OnAllLoadEnd and then calls
 * CheckLobbyVersionEnd. That sets the checked flag, which is what Inited returns, so OnAllLoadEnd
 * fires at once and automatic sign-in starts. Init plays a full-screen movie when one is
 * configured and moves straight to Next if it played. Otherwise it plays the logo animation.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Manager
{
	public class Logo : View
	{
		private AnimEvent.Logo logo;
		bool Inited{get{return checkedLobbyVersion;}}
		bool checkedLobbyVersion;

		void Awake ()
		{
			OnAllLoadEnd += _OnAllLoadEnd;
		}
		public override void StartView ()
		{
			OnAllLoadEnd+= Init;
			CheckLobbyVersionEnd();
		}
		public override void Next ()
		{
			// The network broadcast is registered before leaving the logo screen.
			ModuleUtility.ins.RegisterNetworkBoardcast();
			core.ToView(nextView);
		}
		public override void Previous ()
		{
			core.ToView(previousView);
		}

		void Init()
		{
			// Removed first, so Init runs once per StartView.
			OnAllLoadEnd-= Init;
			if(string.IsNullOrEmpty(core.configs.logoMovieFile))
			{
				logo = InstantiateAnimEvent<AnimEvent.Logo>(PrefabNames.GetPrefab(PrefabNames.logo));
				logo.animation.Play();
			}
			else
			{
				bool played = Handheld.PlayFullScreenMovie(core.configs.logoMovieFile,Color.black,FullScreenMovieControlMode.Hidden);
				Core.Log("Play logo video : " + played );
				if(played)
					Next();
				else
				{
					logo = InstantiateAnimEvent<AnimEvent.Logo>(PrefabNames.GetPrefab(PrefabNames.logo));
					logo.animation.Play();
				}
			}
		}

		private void CheckLobbyVersionEnd()
		{
			checkedLobbyVersion = true;
			if(Inited)
			{
				OnAllLoadEnd();
				core.AutoUserSignIn();
			}
		}

	    void _OnAllLoadEnd()
		{
			Core.Log("Logo view load end");
		}
	}
}
