/*
 * Serializable result of a game connection service: status, deadline and price, which ToString
 * prints separated by spaces.
 */
using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 用来储存最近一次游戏连线服务状态
/// </summary>
[Serializable]
public class GameServiceRespones {

    public ConnectStatus status;
    public int deadline;
    public int price;

    public override string ToString() {
        return string.Format("[GameServiceRespones] {0} {1} {2}", status, deadline, price);
    }

}

}
