/*
 * On Start, sets transText to the localized change-game text, leaving it unchanged when Core.ins
 * is not set.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using UnityEngine;

public class ChangeGameModal : MonoBehaviour
{
	public Label transText;

    /// <summary>
    /// 文案初始化
    /// </summary>
    private void Start()
    {
        if (Core.ins)
        {
            transText.text = Core.ins.configs.languages.changeGameTrans;
        }
    }
}
