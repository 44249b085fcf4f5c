/*
 * JSON shapes for the game page. GameListContent describes one game; GameListRespones carries a
 * connection status, a count and the game array. Lookups scan the array in order, and addContent
 * grows it one slot per call, using total as the next index.
 */
using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// json 專用格式， 會轉移至對應的資料結構，不要自己增減field
/// </summary>
[Serializable]
public class GameListContent {
    public string name;
    public string id;
    public GameType type;
    public string packageName;
    public string imageUrl;
    public int imageVersion;
    public int rated;

    public override string ToString() {
        return string.Format(
            "[GameListContent]\n" +
            "[name:{0}]\n" +
            "[id:{1}]\n" +
            "[type:{2}]\n" +
            "[packageName:{3}]\n" +
            "[imageUrl:{4}]\n" +
            "[imageVersion:{5}]\n" +
            "[rated:{6}]", 
            name,
            id, 								
            type,										
            packageName,								
            imageUrl,													
            imageVersion,											    
            rated);
    }
}

/// <summary>
/// json專用, 內容有帶入game頁面會用到的 總數/平台連線狀態/遊戲清單內容
/// </summary>
[Serializable]
public class GameListRespones {
    public int total;
    public ConnectStatus status = ConnectStatus.None;
    /// <summary>
    /// Starts as an empty array so the lookup loops run zero times before Set supplies data.
    /// </summary>
    public GameListContent[] list = new GameListContent[0];

    /// <summary>
    /// Stores the values as given. total is not derived from list.Length, so the caller must keep
    /// the two consistent.
    /// </summary>
    public void Set(ConnectStatus status, int total, GameListContent[] list) {
        this.status = status;
        this.total = total;
        this.list = list;
    }

    /// <summary>
    /// Linear scan by id. With duplicate ids the first match wins, as in GetContent and
    /// GetIdWithPackageName, which return null or string.Empty when nothing matches.
    /// </summary>
    public bool IsGameExist(string id) {
        foreach (GameListContent item in list) {
            if (item.id == id) {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// id:獲取指定id的遊戲內容
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public GameListContent GetContent(string id) {
        foreach (GameListContent item in list) {
            if (item.id == id) {
                return item;
            }
        }
        return null;
    }

    /// <summary>
    /// 檢查遊戲列表是否為空
    /// </summary>
    /// <returns></returns>
    public bool checkListEmpty() {
        if (list == null) {
            return true; //empty
        } else {
            return false;
        }
    }

    public void addContent(GameListContent content) {
        // Relies on total equalling list.Length. With total 3 and three entries, the array grows
        // to 4, content goes to index 3 and total becomes 4.
        Array.Resize(ref list, total + 1);
        list[total] = content;
        total++;
    }

    public string GetIdWithPackageName(string packageName) {
        foreach (GameListContent item in list) {
            if (item.packageName == packageName) {
                return item.id;
            }
        }
        return string.Empty;
    }
}
}
