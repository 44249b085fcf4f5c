/*
 * Turns mouse or touch releases into lobby navigation. With a dialog open, a release advances it.
 * In the Lobby view, a horizontal drag beyond acceptValue switches menu panels, and a tap on a
 * collider is matched by name against the current panel's table: it either moves the item border
 * or, on the already-focused item, opens its next view. In Home a release does nothing, and in
 * other views it advances through NextViewForTouch. touchCanControl gates all of this;
 * GameOverviewButton also clears it.
 */
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using Newtonsoft.Json;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Controller {
    public class TouchController : BaseInput {
        /// <summary>
        /// Set to the last instance whose Start ran; GameOverviewButton reaches the controller
        /// through it.
        /// </summary>
        public static TouchController ins;

		/// <summary>
		/// Per-panel tables that map collider names to an item id, a border type and a next view.
		/// </summary>
		public LobbyTouchItem[] refConnectArea;
		public LobbyTouchItem[] refMemberArea;
		public LobbyTouchItem[] refGameArea;

        /// <summary>
        /// Views for which CheckTouchCanControl returns true.
        /// </summary>
        public ViewLayer[] touchCanControlView;

        /// <summary>
        /// Collider names that act as back (touchB) or forward (touchA) in TouchCheck, before the
        /// area lookup.
        /// </summary>
        public string[] touchB;
        public string[] touchA;

        /// <summary>
        /// Minimum horizontal distance in screen pixels between press and release for the release
        /// to count as a drag.
        /// </summary>
        public int acceptValue = 50;

        /// <summary>
        /// Set by a drag so that the same release is not also taken as a tap; the else branch of
        /// the raycast check clears it during that same release.
        /// </summary>
        private bool Sliding;

        private LobbyView _manager;
        public bool touchCanControl = true;

		private LobbyItemBoreder itemBorder;

		public bool touchItem;

        /// <summary>
        /// True between a Lobby press and its release, so a release without a recorded press is not
        /// measured as a drag.
        /// </summary>
        private bool mouseDownCheck;

        private Vector3 mouseDownPosition;

        private Vector3 mouseUpPosition;

		private string touchItemName;

		void Start()
		{
			// Needs `core` assigned before Start; the Lobby view manager is cached here for
			// TouchCheck and the drag handling.
			_manager = core.GetViewManager<LobbyView>(ViewLayer.Lobby);
			ins = this;
		}

		void Update()
		{
			// The ray is built every frame but is used only on a release in the Lobby.
			Ray inputRay = Camera.main.ScreenPointToRay(Input.mousePosition);

		    if(touchCanControl) {
		        if(Input.GetKeyDown(KeyCode.Mouse0)) {
                    mouseDownCheck = true;
                    mouseDownPosition = Input.mousePosition;
                }

                if(Input.GetKeyUp(KeyCode.Mouse0)) {
                    // Dialogs come first: in any view, a release advances the dialog and resets
                    // the drag state.
                    if(core.controlTarget == ControlTarget.Dialog) {
                        core.NextView();
                        Sliding = false;
                        mouseDownCheck = false;
                        return;
                    }

                    if(core.currentView == ViewLayer.Lobby) {
                        // The drag check runs before the tap check so that a drag can set Sliding
                        // and suppress the tap.
                        if(mouseDownCheck) {
                            mouseUpPosition = Input.mousePosition;
                            checkMenuChange(mouseDownPosition.x, mouseUpPosition.x);
                        }

                        RaycastHit hitInfo;
                        // A tap on a collider records its name and disables touch control; a
                        // refused tap re-enables it in TouchNextView.
                        if(Physics.Raycast(inputRay, out hitInfo) && !Sliding) {
                            touchItemName = hitInfo.collider.name;
                            touchCanControl = false;
                            TouchCheck(hitInfo.collider.transform);
                        }else{
                            Sliding = false;
                        }

                        mouseDownCheck = false;

                    }else if(core.currentView == ViewLayer.Home) {
                        return;
                    }else{
                        core.NextViewForTouch();
                    }

                }
		    }
		}

        public bool CheckTouchCanControl(ViewLayer currentView) {
            for(int i = 0; i < touchCanControlView.Length; i++) {
                if(currentView == touchCanControlView[i]) return true;
            }

            return false;
        }

		/// <summary>
		/// Back and forward names fire first, and both can fire if a name is in both lists. Then
		/// tapping the item whose id equals billboardId opens it, and tapping any other item moves
		/// the border to it. A name missing from the table gives id 0, so with billboardId 0 it
		/// counts as the focused item, and TouchNextView then refuses it.
		/// </summary>
		public void TouchCheck(Transform touchTarget)
		{
		    foreach(string stringtouchB in touchB) {
		        if(stringtouchB == touchItemName) core.PreviousView();
		    }

            foreach(string stringtouchA in touchA) {
                if(stringtouchA == touchItemName) core.NextViewForTouch();
            }

			if (_manager.lobbyView == LobbyMenuId.Connect)
			{
				if (GetLobbyTouchTargetId(refConnectArea,touchItemName) == _manager.billboardId)
				{
					TouchNextView ();
					return;
				}
				touchItem = true;
				_manager.lobbyBillboards.TouchMoveItemBorder (GetLobbyTouchTargetId(refConnectArea,touchItemName), touchTarget , GetLobbyBordertype(refConnectArea,touchItemName));
			}
			else if (_manager.lobbyView == LobbyMenuId.Member)
			{
                if(GetLobbyTouchTargetId(refMemberArea, touchItemName) == _manager.billboardId) {
                    TouchNextView();
                    return;
                }
				touchItem = true;
				_manager.lobbyBillboards.TouchMoveItemBorder (GetLobbyTouchTargetId(refMemberArea,touchItemName), touchTarget ,GetLobbyBordertype(refMemberArea,touchItemName));
			}
            else if(_manager.lobbyView == LobbyMenuId.Game)
            {
                Debug.Log("TouchTargetId: " + GetLobbyTouchTargetId(refGameArea,touchItemName));

                if (GetLobbyTouchTargetId(refGameArea,touchItemName) == _manager.billboardId)
                {
                    TouchNextView ();
                    return;
                }
                touchItem = true;
                _manager.lobbyBillboards.TouchMoveItemBorder (GetLobbyTouchTargetId(refGameArea,touchItemName), touchTarget ,GetLobbyBordertype(refGameArea,touchItemName));
            }
		}

		public void TouchNextView()
		{
            Debug.Log("TouchNextView Start");
            LobbyBillboardNextView data = new LobbyBillboardNextView ();
			if (_manager.lobbyView == LobbyMenuId.Connect)
			{
				data = GetLobbyTouchNextViewByName (refConnectArea, touchItemName);
			}
			else if (_manager.lobbyView == LobbyMenuId.Member)
			{
				data = GetLobbyTouchNextViewByName (refMemberArea, touchItemName);
			}
			else if(_manager.lobbyView == LobbyMenuId.Game)
			{
                data = GetLobbyTouchNextViewByName (refGameArea, touchItemName);
            }

            // A next view of None, or an item of another panel, is refused with the error sound
            // and touch is re-enabled. Otherwise `Next` runs 0.25 s later and touch stays disabled.
            if(data != null && data.nextView != ViewLayer.None) {
                _manager.SetNextView(data);
                _manager.Invoke("Next", 0.25f);
            }else{
                core.PlayAudio(AudioName.Error);
                touchCanControl = true;
            }

		}

		/// <summary>
		/// Linear search by objName in which the first match wins; a miss returns null.
		/// </summary>
		public LobbyBillboardNextView GetLobbyTouchNextViewByName(LobbyTouchItem[] reData ,string touchItemName)
		{
			foreach(LobbyTouchItem data in reData)
			{
				if(data.objName == touchItemName)
				{
					return data.touchNextView;
				}
			}
			return null;
		}

		/// <summary>
		/// Same search as above; a miss returns 0, which can equal a real billboardId.
		/// </summary>
		public int GetLobbyTouchTargetId(LobbyTouchItem[] reData ,string touchItemName)
		{
			foreach(LobbyTouchItem data in reData)
			{
				if(data.objName == touchItemName)
				{
					return data.objId;
				}
			}
			return 0;
		}

		/// <summary>
		/// Same search as above; a miss returns the Small border type.
		/// </summary>
		public LobbyItemBoreder.BorderType GetLobbyBordertype(LobbyTouchItem[] reData ,string touchItemName)
		{
			foreach(LobbyTouchItem data in reData)
			{
				if(data.objName == touchItemName)
				{
					return data.borderType;
				}
			}
			return LobbyItemBoreder.BorderType.Small;
		}

        /// <summary>
        /// Example with acceptValue 50: a press at x 400 and release at 320 give an offset of 80,
        /// which is a drag into the positive branch. A release at 370 gives 30, below the
        /// threshold, so Sliding is left unchanged and the release can count as a tap.
        /// </summary>
        public void checkMenuChange(float downX, float upX) {
            float offsetX = downX - upX;

            if(Mathf.Abs(offsetX) > acceptValue) {
                Sliding = true;
                if(offsetX > 0) { //middle to right
                    Debug.Log("Sliding to the right");
                    // In Game, any `billboardId` other than 3, 7 and 11 goes through
                    // `TouchGameToMember`. Those three, and all other menus, use Right.
                    if(_manager.lobbyView == LobbyMenuId.Game &&
                       _manager.billboardId != 3 && _manager.billboardId != 7 && _manager.billboardId != 11) {
                        _manager.lobbyBillboards.TouchGameToMember();
                    }else{
                        _manager.Control(Direction.Right);
                    }
                }else{ //middle to left
                    Debug.Log("Sliding to the left");
                    // In Game, this direction only plays the error sound.
                    if(_manager.lobbyView != LobbyMenuId.Game) {
                        _manager.Control(Direction.Left);
                    }else{
                        core.PlayAudio(AudioName.Error);
                    }
                }
            }
        }

    }
}
