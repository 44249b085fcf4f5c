/*
 * Base MonoBehaviour that gives subclasses protected shortcuts to the Core.ins singleton's
 * configs, paths, data keys, languages, game overviews, web data, web images and log messages,
 * plus logging helpers that forward to Core.Log. Each property reads Core.ins when accessed, so
 * nothing is cached and Core must be set up first.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Loading
{
    public class ServerResource : MonoBehaviour
    {
        /// <summary>
        /// Read on every access, so a replaced configs object on Core is seen immediately.
        /// </summary>
        protected SystemConfigs Configs 
        { 
            get 
            { 
                return Core.ins.configs; 
            } 
        }

        protected SystemPath Paths 
        { 
            get 
            { 
                return Core.ins.configs.paths; 
            } 
        }
        
        protected WebDataKey Keys 
        { 
            get 
            { 
                return Core.ins.configs.webDataKeys; 
            } 
        }
        
        protected Languages Languages 
        { 
            get 
            { 
                return Core.ins.configs.languages; 
            } 
        }

        protected GameOverviews GameOverviews
        { 
            get 
            { 
                return Core.ins.configs.gameOverviews; 
            } 
        }

        protected WebData WebData
        { 
            get 
            { 
                return Core.ins.webData; 
            } 
        }
        protected WebImages WebImages
        { 
            get 
            { 
                return Core.ins.webImages; 
            } 
        }
        protected LogMsg Log
        { 
            get 
            { 
                return Core.ins.configs.logMessage; 
            } 
        }

        /// <summary>
        /// Writes the message and the stack trace as two separate warning entries.
        /// </summary>
        protected void ExceptionLog(Exception e)
        {
            Core.Log(e.Message, LogType.Warning);
            Core.Log(e.StackTrace, LogType.Warning);
        }
        protected void NotReachableInternetLog()
        {
            Core.Log(Log.notReachableInternet, LogType.Warning);
        }

        /// <summary>
        /// Formatted with string.Format, so placeholders in format must match the count of others
        /// or a FormatException is thrown.
        /// </summary>
        protected void NormalLog(string format, params object[] others)
        {
            Core.Log(string.Format(format, others));
        }
    }

}
