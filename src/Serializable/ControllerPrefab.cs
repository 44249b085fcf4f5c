/*
 * Serializable bundle of four Transform references for the controller variants named by its
 * fields.
 */
using System;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Serializable {
[Serializable]
public class ControllerPrefab {
    public Transform keyboard;
    public Transform gui;
    public Transform app;
    public Transform touch;
}
}
