// The start: does the Unity player's part with the lobby's scene (creates its root objects, fills
// their inspector fields from the settings, sets the Android activity stand-in, runs frames), then
// takes typed commands. Tests drive the same class.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Android;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

public class LobbyHost
{
    /// <summary>Each view of the scene with the views that Back and Enter lead to.</summary>
    private static readonly (ViewLayer layer, Type type, ViewLayer previous, ViewLayer next)[] Views =
    {
        (ViewLayer.Logo, typeof(PribeLor.SmartTvLobby.Manager.Logo), ViewLayer.None, ViewLayer.Welcome),
        (ViewLayer.Welcome, typeof(PribeLor.SmartTvLobby.Manager.Welcome), ViewLayer.Exit, ViewLayer.Home),
        (ViewLayer.Lobby, typeof(LobbyView), ViewLayer.Exit, ViewLayer.None),
        (ViewLayer.GameList, typeof(GameListView), ViewLayer.Lobby, ViewLayer.GameOverview),
        (ViewLayer.GameOverview, typeof(GameOverviewView), ViewLayer.Lobby, ViewLayer.Rated),
        (ViewLayer.Rated, typeof(RatedView), ViewLayer.Home, ViewLayer.Home),
        (ViewLayer.Ads, typeof(AdView), ViewLayer.Lobby, ViewLayer.Lobby),
        (ViewLayer.Activities, typeof(ActivitiesView), ViewLayer.Lobby, ViewLayer.Lobby),
        (ViewLayer.MonthlyRent, typeof(MonthlyRentView), ViewLayer.Home, ViewLayer.Home),
        (ViewLayer.Recharge, typeof(RechargeView), ViewLayer.Home, ViewLayer.PurchaseRecord),
        (ViewLayer.PurchaseRecord, typeof(PurchaseRecordView), ViewLayer.Home, ViewLayer.Home),
        (ViewLayer.SwitchAccount, typeof(SwitchAccountView), ViewLayer.Home, ViewLayer.Home),
        (ViewLayer.Connect, typeof(ConnectView), ViewLayer.Home, ViewLayer.Home),
        (ViewLayer.CustomerInformation, typeof(CustomerInformationView), ViewLayer.Lobby, ViewLayer.Lobby),
        (ViewLayer.AboutPribelor, typeof(AboutPribelorView), ViewLayer.Lobby, ViewLayer.Lobby),
        (ViewLayer.Home, typeof(HomeView), ViewLayer.Exit, ViewLayer.None),
    };

    /// <summary>The scene's main screen after the pairing tutorial: Home (one game) or Lobby (all games).</summary>
    public ViewLayer root = ViewLayer.Home;
    public readonly string dataPath;
    public AndroidActivity activity;
    public SystemConfigs configs;
    public Core core;
    /// <summary>Set before Start (--gui) to put the on-screen GUI controller in the scene.</summary>
    public bool inputGui;

    public LobbyHost(string dataPath)
    {
        this.dataPath = dataPath;
        activity = new AndroidActivity(dataPath);
    }

    public bool Quit { get { return UnityPlayer.quit; } }

    /// <summary>The start's options: --lobby (the Lobby with all games, opened from the TV's own
    /// launcher), --gui (the on-screen GUI controller), --game &lt;package&gt; (the game whose
    /// launcher opened the lobby).</summary>
    public void Options(params string[] args)
    {
        if (args.Contains("--lobby"))
        {
            root = ViewLayer.Lobby;
            activity.gamePackage = string.Empty;
        }
        inputGui = args.Contains("--gui");
        int game = Array.IndexOf(args, "--game");
        if (game >= 0) activity.gamePackage = args[game + 1];
    }

    public void Start()
    {
        UnityPlayer.Reset(Path.Combine(dataPath, "persistent"));
        AndroidJavaObject.currentActivity = activity;
        configs = (SystemConfigs)Resources.Load("settings/SystemConfigs");
        // Each scene holds its own button rows; the lobby scene's are those its overview handles.
        if (root == ViewLayer.Lobby) configs.gameOverviewButtons = (GameOverviewButtons)Resources.Load("settings/LobbyGameOverviewButtons");

        UnityPlayer.AddComponent<Camera>(new GameObject("Main Camera"));

        GameObject phone = new GameObject("PhoneControlUtility");
        phone.SetActive(false);
        ModuleUtility module = UnityPlayer.AddComponent<ModuleUtility>(phone);
        module.settings = (AndroidModules)Resources.Load("settings/AndroidModules");
        module.configs = configs;
        UnityPlayer.AddComponent<Entry>(phone);
        UnityPlayer.AddComponent<LobbyUpdateExecutor>(phone);

        GameObject manager = new GameObject("Manager");
        manager.SetActive(false);
        core = UnityPlayer.AddComponent<Core>(manager);
        core.configs = configs;
        core.aspect = (ScreenAspect)Resources.Load("settings/ScreenAspect");
        core.currentView = ViewLayer.Logo;
        core.inputKeyboard = true;
        core.inputApp = true;
        core.inputGui = inputGui;
        core.views = Views.Select(v =>
        {
            View view = (View)UnityPlayer.AddComponent(manager, v.type);
            view.core = core;
            view.previousView = v.previous == ViewLayer.Home ? root : v.previous;
            view.nextView = v.next == ViewLayer.Home ? root : v.next;
            return new CoreViewContent { viewLayer = v.layer, viewManager = view };
        }).ToArray();
        ((ConnectView)core.views.Single(v => v.viewLayer == ViewLayer.Connect).viewManager).idxForWelcome = new[] { 0, 1, 2 };
        core.audios = Enum.GetValues(typeof(AudioName)).Cast<AudioName>().Select(a =>
        {
            GameObject audio = new GameObject(a.ToString());
            audio.transform.parent = manager.transform;
            return new CoreAudioContent { type = a, audioSource = UnityPlayer.AddComponent<AudioSource>(audio) };
        }).ToArray();
        core.webData = UnityPlayer.AddComponent<WebData>(manager);
        core.webData.cache = UnityPlayer.AddComponent<CacheData>(manager);
        core.webData.adBillboardData = configs.adBillboards.ads.Select(a => new AdBillboardData { slot = a.slot }).ToArray();
        core.webImages = UnityPlayer.AddComponent<WebImages>(manager);
        core.webAssets = UnityPlayer.AddComponent<WebAssets>(manager);

        // As at scene load: every object wakes, then the first frames run.
        phone.SetActive(true);
        manager.SetActive(true);
        Wait(0.5f);
    }

    public void Wait(float seconds)
    {
        for (float t = 0; t < seconds && !Quit; t += UnityPlayer.frameStep) UnityPlayer.Frame();
    }

    /// <summary>Runs one typed command, then a short run of frames. False once the lobby has quit.</summary>
    public bool Run(string line)
    {
        string[] words = line.Trim().Split(' ', 3);
        switch (words[0])
        {
            case "key":
                Input.Press((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true));
                break;
            case "android":
                UnityPlayer.UnitySendMessage("PhoneControlUtility", words[1], words.Length > 2 ? words[2].Replace("\\t", "\t") : string.Empty);
                break;
            case "touch":
                Input.Tap(0, 0, words[1]);
                break;
            case "click":
                float x, y;
                if (words.Length == 3 && float.TryParse(words[1], out x) && float.TryParse(words[2], out y)) Input.Tap(x, y, null);
                else GUILayout.Click(line.Trim().Substring(6));
                break;
            case "swipe":
                Input.Swipe(float.Parse(words[1]), float.Parse(words[2]));
                break;
            case "focus":
                UnityPlayer.Focus(words[1] == "true");
                break;
            case "wait":
                Wait(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
                break;
            case "dump":
                Console.Write(Dump());
                break;
            case "add":
                Add(words[1]);
                break;
            case "type":
                GUI.Type(line.Trim().Substring(5));
                break;
            case "quit":
                return false;
            case "":
                break;
            default:
                Console.WriteLine("unknown command: " + words[0]);
                break;
        }
        Wait(0.5f);
        return !Quit;
    }

    /// <summary>Puts what a test scene holds in the scene: the prefab of that name, or a new object with
    /// the named behaviour, its settings fields from the settings data and its component fields
    /// pointed at the scene's object of that type (or a new one beside it).</summary>
    public void Add(string name)
    {
        UnityEngine.Object prefab = Resources.Load(configs.prefabNames.resourcePath + "/" + name);
        if (prefab != null)
        {
            UnityEngine.Object.Instantiate(prefab);
            return;
        }
        GameObject go = new GameObject(name);
        go.SetActive(false);
        Type[] types = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => a.GetTypes()).Where(t => t.Name == name && typeof(MonoBehaviour).IsAssignableFrom(t)).ToArray();
        if (types.Length != 1) throw new ArgumentException("no single behaviour named " + name);
        Type type = types[0];
        Component behaviour = UnityPlayer.AddComponent(go, type);
        foreach (FieldInfo f in type.GetFields().Where(f => f.GetValue(behaviour) == null))
        {
            if (typeof(ScriptableObject).IsAssignableFrom(f.FieldType)) f.SetValue(behaviour, Resources.Load("settings/" + f.FieldType.Name));
            else if (typeof(Component).IsAssignableFrom(f.FieldType))
            {
                f.SetValue(behaviour, UnityPlayer.Scene().SelectMany(t => UnityPlayer.Components(t.gameObject)).FirstOrDefault(f.FieldType.IsInstanceOfType)
                    ?? UnityPlayer.AddComponent(go, f.FieldType));
            }
        }
        go.SetActive(true);
    }

    /// <summary>What the screen shows: the active objects with their texts, then the GUI strings.</summary>
    public string Dump()
    {
        StringWriter w = new StringWriter();
        w.WriteLine("== view " + core.currentView + (core.canControl ? string.Empty : " (input off)") + (core.controlTarget == ControlTarget.CurrentView ? string.Empty : " (input to " + core.controlTarget + ")"));
        foreach (Transform t in UnityPlayer.Scene())
        {
            List<string> texts = new List<string>();
            foreach (Component c in UnityPlayer.Components(t.gameObject))
            {
                FieldInfo f = c.GetType().GetField("text");
                bool shown = c is Behaviour ? ((Behaviour)c).enabled : t.gameObject.GetComponent<Renderer>() == null || t.gameObject.GetComponent<Renderer>().enabled;
                if (f != null && f.FieldType == typeof(string) && !string.IsNullOrEmpty((string)f.GetValue(c)) && shown)
                {
                    texts.Add("\"" + ((string)f.GetValue(c)).Replace("\n", "\\n") + "\"");
                }
            }
            w.WriteLine(new string(' ', 2 * UnityPlayer.Depth(t)) + t.name + (texts.Count > 0 ? " " + string.Join(" ", texts) : string.Empty));
        }
        foreach (string s in GUI.Drawn) w.WriteLine("GUI: " + s.Replace("\n", "\\n"));
        return w.ToString();
    }
}
