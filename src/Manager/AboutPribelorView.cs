/*
 * Shows the About screen prefab when the view starts. Moving forward only logs a message, and
 * moving back destroys the screen and returns to the previous view.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.AnimEvent;

namespace PribeLor.SmartTvLobby.Manager
{
    public class AboutPribelorView : View
    {

        AboutPribelor viewObj;

        public override void StartView()
        {
            viewObj = InstantiateAnimEvent<AboutPribelor>(PrefabNames.GetPrefab(PrefabNames.aboutPribelor));
        }

        public override void Next()
        {
            Core.Log("It can not to next view");
        }

        public override void Previous()
        {
            // Depends on StartView having created viewObj before this runs.
            GameObject.Destroy(viewObj.gameObject);
            core.ToView(previousView);
        }
    }
}
