/*
 * Shows one game's overview page and builds its row of action buttons. Content must be set before
 * Start, because Start calls CreateButton, which reads content.id. CreateButton gets the game's
 * install state. If game permissions have loaded, it picks buttons from the permission type;
 * otherwise it falls back to a preload set based on install state alone. Buttons are prefab
 * instances parented here and centred by GetFirstBtnX and SetBtnContent, and btnIdx tracks focus
 * for FocusButton and ButtonType. FadeOut clears the row before the fade-out clip, and FadeOutEnd
 * destroys the object.
 */
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class GameOverview : AnimEvent
    {
        /// <summary>
        /// Supplies the screen aspect for centring the button row and is handed to every created
        /// button.
        /// </summary>
        public Gui.Manager guiManager;

        public GameOverviewImage billboard;
        public GameOverviewImage[] captures;

        public Label gameName;
        public Label discription;

        public Label detailTitle;
        public Label detailContent;

        public Label developerTitle;
        public Label developerName;
        public Label developerUrl;

        public Label price;
        public Label comment;

        public Label buttonA;
        public Label buttonB;

        public RatedStar ratedStar;

        public AnimationClip fadeIn;
        public AnimationClip fadeOut;

        /// <summary>
        /// Stays null until Content is assigned; CreateButton dereferences it.
        /// </summary>
        private GameOverviewContent content;

        public GameOverviewContent Content
        {
            get
            {
                return content;
            }
            set
            {
                gameName.text = value.name;
                discription.text = value.description;
                detailContent.text = value.details;
                developerName.text = value.developer;
                developerUrl.text = value.developerUrl;
                // The price is blank when priceType is anything but "Y", or when OemCode equals
                // obdalinOemCode and the game is an OEM full game; && binds tighter than ||, so
                // those last two form one condition.
                if (value.priceType != "Y" || Core.ins.OemCode == Core.ins.configs.obdalinOemCode && Core.ins.configs.gameOverviews.IsOemFullGame(value.id))
                {
                    price.text = string.Empty;
                }
                else
                {
					price.text = string.Format(Core.ins.configs.languages.gamePriceComment, value.month, value.price);
					// This branch reads the core field, which is only set through View, so View
					// must be assigned before Content reaches a priced game.
					if (core.amountRate > 0)
					{
						price.text += string.Format(Core.ins.configs.languages.gamePriceCommentRenminbi, core.GetRenminbi(value.price));
					}
                }
                comment.text = value.comment;
                ratedStar.SetRated(value.rated);
                // The field is stored only after every label is written.
                content = value;
            }
        }

        public GameButtonType ButtonType
        {
            // Throws if the row is empty, for example after FadeOut or ClearButton has run.
            get { return buttons[btnIdx].type; }
        }

        private List<GameOverviewButton> buttons = new List<GameOverviewButton>();
        /// <summary>
        /// Index of the focused button in buttons; reset to 0 whenever the row is rebuilt.
        /// </summary>
        private int btnIdx;

        private Color ButtonsColor
        {
            set
            {
                foreach (var i in buttons) i.color = value;
            }
        }

        private void Start()
        {
            CreateButton();
        }

        private void OnGUI()
        {
        }

        /// <summary>
        /// Applies the static labels, and sets the image-load failure text on the billboard and
        /// every capture.
        /// </summary>
        public void SetText(Languages lang)
        {
            detailTitle.text = lang.overviewDetailTitle;
            developerTitle.text = lang.overviewDeveloperTitle;
            buttonA.text = lang.appKeySelect;
            buttonB.text = lang.appKeyBack;
            billboard.LoadFailText = lang.imageLoadFail;
            for (int i = 0; i < captures.Length; i++)
            {
                captures[i].LoadFailText = lang.imageLoadFail;
            }
        }

        /// <summary>
        /// Rebuilds the row from the current install and permission state; focus returns to the
        /// first button.
        /// </summary>
        public void refreshButton()
        {
            ClearButton();

            CreateButton();
        }

        private void ClearButton()
        {
            foreach (var i in buttons)
            {
                // DestroyImmediate removes the old buttons at once, rather than at frame end, so
                // they are gone before CreateButton adds the new row in the same call.
                DestroyImmediate(i.gameObject);
            }
            buttons.Clear();
        }

        private void CreateButton()
        {
            // Install state is looked up from content.id and from the packageName of the AllGame
            // list entry for the gameId held by the GameOverview view manager.
            GameExistStatus gameExistStatus = ModuleUtility.ins.IsGameState(content.id, core.webData.gamelist[GameListType.AllGame].GetContent(core.GetViewManager<GameOverviewView>(ViewLayer.GameOverview).gameId).packageName);
            btnIdx = 0;
            // Only a Complete permission fetch uses the permission-driven set; any other status
            // uses the preload set.
            if (WebData.gamePermissionStatus == ConnectStatus.Complete)
            {
                CreateNormalButton(gameExistStatus);
            }
            else
            {
                CreatePreloadButton(gameExistStatus);
            }
        }

        private void CreatePreloadButton(GameExistStatus gameExistStatus)
        {
            Core.Log("CreatePreloadButton : " + gameExistStatus);
            List<GameButtonType> btnTypes = new List<GameButtonType>();
            // Mapping: NeedUpdate and NeedUpdateModule each give one button, Installed gives Start
            // plus Remove when uninstalling is allowed, and any other state, Installing included,
            // gives Download.
            if (gameExistStatus == GameExistStatus.NeedUpdate)
            {
                btnTypes.Add(GameButtonType.NeedUpdate);
            }
            else if (gameExistStatus == GameExistStatus.NeedUpdateModule)
            {
                btnTypes.Add(GameButtonType.NeedUpdateModule);
            }
            else if (gameExistStatus == GameExistStatus.Installed)
            {
                btnTypes.Add(GameButtonType.Start);
                if (ModuleUtility.ins.IsGameCanUninstall())
                {
                    btnTypes.Add(GameButtonType.Remove);
                }
            }
            else
            {
                btnTypes.Add(GameButtonType.Download);
            }


            float firstX = GetFirstBtnX(btnTypes);
            for (int i = 0; i < btnTypes.Count; i++)
            {
                // Preload buttons always use the plain button prefab.
                var btn = ((Transform)(Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButton)))).GetComponent<GameOverviewButton>();
                SetBtnContent(btn, firstX, i, btnTypes[i]);
                buttons.Add(btn);
            }
        }

        private void CreateNormalButton(GameExistStatus gameExistStatus)
        {
            Core.Log("CreateNormalButton : " + gameExistStatus);
            GamePermissionContent permission = WebData.getGamePermission(content.id);
            PermissionType permissionType = permission.permission;
            // A Free permission on a game whose priceType is "Y" is handled as Trial, so its
            // buttons come from the Trial set.
            if (permissionType == PermissionType.Free && content.priceType == "Y")
            {
                permissionType = PermissionType.Trial;
            }
            // The configured button list for this permission type is filtered and remapped below,
            // in its original order.
            GameButtonType[] array = GameOverviewBtns.Get(permissionType);
            List<GameButtonType> btnTypes = new List<GameButtonType>();
            foreach (var t in array)
            {
                // Rated entries never produce a button.
                if (t == GameButtonType.Rated) continue;
                GameButtonType btnType = t;
                switch (btnType)
                {
                    case GameButtonType.Trial:
                    case GameButtonType.Start:
                    case GameButtonType.Remove:
                        // Trial, Start and Remove appear only when the game is installed.
                        if (gameExistStatus != GameExistStatus.Installed)
                        {
                            continue;
                        }
                        break;
                    case GameButtonType.Download:
                        // Download becomes NeedUpdate, NeedUpdateModule, Remove (or is dropped
                        // when uninstalling is not allowed), DownLoading or Download, depending on
                        // state; any unlisted state keeps Download.
                        if (gameExistStatus == GameExistStatus.NeedUpdate)
                        {
                            btnType = GameButtonType.NeedUpdate;
                        }
                        else if (gameExistStatus == GameExistStatus.NeedUpdateModule)
                        {
                            btnType = GameButtonType.NeedUpdateModule;
                        }
                        else if (gameExistStatus == GameExistStatus.Installed)
                        {
                            if (!ModuleUtility.ins.IsGameCanUninstall())
                            {
                                continue;
                            }
                            btnType = GameButtonType.Remove;
                        }
                        else if (gameExistStatus == GameExistStatus.Installing)
                        {
                            btnType = GameButtonType.DownLoading;
                        }
                        else if (gameExistStatus == GameExistStatus.NeverInstall)
                        {
                            btnType = GameButtonType.Download;
                        }
                        break;
                    case GameButtonType.Pinned:
                        // Pinned is dropped when the Favorites list is empty or no account is set;
                        // otherwise it toggles to CancelPinned when the game is already a
                        // favorite.
                        if (WebData.gamelist[GameListType.Favorites].checkListEmpty())
                        {
                            continue;
                        }
                        if (string.IsNullOrEmpty(Core.ins.currentAccount))
                        {
                            continue;
                        }
                        if (WebData.gamelist[GameListType.Favorites].IsGameExist(content.id))
                        {
                            btnType = GameButtonType.CancelPinned;
                        }
                        else
                        {
                            btnType = GameButtonType.Pinned;
                        }
                        break;
                    case GameButtonType.MonthlyRent:
                    case GameButtonType.Deadline:
                        // Both rent buttons are dropped under the same condition that blanks the
                        // price; with remainingTime of zero or less, Deadline turns into
                        // MonthlyRent.
                        if (content.priceType != "Y" || core.OemCode == core.configs.obdalinOemCode && core.configs.gameOverviews.IsOemFullGame(content.id))
                        {
                            continue;
                        }
                        if (permission.remainingTime <= 0)
                        {
                            btnType = GameButtonType.MonthlyRent;
                        }
                        break;
                }
                btnTypes.Add(btnType);
            }

            float firstX = GetFirstBtnX(btnTypes);
            for (int i = 0; i < btnTypes.Count; i++)
            {
                GameOverviewButton btn;
                // Only a Deadline under a MonthlyRent permission uses the deadline prefab, and
                // only DownLoading uses the download prefab.
                if (permissionType == PermissionType.MonthlyRent && btnTypes[i] == GameButtonType.Deadline)
                {
                    btn = ((Transform)(Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButtonDeadline)))).GetComponent<GameOverviewButton>();
                }
                else if (btnTypes[i] == GameButtonType.DownLoading)
                {
                    btn = ((Transform)(Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButtonDownload)))).GetComponent<GameOverviewButton>();
                }
                else
                {
                    btn = ((Transform)(Instantiate(PrefabNames.GetPrefab(PrefabNames.gameOverviewButton)))).GetComponent<GameOverviewButton>();
                }
                SetBtnContent(btn, firstX, i, btnTypes[i]);
                if (permissionType == PermissionType.MonthlyRent && btnTypes[i] == GameButtonType.Deadline)
                {
                    // This overwrites text[2] after SetBtnContent has filled it, so the order
                    // matters. For example, 1000 shows ">999" and 999 shows "999", while the
                    // colour comes from the uncapped remaining time.
                    btn.text[2].text = permission.remainingTime > 999 ? ">999" : permission.remainingTime.ToString();
                    btn.SetColor(GameOverviewBtns.GetDeadlineColor(permission.remainingTime));
                }
                buttons.Add(btn);
            }
        }

        public void FocusButton(Direction direction)
        {
            // Left at index 0 or Right at the last button returns without sound; an empty row
            // returns for both, since 0 >= -1. Any other direction refocuses the same button and
            // still plays the sound.
            if (direction == Direction.Left && btnIdx == 0 || direction == Direction.Right && btnIdx >= buttons.Count - 1) return;
            buttons[btnIdx].Focus(false);
            if (direction == Direction.Left)
            {
                btnIdx--;
            }
            else if (direction == Direction.Right)
            {
                btnIdx++;
            }
            buttons[btnIdx].Focus(true);

            core.PlayAudio(AudioName.Focus);
        }

        public void FadeOut()
        {
            // The buttons are removed before the fade-out clip plays, not faded with it.
            ClearButton();
            animation.Play(fadeOut.name);
        }

        private void FadeInEnd()
        {

        }

        private void FadeOutEnd()
        {
            // OwnDestroy also removes the buttons, since they are children of this transform.
            OwnDestroy();
        }

        /// <summary>
        /// Returns the x of the first button so the row is centred on half the screen width. For
        /// example with 3 buttons the middle one is centred and the first sits distance to its
        /// left; with 2 buttons the centre falls half a distance right of the first.
        /// </summary>
        private float GetFirstBtnX(List<GameButtonType> btnTypes)
        {
            // Half the GUI width is the centre line the row is balanced on.
            float width = guiManager.aspect.width / 2;
            // The width comes from the plain prefab, even when a row includes the deadline or
            // download prefab.
            GameOverviewButton prefabBtn = PrefabNames.GetPrefab(PrefabNames.gameOverviewButton).GetComponent<GameOverviewButton>();
            float firstX;
            if (btnTypes.Count % 2 == 1)
            {
                // Integer division already floors Count / 2, giving (Count - 1) / 2 for odd
                // counts. For example, with width 640, button width 200, distance 220 and 3
                // buttons: 640 - 100 - 220 = 320, so the middle button sits at 540 with its centre
                // at 640.
                firstX = width - prefabBtn.position.width / 2 - Mathf.Floor(btnTypes.Count / 2) * GameOverviewBtns.distance;
            }
            else
            {
                // For example, with 2 buttons: 640 - 100 - 110 = 430, so the buttons sit at 430
                // and 650, and their centres 530 and 750 straddle 640.
                firstX = width - prefabBtn.position.width / 2 - (btnTypes.Count - 1) / 2f * GameOverviewBtns.distance;
            }
            return firstX;
        }

        private void SetBtnContent(GameOverviewButton btn, float firstX, int n, GameButtonType type)
        {
            btn.manager = guiManager;
            // Buttons are spaced exactly distance apart, starting at firstX.
            btn.position.x = firstX + GameOverviewBtns.distance * n;
            btn.focusColor = GameOverviewBtns.focusColor;
            // During a build btnIdx is 0, so only the first button starts focused.
            btn.Focus(n == btnIdx);
            // Parenting here ties each button's lifetime to this object.
            btn.transform.parent = transform;
            btn.type = type;
            string[] arr = Languages.GetBtnText(type);
            // GetBtnText must not return more strings than the button has text labels, or this
            // indexing throws.
            for (int i = 0; i < arr.Length; i++)
            {
                btn.text[i].text = arr[i];
            }
        }
    }
}
