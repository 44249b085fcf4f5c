/*
 * On Start, sets the label to the localized version string, formatted with the module's version
 * name, followed directly by the customer-info content.
 */
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.PhoneControl;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class HomeInformation : MonoBehaviour
    {
        public Label text;

        private void Start()
        {
            text.text = string.Format(Core.ins.configs.languages.version, ModuleUtility.ins.GetVersionName()) + Core.ins.configs.languages.customeInfoContent;
        }
    }
}
