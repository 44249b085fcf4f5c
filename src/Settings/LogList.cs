/*
 * One log entry with a type name and its parameters, serialized by GetLogCenterPost.
 */
using System.Collections.Generic;
using UnityEngine;
using Newtonsoft.Json;

namespace PribeLor.SmartTvLobby.Settings
{
	public class LogList
	{
		public string logtype;
		public Dictionary<object,object> param = new Dictionary<object, object>();

	}
}
