/*
 * On Start, fills the inherited WheelRollGui text with the localized customer-info title, content
 * and back-key label.
 */
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class CustomerInformation : WheelRollGui
    {
        private void Start()
        {
            SetText(new string[]
            {
                Languages.customeInfoTitle,
                Languages.customeInfoContent,
                Languages.appKeyBack
            });
        }
    }
}
