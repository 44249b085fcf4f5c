/*
 * JSON root built by SystemPath.GetLogCenterPost, holding a numeric id and its log entries.
 */
using System.Collections.Generic;

namespace PribeLor.SmartTvLobby.Settings
{
	public class LogCenter
	{
		public long dyid;
		public List<LogList> logList = new List<LogList>();

	}
}
