/*
 * Builds the server, data and local file paths the lobby uses. Signed API URLs join the argument
 * values with configs.key, hash the result with Core.MD5, and pass that hash as one more format
 * argument after every value is URL-escaped. Data URLs are dataUrl plus a name and an optional
 * suffix, and local files sit under ModuleUtility.ins.localSavePath/rootFolder/folder.
 * GetLogCenterPost returns a JSON body for the log API.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Newtonsoft.Json;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Settings
{
	public class SystemPath : ScriptableObject 
	{
		// path
		public bool isFullVersion;  // 是否是全景版
		public string assetUrl;
		public string dataUrl;
		public string appLoadUrl;
		public string apiOldUrl;
		public string apiUrl;
		public string apiUrlForJar; // 為了JAVA jar api 設定
		public string apiLobbySignIn;
		public string apiLobbySignOut;
		public string apiGetBannerGameList;
		public string apiGetGameList;
		public string apiGetGameInfo;
		public string apiLobbyGetUserCommSnapshot;
		public string apiLobbyGetUserRechargeLog;
		public string apiBuyGame;
		public string apiLogCenter;
		public string Lobbyupdateurl;		//夯遊戲資料

		public string localSavePath;
		
		#region local save setting

		public string rootFolder			= "UnityAssets";
		public string themeFolder			= "Theme";
		
		public string imagesFolder			= "Images";
		public string imagesExtension		= "image";
		
		public string localDataFolder		= "localData";
		public string localDataExtension	= "data";

		#endregion


		#region data file name

		public string dataAdBillboard		= "AdBillboard";
		public string dataGameList			= "GameList";
		public string dataGameOverview		= "GameOverview";
		public string dataGameService		= "GameService";
		public string dataGamePermission	= "GamePermission";
		public string dataUserRechargeLog	= "UserRechargeLog";

		#endregion


		/// <summary>
		/// ParseForUrl fills {0} to {2} from the caller's values and {3} with the sign it appends,
		/// so these strings take exactly three values.
		/// </summary>
		public string apiLaddFavoriteGame		= "/addFavoriteGame?dyid={0}&gameid={1}&token={2}&sign={3}";
		public string apiRemoveFavoriteGame		= "/removeFavoriteGame?dyid={0}&gameid={1}&token={2}&sign={3}";
		public string apiGetAmountList 			= "/getAmountList";

		public string toastBackground			= "ToastBackground";

		/// <summary>
		/// For example, GetApiFullUrl(apiLaddFavoriteGame, dyid, gameid, token) gives apiUrl plus
		/// the query with all three values escaped and their sign in {3}.
		/// </summary>
		public string GetApiFullUrl(string api , params object[] vals)
		{
			return apiUrl + ParseForUrl(api ,vals);
		}

		public string GetOldApiFullUrl(string api, params object[] vals)
		{
			return apiOldUrl + ParseForUrl(api, vals);
		}

		/// <summary>
		/// Hashes the post body as a single value. api needs a {0} for the sign, and nothing is
		/// escaped.
		/// </summary>
		public string GetApiFullUrlForPost(string api, string post)
		{
			return apiUrl + string.Format(api, GetSign(post));
		}

		/// <summary>
		/// With no values, api comes back unchanged and unsigned. Otherwise, values 12 and 34, for
		/// example, are hashed as MD5 of "1234" followed by configs.key, and the format call
		/// receives the escaped "12", "34" and that hash.
		/// </summary>
		private string ParseForUrl(string api , params object[] vals)
		{
			string full = string.Empty;

			if(vals.Length>0)
			{
				List<object> valueList = new List<object>(vals);

				string md5String = string.Empty;
				for(int i=0 ; i<valueList.Count ; i++)
				{
					// Skipped in the hash, and GetEncoding writes it as empty text.
					if(valueList[i] == null)
					{
						continue;
					}
					md5String += valueList[i].ToString();
				}
				md5String += Core.ins.configs.key;

				valueList.Add(Core.MD5(md5String));

				// Escaping happens after hashing, so the sign covers the raw values.
				full = string.Format(api ,GetEncoding(valueList.ToArray()));
			}
			else
			{
				full = api;
			}

			return full;
		}

		private string[] GetEncoding(object[] vals)
		{
			string[] res = new string[vals.Length];
			for(int i=0 ; i<vals.Length ; i++)
			{
				res[i] = WWW.EscapeURL(System.Convert.ToString(vals[i]));
			}
			return res;
		}

		/// <summary>
		/// Same scheme as ParseForUrl; a null value counts as empty text.
		/// </summary>
		public string GetSign(params object[] iVals)
		{
			string myMd5 = string.Empty;
			for(int i=0;i<iVals.Length;i++)
			{
				myMd5 += System.Convert.ToString(iVals[i]);
			}
			myMd5 += Core.ins.configs.key;
			myMd5 = Core.MD5(myMd5);
			
			return myMd5;
		}

		/// <summary>
		/// A null or empty dyid gives 0, and any other text must parse as a long or Convert.ToInt64
		/// throws. logtype is written as its enum name, and each call produces a list with a single
		/// entry.
		/// </summary>
		public string GetLogCenterPost(string dyid,LogTypeForApi logtype,Dictionary<string,object> param)
		{
			LogCenter data = new LogCenter ();

			data.dyid = !string.IsNullOrEmpty(dyid) ? System.Convert.ToInt64(dyid) : 0;

			LogList detail = new LogList ();

			detail.logtype = logtype.ToString();

			foreach(KeyValuePair<string, object> p in param)
			{
				detail.param.Add(p.Key,p.Value);
			}

			data.logList.Add (detail);

			return JsonConvert.SerializeObject(data);
		}

		/// <summary>
		/// Values go in unescaped and unsigned. Because apiUrl is part of the format string, any
		/// braces in it also count as placeholders.
		/// </summary>
		public string GetApiFullUrlForSign(string api , params object[] vals)
		{
			return string.Format(apiUrl + api , vals);
		}

		#region datas

		/// <summary>
		/// No separator is added between dataUrl and the name, and each path is logged.
		/// </summary>
		public string GetDataPath(string dataName)
		{
			string path = dataUrl + dataName;
			
			Core.Log(path);

			return path;
		}

		/// <summary>
		/// For example, type 3 gives dataUrl + "GameList3" with the default names.
		/// </summary>
		public string GetDataPathGameList(int type)
		{
			return GetDataPath(dataGameList + type);
		}

		public string GetDataPathGameOverview(string gameId)
		{
			return GetDataPath(dataGameOverview + gameId);
		}

		public string GetDataPathGameService(string gameId)
		{
			return GetDataPath(dataGameService + gameId);
		}

		public string GetDataPathGamePermission()
		{
			return GetDataPath(dataGamePermission);
		}

		public string GetDataPathUserRechargeLog()
		{
			return GetDataPath(dataUserRechargeLog);
		}

		#endregion

		#region local save

		#region get path

		/// <summary>
		/// The permission change runs only for a folder this call creates, not for one that already
		/// exists.
		/// </summary>
		private void CheckSavePath(string folder)
		{
			Debug.Log ("CheckSavePath:" + string.Format("{0}/{1}/{2}/", ModuleUtility.ins.localSavePath ,rootFolder,folder));
			string path = string.Format("{0}/{1}/{2}/", ModuleUtility.ins.localSavePath , rootFolder , folder);
			if(!System.IO.Directory.Exists(path))
			{
				Core.Log(path + " not exist.");
				System.IO.Directory.CreateDirectory(path);
				Core.Log("Create directory : " + path);
				
				ModuleUtility.ins.ChangeFilePermission(path);
			}
		}

		public void CheckSaveDataPath()
		{
			CheckSavePath(localDataFolder);
		}

		public void CheckSaveImagePath()
		{
			CheckSavePath(imagesFolder);
		}

		/// <summary>
		/// Values are appended to filename without separators. For example,
		/// GetSaveDataPath("GameList", 2) gives localSavePath/UnityAssets/localData/GameList2.data
		/// with the defaults. The folder is not created here; CheckSaveDataPath or
		/// CheckSaveImagePath does that.
		/// </summary>
		private string GetSavePath(string folder , string filename , string extension , params object[] values)
		{
			for(int i=0 ; i<values.Length ; i++)
			{
				filename += values[i];
			}
			
			Debug.Log ("GetSavePath:" + string.Format("{0}/{1}/{2}/{3}.{4}" , ModuleUtility.ins.localSavePath , rootFolder , folder , filename , extension));
			return string.Format("{0}/{1}/{2}/{3}.{4}" , ModuleUtility.ins.localSavePath , rootFolder , folder , filename , extension);
		}

		public string GetSaveDataPath(string filename , params object[] values)
		{
			return GetSavePath(localDataFolder , filename , localDataExtension , values);
		}

		public string GetSaveImagePath(string filename , params object[] values)
		{
			return GetSavePath(imagesFolder , filename , imagesExtension , values);
		}

		#endregion

		#endregion
		
		/// <summary>
		/// appLoadUrl must supply any separator that goes before the oem segment.
		/// </summary>
		public string GetAppLoadPath(string oem)
		{
			return string.Format("{0}{1}/" , appLoadUrl , oem);
		}
	}
}
