/*
 * Base click handler for Button; the default only writes a log line.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public abstract class ButtonEvent : MonoBehaviour {

        public virtual void Click() {
            Debug.Log("click button");
        }

    }
}
