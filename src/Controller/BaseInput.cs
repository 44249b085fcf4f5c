/*
 * Shared base for input and GUI components; it holds the Core they send commands to.
 */
using PribeLor.SmartTvLobby.Manager;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Controller {
    public abstract class BaseInput : MonoBehaviour {

        public Core core;

    }
}
