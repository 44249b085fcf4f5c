/*
 * Resolves a texture for an image type, id and version by trying, in order, an in-memory
 * dictionary, a local copy through the shared WebImages object, a bundled Resources asset and
 * finally a web download. A version number kept in PlayerPrefs, under a key built from the type
 * string, "Version" and the id, decides whether a cached copy may be reused. A negative version
 * skips that check and uses only the dictionary or the web. OnLoadedWebImg is passed to WebImages
 * as the completion handler, so downloaded textures are cached before the caller's callback runs
 * with its original args. releaseImg destroys all cached textures and empties the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;


namespace PribeLor.SmartTvLobby.Loading
{
    public class ResourseManager
    {
        /// <summary>
        /// Default returned by PlayerPrefs when no version was ever stored, so any requested
        /// version of 0 or more counts as changed on first use (for example 0 against -1).
        /// </summary>
        private const int NO_VERSION = -1;
        
        //Local Image Prefs Key
        private const string KEY_ADBILLBOARD_IMAGE = "AdBillboardImage";
        private const string KEY_ADLIST_IMAGE = "AdlistImage";
        private const string KEY_GAMELIST_IMAGE = "GamelistImage";
        private const string KEY_GAMEOVERVIEW_IMAGE = "GameOverviewImage";
        /// <summary>
        /// Capture and AdList strings get the image index appended in getImageTypeString, so
        /// Capture with idx 2 becomes "Capture2".
        /// </summary>
        private const string KEY_CAPTURE = "Capture";
        private const string KEY_VERSION = "Version";
        private const string KEY_PRELOAD = "Preload";

        /// <summary>
        /// Taken from Core.ins.webImages once in the constructor and reused for every local and web
        /// load.
        /// </summary>
        private WebImages webImg;

        public delegate void LoadedImgCB(Texture image, params object[] args);

        /// <summary>
        /// Keyed by GetImgKey, id + "_" + typeString; entries stay until releaseImg clears them.
        /// </summary>
        private Dictionary<string, Texture> textures = new Dictionary<string, Texture>(); 

        //method
        private ResourseManager()
        {
            // Runs on the first read of ins, so Core.ins and its webImages must already be set by
            // then.
            webImg = Core.ins.webImages;     
        }

        private static ResourseManager mIns = null;
        /// <summary>
        /// Created on first access and shared afterwards; the private constructor stops other
        /// instances.
        /// </summary>
        public static ResourseManager ins
        {
            get 
            {
                if (mIns == null)
                {
                    mIns = new ResourseManager();
                }
                return mIns;
            }
        }

       
        /// <summary>
        /// Delivers the texture through callback, either right away from a cache or later after a
        /// web load; idx only changes the type string for Capture and AdList.
        /// </summary>
        public void loadImg(ImageType type, 
                            string id,
                            int version,
                            string url, 
                            LoadedImgCB callback,
                            bool needPreload,
                            int idx,
                            params object[] args)
        {
            string typeString = getImageTypeString(type, idx);    
            // Example: typeString "Capture2" and id "abc" give the PlayerPrefs key
            // "Capture2Versionabc".
            string key = GetPrefsKey(typeString, KEY_VERSION, id);


            // With a negative version only the in-memory cache is checked; local files and
            // Resources are not consulted before going to the web.
            if (version < 0)
            {
                if (checkImgExist(typeString, id))
                {
                    LoadImgLog("version < 0 & ImgExist(true)", typeString, id, version, url);

                    string imageKey = GetImgKey(typeString, id);
                    if (callback != null)
                    {
                        // Safe to index here because checkImgExist just confirmed the key is
                        // present.
                        callback(textures[imageKey], args);
                    }
                }
                else
                {
                    LoadImgLog("version < 0 & ImgExist(false)", typeString, id, version, url);

                    webImg.LoadWebImage(typeString, id, key, version, url, OnLoadedWebImg, callback, args);
                }
            }
            else if (checkNeedUpdate(key, version))
            {
                LoadImgLog("NeedUpdate", typeString, id, version, url);
                // Reached only when the stored version differs and the network is reachable;
                // offline requests fall through to the cached sources below.
                webImg.LoadWebImage(typeString, id, key, version, url, OnLoadedWebImg, callback, args);
            }
            else
            {
                if (checkImgExist(typeString, id))
                {
                    LoadImgLog("ImgExist(true)", typeString, id, version, url);

                    string imageKey = GetImgKey(typeString, id);
                    if (callback != null)
                    {
                        callback(textures[imageKey], args);
                    }
                }
                else if (webImg.CheckLocalImageExist(typeString, id))
                {
                    LoadImgLog("LocalImageExist(true)", typeString, id, version, url);

                    // Cached after loading so the next call with the same type and id is served
                    // from the dictionary.
                    Texture image = webImg.LoadLocalImage(typeString, id);
                    saveImg(typeString, id, image);
                    if (callback != null)
                    {
                        callback(image, args);
                    }
                }
                else
                {
                    // Bundled asset path is id + "/" + typeString, for example
                    // "abc/GamelistImage".
                    Texture image = Resources.Load(id + "/" + typeString) as Texture;
                    if (image != null)
                    {
                        LoadImgLog("ResourseTexture Exist", typeString, id, version, url);

                        saveImg(typeString, id, image);
                        if (callback != null)
                        {
                            callback(image, args);                        
                        }
                    }
                    else
                    {
                        LoadImgLog("ResourseTexture not Exist", typeString, id, version, url);

                        // Last resort when no in-memory, local or bundled copy exists.
                        webImg.LoadWebImage(typeString, id, key, version, url, OnLoadedWebImg, callback, args);
                    }
                }
            }
        }

        private void LoadImgLog(string title, string typeString, string id, int version, string url)
        {
            Debug.Log("LoadImg : " + string.Format("[title:{0}][typeString:{1}][id:{2}][version:{3}][url:{4}]", title, typeString, id, version, url));
        }
        
        /// <summary>
        /// 加载图片成功回调
        /// </summary>
        /// <param name="image"></param>
        /// <param name="args"></param>
        public void OnLoadedWebImg(string typeString, 
                                   string id,
                                   Texture image,
                                   LoadedImgCB callback, 
                                   params object[] args)
        {
            // A null result is not cached, but the callback still receives null so the caller can
            // react to a failed load.
            if (image != null)
            {
                saveImg(typeString, id, image);
            }
            
            if (callback != null)
            {
                callback(image, args);
            }
        }
        
        /// <summary>
        /// 释放图片资源
        /// </summary>
        public void releaseImg()
        {
            foreach(var item in textures)
            {
                // Each texture is destroyed at once rather than at end of frame, so anything still
                // holding one is left with a destroyed object.
                GameObject.DestroyImmediate(item.Value);
            }

            textures.Clear();
            System.GC.Collect();
        }

        private bool checkImgExist(string typeString, string id)
        {
            string key = GetImgKey(typeString, id);
            if (textures.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        private void saveImg(string typeString, string id, Texture image)
        {
            if (image == null)
            {
                return;
            }

            string key = GetImgKey(typeString, id);

            // An existing entry for the same key is replaced rather than duplicated.
            if (textures.ContainsKey(key))
            {
                textures[key] = image;
            }
            else
            {
                textures.Add(key, image);
            }
        }

        //Tools

        /// <summary>
        /// 根据图片类型返回相应的key
        /// </summary>
        /// <param name="type"></param>
        /// <param name="idx"></param>
        /// <returns></returns>
        private string getImageTypeString(ImageType type, int idx)
        {
            if (type == ImageType.Ad)
            {
                return KEY_ADBILLBOARD_IMAGE;
            }
            else if (type == ImageType.GameList)
            {
                return KEY_GAMELIST_IMAGE;
            }
            else if (type == ImageType.GameOverview)
            {
                return KEY_GAMEOVERVIEW_IMAGE;
            }
            else if (type == ImageType.Capture)
            {
                return KEY_CAPTURE + idx.ToString();
            }
            else if (type == ImageType.AdList)
            {
                return KEY_ADLIST_IMAGE + idx.ToString();
            }

            // Types not listed yield an empty string, so their cache key becomes id + "_" and
            // their bundled path id + "/".
            return string.Empty;
        }

        /// <summary>
        /// 拼装ImageKey
        /// </summary>
        /// <param name="typeString"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private string GetImgKey(string typeString, string id)
        {
            return id + "_" + typeString;
        }
        
        /// <summary>
        /// 获得PlayerPrefs键值
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        private string GetPrefsKey(params object[] other)
        {
            string sb = string.Empty;
            for (int i = 0; i < other.Length; i++)
            {
                // Builds "{0}{1}{2}" for three arguments, so the formatted key joins each
                // argument's text with no separator.
                sb += "{" + i + "}";
            }
            return string.Format(sb, other);
        }
        
        /// <summary>
        /// 检查图片是否需要更新
        /// </summary>
        /// <param name="key"></param>
        /// <param name="version"></param>
        /// <returns></returns>
        private bool checkNeedUpdate(string key, int version)
        {
            // Compares against the stored version, defaulting to -1; a match means the cached
            // image is current.
            if (version != PlayerPrefs.GetInt(key, NO_VERSION))
            {
                if (Application.internetReachability != NetworkReachability.NotReachable)
                {
                    return true;
                }
            
                return false;
                    
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 加载本地图片
        /// </summary>
        /// <param name="type"></param>
        /// <param name="id"></param>
        /// <returns></returns>
        private Texture LoadLocalImage(string type, string id)
        {
            // Thin wrapper over WebImages.LoadLocalImage.
            return webImg.LoadLocalImage(type, id);
        }

    }
}
