/*
 * Holds the theme's text meshes for key hints, account, clock, OEM label and TV name, and keeps
 * the clock in step with Entry.ins.updateCurrentTime. It subscribes in Awake and unsubscribes in
 * OnDestroy. The other setters only write text or visibility.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.PhoneControl;

namespace PribeLor.SmartTvLobby.Lobby
{
	public class ThemeText : MonoBehaviour {
		public TextMesh keyA;
		public TextMesh keyB;
        public MeshRenderer iconA;
		public TextMesh account;
		public TextMesh time;
		public TextMesh oem;
		public TextMesh tvName;
        public TextMesh dyPoint;

        const string TVNAME_FORMAT = "<quad material=1 size={0} x=0 y=0.05 width=1 height=1 /><color=#{1}> {2}</color>";
        const string TVNAME_END = "..";
        public int tvNameSize = 74;
        public string tvNameColor = "ffff";
        public int tvNameLength = 22;

        void Awake()
        {
            // Subscribes to the clock event; OnDestroy removes the handler so the event does not
            // keep calling a destroyed object. The next line shows the current time at once rather
            // than waiting for the next event.
            Entry.ins.updateCurrentTime += UpdateCurrentTime;
            UpdateCurrentTime(Entry.ins.currentTime);
            dyPoint.transform.parent.gameObject.SetActive(true);
        }
        
        void OnDestroy()
        {
            Entry.ins.updateCurrentTime -= UpdateCurrentTime;
        }

		public void SetKeys(string aText, string bText){
			keyA.text = aText;
			keyB.text = bText;
        }

        public void ShowKeyA(bool isShow)
        {
            // One flag shows or hides the key A text and its icon together.
            keyA.renderer.enabled = iconA.enabled = isShow;
        }

		public void SetOem(string Text)
		{
			oem.renderer.material.color = Color.gray;
			oem.text = Text;
		}

		public void SetTvName(){

            var tvNameValue = ModuleUtility.ins.CheckMachineInfo();

            // For example, with the default length of 22, a 25-character name keeps its first 22
            // characters and gets ".." appended.
            if (tvNameValue.Length > tvNameLength)
                tvNameValue = tvNameValue.Substring(0, tvNameLength) + TVNAME_END;

            // Builds a rich-text string with an inline quad that uses material 1, sized by
            // tvNameSize, followed by the name in tvNameColor.
            tvName.text = string.Format(TVNAME_FORMAT, tvNameSize, tvNameColor, tvNameValue);
		}

        private void UpdateCurrentTime(string time)
        {
            this.time.text = time;
        }
	}
}
