/*
 * Shows the customer information panel as a single-screen view: StartView creates it from its
 * prefab, Next only logs that there is nothing further, and Previous destroys the panel before
 * returning to the previous view.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.AnimEvent;

namespace PribeLor.SmartTvLobby.Manager
{
    public class CustomerInformationView : View
    {
        private CustomerInformation viewObj;

        public override void StartView ()
        {
            viewObj = InstantiateAnimEvent<CustomerInformation> (PrefabNames.GetPrefab (PrefabNames.customerInformation));
        }

        public override void Next ()
        {
            Core.Log ("It can not to next view");
        }

        public override void Previous ()
        {
            Destroy (viewObj.gameObject);
            core.ToView (previousView);
        }
    }
}
