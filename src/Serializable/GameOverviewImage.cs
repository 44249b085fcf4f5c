/*
 * Switches one image slot between loading, loaded and failed states by toggling a loading object
 * and a failure label around a DrawTexture. It falls back to defImage whenever no image is shown.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Gui;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// 娛樂遊戲下的遊戲圖示選中時，載入圖片用 圖片處理
/// </summary>
[Serializable]
public class GameOverviewImage {
    public Texture defImage;
    public DrawTexture imageGUI;
    public GameObject loading;
    public Label loadFailText;

    // functions

    public string LoadFailText {
        set {
            loadFailText.text = value;
        }
    }

    /// <summary>
    /// 顯示讀取中
    /// </summary>
    public void Loading() {
        // Resets to the default image and hides any earlier failure text while loading.
        imageGUI.image = defImage;
        loadFailText.gameObject.SetActive(false);
        loading.SetActive(true);
    }

    /// <summary>
    /// 載入圖片
    /// </summary>
    /// <param name="image"></param>
    public void SetImage(Texture image) {
        loading.SetActive(false);
        // A null image counts as a failed load: the default image stays and the failure label
        // shows.
        if (image == null) {
            imageGUI.image = defImage;
            loadFailText.gameObject.SetActive(true);
        } else {
            imageGUI.image = image;
            loadFailText.gameObject.SetActive(false);
        }
    }
}
}
