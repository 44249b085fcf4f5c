/*
 * Downloads an image in a coroutine, hands the texture (or null on error) to a caller-supplied
 * delegate, and writes the raw bytes to disk with their version number in PlayerPrefs.
 * LoadWebImage returns at once, and the delegate fires on a later frame after the download ends.
 * CheckLocalImageExist, LoadLocalImage and the save step all build the path with
 * Paths.GetSaveImagePath, so one type and id pair maps to one file.
 */
using UnityEngine;
using System.Collections;
using PribeLor.SmartTvLobby.Manager;

namespace PribeLor.SmartTvLobby.Loading
{
    public class WebImages: ServerResource {

        private void Start()
        {
            Debug.LogWarning("WebImages start");
            Paths.CheckSaveImagePath();
        }

        /// <summary>
        /// The texture argument is null when the download failed. The second callback and the args
        /// are passed through untouched so the receiver can forward them.
        /// </summary>
        public delegate void LoadedWebImgCB(string typeString, string id, Texture image, ResourseManager.LoadedImgCB callback, params object[] args);

        public void LoadWebImage(string typeString, string id, string versionKey, int version, string url,
                                 LoadedWebImgCB callback, ResourseManager.LoadedImgCB imgCallback, params object[] args)
        {
            StartCoroutine(StartLoadWebImage(typeString, id, versionKey, version, url, callback, imgCallback, args));
        }

        IEnumerator StartLoadWebImage(string typeString, string id, string versionKey, int version, string url,
                                      LoadedWebImgCB callback, ResourseManager.LoadedImgCB imgCallback, params object[] args)
        {
            WWW www = new WWW(url);
            NormalLog("Load image from url : {0} version: {1}", url, version);
            // Suspends the coroutine until the request finishes, whether it succeeded or failed.
            yield return www;
            
            if (!string.IsNullOrEmpty(www.error))
            {	//载入失败
                Core.Log(www.error);
                if (callback != null)
                    callback(typeString, id, null, imgCallback, args);
            }
            else
            {	//转化载入材质
                // The downloaded bytes are written as they arrived, not re-encoded. The save
                // happens before the callback runs, so the file already exists when the callback
                // is called.
                SaveLocalImage(typeString, id, versionKey, version, www.bytes);
                if (callback != null)
                    callback(typeString, id, www.texture, imgCallback, args);
            }
        }

        public bool CheckLocalImageExist(string type, string id)
        {
            var path = Paths.GetSaveImagePath(type, id);
            if(System.IO.File.Exists(path)){
                return true;
            }
            return false;
        }

        public Texture2D LoadLocalImage(string type, string id)
        {
            var path = Paths.GetSaveImagePath(type, id);
            NormalLog("Load image from local : {0}", path);
            try{
                byte[] bytes = System.IO.File.ReadAllBytes(path);
                // The 0x0 size is only a starting value, because LoadImage resizes the texture to
                // match the decoded file.
                Texture2D image = new Texture2D(0, 0, TextureFormat.RGB24, false);
                image.LoadImage(bytes);
                return image;
            }
            catch (System.Exception e)
            {
                ExceptionLog(e);
                // Any read or decode failure, including a missing file, is logged and returns
                // null. Callers must handle null or check CheckLocalImageExist first.
                return null;
            }
        }

        void SaveLocalImage(string type, string id, string versionKey, int version, byte[] bytes)
        {
            // A negative version disables caching: no file is written and the PlayerPrefs version
            // stays as it was.
            if (version < 0)
                return;

            var path = Paths.GetSaveImagePath(type, id);
            try{
                System.IO.File.WriteAllBytes(path, bytes);
                // The version is stored only after the file write succeeds, so a failed write
                // leaves the previous version number in place.
                PlayerPrefs.SetInt(versionKey, version);
            }
            catch (System.Exception e)
            {
                Debug.Log("Save Local Image error: " + e.Message + " trace: " + e.StackTrace);
            }
        }
    }
}
