/*
 * On Start, fills the inherited WheelRollGui text with three localized strings: a title, the
 * content formatted with the module's version name, and the back-key label.
 */
using PribeLor.SmartTvLobby.PhoneControl;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public class AboutPribelor : WheelRollGui
    {
        private void Start()
        {
            SetText(new string[]
            {
                Languages.aboutDyTitle,
                string.Format(Languages.aboutDyContent, ModuleUtility.ins.GetVersionName()),
                Languages.appKeyBack
            });
        }
    }
}
