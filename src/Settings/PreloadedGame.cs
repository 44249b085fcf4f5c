/*
 * Copies a bundled game file, stored as a Resources TextAsset, into targetFolder under
 * ModuleUtility.ins.localSavePath and returns the full written path. An idx past the end of games,
 * or a missing asset, yields an empty string instead.
 */
using System.IO;
using UnityEngine;
using PribeLor.SmartTvLobby;
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings
{
	public class PreloadedGame : ScriptableObject 
	{
		public string resourcePath;
		public string targetFolder;
		public PreloadedGameContent[] games;

		public string CopyToLocal(int idx)
		{
			if(idx >= games.Length)
			{
				return string.Empty;
			}

			string target = string.Format("{0}/{1}/" , ModuleUtility.ins.localSavePath , targetFolder);

			// The folder is created and given the permission change only when it is missing.
			if(!Directory.Exists(target))
			{
				Core.Log(target + " not exist.");
				Directory.CreateDirectory(target);
				Core.Log("Create directory : " + target);

				ModuleUtility.ins.ChangeFilePermission(target);
			}

			target += games[idx].targetName;

			TextAsset apk = Resources.Load(string.Format("{0}/{1}" , resourcePath , games[idx].sourceName)) as TextAsset;
			if(apk == null)
			{
				return string.Empty;
			}
			
			// FileMode.Create replaces any file already at the target path.
			FileStream fileStream = File.Open(target, FileMode.Create, FileAccess.ReadWrite);
			BinaryWriter binaryWriter = new BinaryWriter(fileStream);
			binaryWriter.Write(apk.bytes);
			binaryWriter.Close();
			fileStream.Close();

			Core.Log("Copy apk to : " + target);

			return target;
		}
	}
}
