/*
 * Animates the lobby's top menu to follow the current LobbyView view: it localizes the labels,
 * colors the cursor by whether focus is on the menu, and plays the start clip for the view. Moving
 * right plays a menuTo clip forward and moving left rewinds the same clip, so menuTo[0] spans Game
 * to Member and menuTo[1] spans Member to Connect.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.AnimEvent
{
	public class LobbyMenu : AnimEvent 
	{
		public Gui.DrawTexture cursor;
		public Color cursorColorOn;
		public Color cursorColorOff;

		public AnimationClip[] menuStart;
		public AnimationClip[] menuTo;
		public AnimationClip connectToGame;

        public Lobby.MenuText[] text;

		public Gui.Label serviceLine;

		private LobbyView _view;
		
		private void Start()
		{
			// An explicit cast, so it throws if view is not a LobbyView.
			_view = (LobbyView)view;

			for( int i=0 ; i<text.Length ; i++ )
			{
				text[i].SetText( Languages.lobbyMenu[i] );
			}

			if( serviceLine != null )
			{
				serviceLine.text = Languages.serviceLine;
			}

			ShowCursor( _view.onMenu );

			// The start clip is chosen by the integer value of the current view.
			animation.Play( menuStart[(int)_view.lobbyView].name );
		}

		/// <summary>
		/// Right from Connect and Left from Game play nothing.
		/// </summary>
		public void Change( Direction direction )
		{
			if( direction == Direction.Right )
			{
				if( _view.lobbyView == LobbyMenuId.Game )
				{
					Playback( animation, menuTo[0].name );
				}
				else if( _view.lobbyView == LobbyMenuId.Member )
				{
					Playback( animation, menuTo[1].name );
				}
			}
			else if( direction == Direction.Left )
			{
				if( _view.lobbyView == LobbyMenuId.Member )
				{
					Backwind( animation, menuTo[0].name );
				}
				else if( _view.lobbyView == LobbyMenuId.Connect )
				{
					Backwind( animation, menuTo[1].name );
				}
			}
			else if( direction == Direction.Down && _view.lobbyView != LobbyMenuId.Connect )
			{
				ShowCursor( false );
			}
		}

		public void ShowCursor( bool show )
		{
            cursor.color = show ? cursorColorOn : cursorColorOff;
		}

		public void ConnectToGame()
		{
			Playback(animation, 	connectToGame.name);
		}

		public void GameToConnect()
		{
			Backwind(animation, 	connectToGame.name);
		}

		public void End()
		{
			OwnDestroy();
		}
	}
}
