/*
 * Serializable pieces for buttons on a game detail page: the button types each permission level
 * gets, plus the colors, text, images and per-type language strings used to draw them.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
/// <summary>
/// game详细內容中按键的json格式
/// </summary>
[Serializable]
public class GameOverviewButtonContent {
    public PermissionType permission;
    public GameButtonType[] buttons;
}

[Serializable]
public class GameOverviewButtonColor {
    public int intVal;
    public Color color;
}

[Serializable]
public class GameOverviewButtonText {
    public string text; 
    public Rect position;
    public GUIStyle style;
}

[Serializable]
public class GameOverviewButtonImage {
    public Texture image;
    public Rect position;
}

[Serializable]
public class GameOverviewButtonLang {
    public GameButtonType type; 
    public string[] text;
}
}
