/*
 * Serializable record of a dialog's title, body text and DialogType.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

[Serializable]//dialog 資訊
public class DialogInfo {
    public string title;
    public string content;
    public DialogType type;
}
