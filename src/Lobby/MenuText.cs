/*
 * Keeps every listed label showing the same text. While isPlaying is set, it copies the float
 * fontSize into each label's style on every GUI pass, in the editor as well because of
 * ExecuteInEditMode.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Gui;

namespace PribeLor.SmartTvLobby.Lobby
{
    [ExecuteInEditMode]
    public class MenuText : MonoBehaviour
    {
        public float fontSize;
        public Label[] text;
        public bool isPlaying = false;

        void OnGUI()
        {
            if (isPlaying) {
                foreach (Label l in text)
                    l.style.fontSize = (int)fontSize;
            }
        }

        /// <summary>
        /// Sets the text.
        /// </summary>
        /// <param name="text">Text.</param>
        public void SetText(string text)
        {
            foreach (Label t in this.text)
                t.text = text;
        }
    }
}
