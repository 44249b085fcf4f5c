/*
 * Drives the lobby's three billboard panels (Game, Member, Connect) for direction and touch input.
 * It moves focus between items, plays or rewinds each item's Animation, slides the whole group
 * between views, and keeps a separately spawned border over the focused item. Focus state lives in
 * the shared LobbyView: lobbyView picks the active area, and billboardId indexes that area's item
 * and next-view arrays, so SetTargetInfo updates both together. Init_2_5 must run before any
 * navigation, because it stores the manager, creates the border and swaps in the V2_5 arrays. The
 * component also fills localized labels, shows a QR code for the first free phone slot, and swaps
 * advert images as they load.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Lobby;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.AnimEvent
{
	public class LobbyBillboards : AnimEvent 
	{
        /// <summary>
        /// Composite format that wraps text {1} in a rich-text color tag, where {0} is a hex color
        /// given without its leading '#'. For example, color "000a" and text "Hi" give
        /// "&lt;color=#000a&gt;Hi&lt;/color&gt;".
        /// </summary>
        private const string NORMAL_RICHTEXT = "<color=#{0}>{1}</color>";

        public string qrCodeHelpColor = "fa7a";
        public string noQRCodeTextColor = "000a";
        public string accountVerifyTipColor = "ccff89ff";

        public AnimationClip[] startAnim;
        public AnimationClip connectToGame;
        public AnimationClip gameToConnect;

        public Texture2D adDefImage;

        /// <summary>
        /// Each item array is indexed by billboardId, and the NextView array of the same view is
        /// indexed by the same ids in SetTargetInfo, so it needs an entry for every item id.
        /// </summary>
        public LobbyBillboardItem[] gameArea;
        public LobbyBillboardNextView[] gameNextView;

        public LobbyBillboardItem[] memberArea;
        public LobbyBillboardNextView[] memberNextView;

        public LobbyBillboardItem[] connectArea;
		public LobbyBillboardNextView[] conncetNextView;

        /// <summary>
        /// Copied over memberArea, connectArea and conncetNextView in Init_2_5.
        /// </summary>
        public LobbyBillboardItem[] memberAreaV2_5;

        public LobbyBillboardItem[] connectAreaV2_5;
        public LobbyBillboardNextView[] connectNextViewV2_5;

        public MeshRenderer qrCode;
        public TextMesh[] qrCodeHelp;
        public TextMesh noQRCodeText;

        public AnimationClip[] toRight;
        public AnimationClip[] toLeft;

        public TextMesh[] text;
        public TextMesh account;
        public TextMesh dyPoint;
        public TextMesh rewardPoint;
        public TextMesh accountVerifyTip;
        public TextMesh connectHelp;

        public TextMesh[] loadFailText;

        public Transform itemGroupConnect;
        public Transform itemGroupConnectV2_5;

        private LobbyView _manager;

        /// <summary>
        /// Indexed by (int)lobbyView in Init_2_5, so that value must be 0, 1 or 2.
        /// </summary>
        private float[] posX = { 0, -20, -40 };

        /// <summary>
        /// Null until Init_2_5 or ShowItemBorder creates it, which is why most border calls check
        /// it first.
        /// </summary>
        private LobbyItemBoreder itemBorder;

        /// <summary>
        /// True while either this object's Animation or the border's tween is running; without a
        /// border, only the Animation counts.
        /// </summary>
        public bool AnimIsPlaying
        {
            get
            {
                if (itemBorder)
                {
                    return animation.isPlaying || itemBorder.isPlaying;
                }
                else
                {
                    return animation.isPlaying;
                }
            }
        }

		/// <summary>
		/// Shows only the V2_5 connect group, which matches the V2_5 arrays that Init_2_5 switches
		/// to.
		/// </summary>
		private void Start()
		{
            rewardPoint.transform.parent.gameObject.SetActive( false );

            itemGroupConnect.gameObject.SetActive( false );
            itemGroupConnectV2_5.gameObject.SetActive( true );
		}

        /// <summary>
        /// Must run before Change or any touch method, since they read _manager and itemBorder.
        /// </summary>
        public void Init_2_5( LobbyView manager )
        {
            _manager = manager;

            ShowQRCode();

            Vector3 pos = transform.position;
            pos.x = posX[ (int)manager.lobbyView ];
            transform.position = pos;

            itemBorder = ( Instantiate( PrefabNames.GetPrefab( PrefabNames.lobbyItemBorder ) ) as Transform ).GetComponent<LobbyItemBoreder>();

            // The swap has to come before StartEnd, which indexes memberArea and connectArea.
            memberArea = memberAreaV2_5;

            connectArea = connectAreaV2_5;
            conncetNextView = connectNextViewV2_5;

            StartEnd( );
        }

        /// <summary>
        /// The border was instantiated with no parent, so it would stay in the scene after the
        /// billboards are gone without this.
        /// </summary>
        void OnDestroy()
        {
            if ( itemBorder )
            {
                DestroyImmediate( itemBorder.gameObject );
            }
        }

        /// <summary>
        /// Shows the default image and the loading marker on ad slot idx until SetAdImg replaces
        /// them. The destroyed-object check lets a load that finishes after this component is gone
        /// return quietly.
        /// </summary>
        public void AdLoading( int idx )
        {
            if (!this)
                return;

            if( gameArea[idx].loadFail != null )
                gameArea[idx].loadFail.SetActive( false );

            gameArea[idx].centra.renderer.material.mainTexture = adDefImage;

            if( gameArea[idx].loading != null )
                gameArea[idx].loading.SetActive( true );
        }
        
        /// <summary>
        /// A null image keeps the default texture set by AdLoading and shows the failure marker
        /// instead.
        /// </summary>
        public void SetAdImg( int idx, Texture image )
        {
            if( gameArea[idx].loading != null )
                gameArea[idx].loading.SetActive( false );

            if( image == null )
            {
                if( gameArea[idx].loadFail != null )
                    gameArea[idx].loadFail.SetActive( true );
            }
            else
            {
                gameArea[idx].centra.renderer.material.mainTexture = image;
            }
        }

        /// <summary>
        /// The loops run to the lengths of the language arrays, so text and qrCodeHelp need at
        /// least that many entries or indexing throws.
        /// </summary>
        public void SetText( Settings.Languages lang )
        {
            for ( int i = 0; i < lang.lobbyBillboards.Length; i++ )
            {
                text[ i ].text = lang.lobbyBillboards[ i ];
            }

            for ( int i = 0; i < lang.lobbyQRCodeHelp.Length; i++ )
            {
                qrCodeHelp[ i ].text = string.Format( NORMAL_RICHTEXT, qrCodeHelpColor, lang.lobbyQRCodeHelp[ i ] );
            }

            noQRCodeText.text = string.Format( NORMAL_RICHTEXT, noQRCodeTextColor, lang.lobbyNoQRCode );
            accountVerifyTip.text = string.Format( NORMAL_RICHTEXT, accountVerifyTipColor, lang.lobbyAccountVerilyTip );
            connectHelp.text = lang.lobbyConnectHelp;

            for ( int i = 0; i < loadFailText.Length; i++ )
            {
                loadFailText[ i ].text = lang.imageLoadFail;
            }
        }

		/// <summary>
		/// Any lobbyView other than the three listed does nothing.
		/// </summary>
		public void Change( Direction direction )
		{
            if(_manager.lobbyView == LobbyMenuId.Game )
			    ChangeFocus( gameArea, direction );
            else if ( _manager.lobbyView == LobbyMenuId.Member)
			    ChangeFocus( memberArea, direction );
			else if( _manager.lobbyView == LobbyMenuId.Connect )
				ChangeFocus( connectArea, direction );
		}

		/// <summary>
		/// Moves focus one step from the item at billboardId toward its up, down, left or right
		/// target. It plays the target's Animation forward, rewinds the old one and slides the
		/// border. Input is dropped while the border or the current item is still animating. A
		/// blocked move plays the error sound and returns; every move that gets through ends with
		/// the focus sound.
		/// </summary>
		private void ChangeFocus( LobbyBillboardItem[] items, Direction direction )
		{
			if( itemBorder.isPlaying )
			{
				return;
			}

			// An id left over from a larger area is reset to 0; for example, id 4 on a 3-item area
			// becomes 0.
			if( _manager.billboardId >= items.Length )
			{
				_manager.billboardId = 0;
			}

			LobbyBillboardItem item = items[ _manager.billboardId ];
			Animation currentAnim = item.centra.animation;

			if( currentAnim && currentAnim.isPlaying )
			{
				return;
			}

			// Up is refused while focus is on the menu, and also when the item has no up target.
			if( direction == Direction.Up )
			{
				if( _manager.onMenu )
				{
					core.PlayAudio( AudioName.Error );
					return;
				}

				if( !item.up.target )
				{
					core.PlayAudio( AudioName.Error );
					return;
				}
				
				SetTargetInfo( item.up );

				Playback( item.up.target.animation );
				MoveItemBorder( item.up.target, items[item.up.id].borderType );
				if( currentAnim )
				{
					Backwind( currentAnim, currentAnim.clip.name );
				}
			}
			else if( direction == Direction.Down )
			{
				// Down from the menu leaves it, except in Connect: it hides the menu cursor and
				// re-focuses the item at billboardId, which also refreshes the next view.
				if( _manager.onMenu )
				{
					if( _manager.lobbyView != LobbyMenuId.Connect )
					{
						_manager.ShowMenuCursor( false );

						SetTargetInfo( _manager.billboardId );

						Playback( item.centra.animation );
					}
				}
				else if( item.down.target )
				{
                    SetTargetInfo(item.down);

					Playback( item.down.target.animation );
					Backwind( item.centra.animation );
					MoveItemBorder( item.down.target, items[item.down.id].borderType );
				}
				else
				{
					core.PlayAudio( AudioName.Error );
					return;
				}
			}
			else if( direction == Direction.Left )
			{
				// On the menu, Left slides the group one view back, from Member to Game or from
				// Connect to Member; from Game it is refused.
				if( _manager.onMenu )
				{
                    if( _manager.lobbyView == LobbyMenuId.Member )
					{
						animation.Play( toLeft[ 1 ].name );

						_manager.lobbyView = LobbyMenuId.Game;
					}
                    else if(_manager.lobbyView == LobbyMenuId.Connect)
                    {
                        animation.Play(toLeft[2].name);

                        _manager.lobbyView = LobbyMenuId.Member;
                    }
					else
					{
						core.PlayAudio( AudioName.Error );
						return;
					}
				}
				else
				{
					if( !item.left.target )
					{
						core.PlayAudio( AudioName.Error );
						return;
					}

                    // A left target in another view crosses views. The group slides with the
                    // toLeft clip of the current view, and lobbyView changes before SetTargetInfo
                    // so the id is looked up in the new view's next-view array.
                    if (_manager.lobbyView != item.left.menu)
					{
						animation.Play( toLeft[ (int)_manager.lobbyView ].name );
						_manager.MoveMenu( Direction.Left );

                        _manager.lobbyView = item.left.menu;
					}
                    else
                    {
						MoveItemBorder( item.left.target, items[item.left.id].borderType );
                    }

					SetTargetInfo( item.left );
					Playback( item.left.target.animation );

					if( currentAnim )
					{
						Backwind( currentAnim, currentAnim.clip.name );
					}
				}
			}
			else if( direction == Direction.Right )
			{
				if( _manager.onMenu )
				{
					// On the menu, Right slides the group one view forward; from Connect it is
					// refused.
					if( _manager.lobbyView == LobbyMenuId.Game )
					{
						animation.Play( toRight[0].name );

						_manager.lobbyView = LobbyMenuId.Member;
					}
					else if (_manager.lobbyView == LobbyMenuId.Member)
					{
						animation.Play( toRight[1].name );

						_manager.lobbyView = LobbyMenuId.Connect;
					}
					else
					{
						core.PlayAudio( AudioName.Error );
						return;
					}
				}
				else
				{
					if( !item.right.target )
					{
						core.PlayAudio( AudioName.Error );
						return;
					}

					// Crossing into another view; lobbyView is set before SetTargetInfo for the
					// same reason as on the left side.
					if( _manager.lobbyView != item.right.menu )
					{
						animation.Play( toRight[ (int)_manager.lobbyView ].name );
						_manager.MoveMenu( Direction.Right );

						_manager.lobbyView = item.right.menu;
						// The target id indexes the area of the view entered, Member or Connect.
						items = _manager.lobbyView == LobbyMenuId.Member ? memberArea : connectArea;
					}
					
					SetTargetInfo( item.right );

					// Only this direction allows a target without an Animation.
					if( item.right.target.animation )
					{
						Playback( item.right.target.animation );
					}

					if( currentAnim )
					{
						Backwind( currentAnim, currentAnim.clip.name );
					}
					MoveItemBorder( item.right.target, items[item.right.id].borderType );
				}
			}
            core.PlayAudio(AudioName.Focus);
		}

        /// <summary>
        /// Shows the QR code of the lowest slot id not in Entry.ins.devices; for example, with
        /// slots 0 and 2 taken it shows slot 1's code. Once the device count reaches
        /// MAX_DEVICE_COUNT, the QR is hidden and the no-QR text is shown instead.
        /// </summary>
        public void ShowQRCode()
        {
            if (Entry.ins.devices.Count >= Entry.MAX_DEVICE_COUNT)
            {
                qrCode.enabled = false;
                noQRCodeText.renderer.enabled = true;
            }
            else
            {
                noQRCodeText.renderer.enabled = false;

                for ( int i = 0; i < Entry.MAX_DEVICE_COUNT; ++i )
                {
                    if ( !Entry.ins.devices.ContainsKey( i ) )
                    {
			            qrCode.material.mainTexture = ModuleUtility.ins.GetDevQREncode(i);
			            qrCode.enabled = true;

                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Rewinds the focused member item and gives focus to game item 0, whose Animation plays
        /// only when focus is off the menu. SetTargetInfo picks the next view from lobbyView as it
        /// is when this runs.
        /// </summary>
        public void MemberToGame()
        {
            Backwind(memberArea[_manager.billboardId].centra.animation);

            if (!_manager.onMenu)
            {
			    Playback( gameArea[ 0 ].centra.animation );
            }

            SetTargetInfo(0);

            animation.Play(toLeft[1].name);
        }

		/// <summary>
		/// Rewinds the focused connect item, then plays game item 0 and the group's connectToGame
		/// clip forward; GameToConnect mirrors this with its own clip.
		/// </summary>
		public void ConnectToGame()
		{
			Backwind (connectArea[_manager.billboardId].centra.animation);

			Playback (gameArea[0].centra.animation);

			SetTargetInfo (0);

			Playback( animation, connectToGame.name );
		}

		public void End()
		{
			OwnDestroy();
		}

		/// <summary>
		/// Plays the focused item's Animation for the current view, publishes its next view, and
		/// places the border on it through MoveEnd.
		/// </summary>
		private void StartEnd()
		{
            if( _manager.lobbyView == LobbyMenuId.Game)
            {
				gameArea[_manager.billboardId].centra.animation.Play();
            }
            else if (_manager.lobbyView == LobbyMenuId.Member )
			{
				memberArea[_manager.billboardId].centra.animation.Play();
			}
			else if( _manager.lobbyView == LobbyMenuId.Connect )
			{
				connectArea[_manager.billboardId].centra.animation.Play();
			}

			SetTargetInfo( _manager.billboardId );
            if (itemBorder != null)
            {
                MoveEnd();
            }
		}

        /// <summary>
        /// Only hides the border; MoveEnd makes it visible again.
        /// </summary>
        private void MoveStart()
        {
            if ( itemBorder != null )
            {
                itemBorder.renderer.enabled = false;
            }
        }

        /// <summary>
        /// Snaps the border onto the focused item with Init rather than tweening to it.
        /// </summary>
        private void MoveEnd()
        {
            if ( itemBorder == null )
            {
                return;
            }

            itemBorder.renderer.enabled = true;

            if( _manager.lobbyView == LobbyMenuId.Game )
			{
                itemBorder.Init( gameArea[ _manager.billboardId ].centra, gameArea[ _manager.billboardId ].borderType );
			}
			else if( _manager.lobbyView == LobbyMenuId.Member )
			{
				itemBorder.Init( memberArea[ _manager.billboardId ].centra, memberArea[ _manager.billboardId ].borderType);
			}
			else if( _manager.lobbyView == LobbyMenuId.Connect )
			{
				itemBorder.Init( connectArea[ _manager.billboardId ].centra, connectArea[ _manager.billboardId ].borderType );
			}
        }

		private void ShowMenuCursor()
		{
		}

		private void SetTargetInfo( LobbyBillboardItemTarget target )
		{
			SetTargetInfo( target.id );
		}

		/// <summary>
		/// Stores targetId as the focused id and hands the matching next view to the manager. The
		/// array is chosen from the current lobbyView, so callers that change views must set
		/// lobbyView first; any view other than Game or Member uses the connect array.
		/// </summary>
		private void SetTargetInfo( int targetId )
		{
			_manager.billboardId = targetId;

			LobbyBillboardNextView nextView;

			if( _manager.lobbyView == LobbyMenuId.Game )
			{
				nextView = gameNextView[targetId];
			}
			else if( _manager.lobbyView == LobbyMenuId.Member )
			{
				nextView = memberNextView[targetId];
			}
			else
			{
				nextView = conncetNextView[targetId];
			}

            _manager.SetNextView( nextView );
		}

		/// <summary>
		/// Creates the border if none exists, then either shows it with a small frame on item 0 for
		/// the Game and Connect views or hides it.
		/// </summary>
		private void ShowItemBorder( LobbyMenuId lobbyView )
		{
            Debug.LogWarning( "ShowItemBorder" );

            if (itemBorder == null)
            {
                itemBorder = (Instantiate(PrefabNames.GetPrefab(PrefabNames.lobbyItemBorder)) as Transform).GetComponent<LobbyItemBoreder>();
            }

			if( lobbyView == LobbyMenuId.Game )
			{
                itemBorder.renderer.enabled = true;
				itemBorder.Init( gameArea[ 0 ].centra, LobbyItemBoreder.BorderType.Small );
			}
			else if( lobbyView == LobbyMenuId.Connect )
			{
                itemBorder.renderer.enabled = true;
				itemBorder.Init( memberArea[ 0 ].centra, LobbyItemBoreder.BorderType.Small );
			}
			else
			{
				itemBorder.renderer.enabled = false;
			}
		}

		/// <summary>
		/// Does nothing without a border, and FocusTo itself ignores the call while a previous
		/// tween is still running.
		/// </summary>
		private void MoveItemBorder( Transform target, LobbyItemBoreder.BorderType type )
		{
            if( itemBorder != null )
            {
                itemBorder.FocusTo( target, type );
            }
		}

		public void GameToConnect()
		{
			Backwind (gameArea[_manager.billboardId].centra.animation);

			Playback( connectArea[ 0 ].centra.animation );

			SetTargetInfo (0);

			Playback( animation, gameToConnect.name );
			core.PlayAudio(AudioName.Focus);
		}

		/// <summary>
		/// Touch path from Game straight to member item 0. lobbyView switches first so that id 0 is
		/// looked up in memberNextView. Backwind runs before SetTargetInfo, so billboardId still
		/// names the game item being left.
		/// </summary>
		public void TouchGameToMember()
		{
            Debug.Log("TouchGameToMember Start");

            animation.Play(toRight[0].name);
            _manager.MoveMenu(Direction.Right);

            _manager.lobbyView = LobbyMenuId.Member;
            
            Playback(memberArea[0].centra.animation);
            Backwind(gameArea[_manager.billboardId].centra.animation);

            SetTargetInfo( 0 );

            MoveItemBorder( memberArea[ 0 ].centra, memberArea[ 0 ].borderType );
			core.PlayAudio(AudioName.Focus);
		}

        /// <summary>
        /// Touch focus change within the current view: the old item is rewound using billboardId
        /// before SetTargetInfo replaces that id with targetId.
        /// </summary>
        public void TouchMoveItemBorder( int targetId, Transform target, LobbyItemBoreder.BorderType targetBorderType )
        {
            AnimEvent.Playback(target.animation);

            if (_manager.lobbyView == LobbyMenuId.Connect)
            {
                AnimEvent.Backwind(connectArea[_manager.billboardId].centra.animation);
            }
            else if (_manager.lobbyView == LobbyMenuId.Member)
            {
                AnimEvent.Backwind(memberArea[_manager.billboardId].centra.animation);
            }
            else if (_manager.lobbyView == LobbyMenuId.Game)
            {
                AnimEvent.Backwind(gameArea[_manager.billboardId].centra.animation);
            }

            SetTargetInfo(targetId);
        
            MoveItemBorder(target, targetBorderType);
        }
	}
}
