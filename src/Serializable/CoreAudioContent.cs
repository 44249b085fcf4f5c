/*
 * Serializable pairing of an AudioName key with the AudioSource that plays it.
 */
using System;
using UnityEngine;
using PribeLor.SmartTvLobby.Settings;

namespace PribeLor.SmartTvLobby.Serializable {
[Serializable]
public class CoreAudioContent {
    public AudioName type;
    public AudioSource audioSource;
}
}
