/*
 * JSON shape of one game's detail page: descriptive text, rating, image, price fields and a list
 * of capture images. The four price type codes are one-letter constants for comparison with the
 * priceType string. ToString builds a multi-line dump followed by one line per capture, for
 * logging.
 */
using System;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// json專用格式, 不要增減field, 需要可以用get set處理
/// </summary>
[Serializable]
public class GameOverviewContent {

    /// <summary>
    /// Compare these against priceType; a letter outside these four matches none of them.
    /// </summary>
    public const string PRICETYPE_TRIAL = "S";
    public const string PRICETYPE_OFFICIAL = "Z";
    public const string PRICETYPE_MONTHLY = "Y";
    public const string PRICETYPE_FREE = "M";

    #region 無法確認是否只有遊戲內容頁在使用

    public string name;
    public ConnectStatus status;
    public string id;
    public string description;
    public string details;
    public string developer;
    public string developerUrl;
    public string comment;
    public int rated;
    public string imageUrl;
    public int imageVersion;
    public string priceType;
    public int price;
    public int month;
    public int timestamp;
    public GameOverviewCapture[] captures;

    #endregion

    /// <summary>
    /// Reads captures.Length and each element, so captures must be non-null here. The header and
    /// the capture lines are joined by string concatenation, one capture per loop step.
    /// </summary>
    public override string ToString() {
        string result = 
            string.Format(
            "[GameOverviewContent]\n" +
            "[name:{0}]\n" +
            "[status:{1}]\n" +
            "[id:{2}]\n" +
            "[description:{3}]\n" +
            "[details:{4}]\n" +
            "[developer:{5}]\n" +
            "[developerUrl{6}]\n" +
            "[rated:{7}]\n" +
            "[imageUrl:{8}]\n" +
            "[imageVersion:{9}]\n" +
            "[price:{10}]\n" +
            "[month:{11}]\n" +
            "[timestamp:{12}]\n" +
            "[captureCount:{13}]\n" +
            "[captureCount:{14}]\n" +
            "[priceType:{15}]\n", 
            name, 								
            status,												
            id,	 								
            description,															
            details,													
            developer,							
            developerUrl,						
            rated,													
            imageUrl,											
            imageVersion,												
            price,														
            month,														
            timestamp,													
            captures.Length,
            comment,
            priceType);

        for (int i = 0; i < captures.Length; i++)
        {
            result += captures[i].ToString();
        }

        return result;
    }
}
}
