/*
 * Asset data for game overview buttons, with a first-match lookup of button types by permission
 * and a threshold lookup of deadline colours.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;




namespace PribeLor.SmartTvLobby.Settings
{
	public class GameOverviewButtons : ScriptableObject 
	{
		public Color focusColor;
		public GameOverviewButtonContent[] types;
		public GameOverviewButtonColor[] deadlineColor;
		public float distance = 200;

		public GameButtonType[] Get(PermissionType permission)
		{
			for(int i=0 ; i<types.Length ; i++)
			{
				if(types[i].permission == permission)
				{
					return types[i].buttons;
				}
			}
			return null;
		}


		/// <summary>
		/// Keeps the entry with the largest intVal not above day. For example, thresholds 0, 3 and
		/// 7 with day 5 give the colour at 3, and white is returned when none match.
		/// </summary>
		public Color GetDeadlineColor(int day)
		{
			Color c = Color.white;
			int max = 0 ;
			for(int i=0 ; i<deadlineColor.Length ; i++)
			{
				if(day>=deadlineColor[i].intVal && deadlineColor[i].intVal >= max)
				{
					c = deadlineColor[i].color;
					max = deadlineColor[i].intVal;
				}
			}
			return c;
		}
	}
}
