/*
 * Top-level settings asset that ties the other settings assets (prefabs, prefab names, texts, log
 * texts, paths, theme and image names, response keys and game data) to scalar options for sign-in,
 * OEM and UI.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Settings
{
    public class SystemConfigs : ScriptableObject
    {
        /// <summary>
        /// view prefabs
        /// </summary>
        public ViewPrefabs prefabs;
        /// <summary>
        /// prefabNames loads prefabs by name from Resources, while prefabs holds direct references.
        /// </summary>
        public ViewPrefabNames prefabNames;
        public Languages languages;
        public LogMsg logMessage;

        /// <summary>
        /// 系統預設的連線資料
        /// </summary>
        public SystemPath paths;
        public string key = "YOUR_SIGN_KEY";
        public string langKey = "mgb";
        public ThemeNames themeNames;
        public ImageNames imageNames;
        public WebDataKey webDataKeys;

        public GameList gameList;
        public GameOverviews gameOverviews;
        public GameOverviewButtons gameOverviewButtons;
        public AdBillboards adBillboards;

        /// <summary>
        /// Lists the bundled game files that PreloadedGame.CopyToLocal writes to local storage.
        /// </summary>
        public PreloadedGame preloadedGame;
        public string obdalinOemCode = "029";

        public bool devSignIn;
        public string devUsername;
        public string devPassword;

        public string oem;

        public float changeGameModalShowTime = 1.0f;
        public Texture2D toastImage;
        public bool jumpRecharge=false;
        public string logoMovieFile;
        public bool showAutoSignInError=false;
    }
}
