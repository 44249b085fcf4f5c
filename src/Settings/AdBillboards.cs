/*
 * ScriptableObject asset holding the array of advertising billboard entries.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Serializable;

namespace PribeLor.SmartTvLobby.Settings{

/// <summary>
/// 廣告看板json內容訂定
/// </summary>
public class AdBillboards : ScriptableObject{
	public AdBillboardData[] ads;
}

}
