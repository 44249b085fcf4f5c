/*
 * Draws both lists of SwitchAccountView in one set of rows: the main menu from manager.mainInfo
 * and the sub list of usernames from manager.accountList. menuText keeps each row's full text
 * alongside menuItem. idx is the focused row, and mainIdx remembers the main-menu position across
 * visits to the sub list. MoveFocus writes the focus back to the manager, as switchType in the
 * main menu and as selectedIdx in the sub list.
 */
#region

using System.Collections.Generic;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Serializable;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace PribeLor.SmartTvLobby.Member {
	public class SwitchAccountUI : MonoBehaviour {
		public Transform nativeItem;
		public Transform itemFocus;

		public Label noData;
		public Label title;
		public Label back;
		public Label selectText;
		public Label content;

		public DrawTextureWithTexCoords selectImg;

		public float itemInterval = 0.55f;
		public float focusOffset = -0.05f;
		public int focusFontSize = 55;
		public int unfocusFontsize = 60;
		public string itemTextColor = "7777";
		public string focusTextColor = "ffff";

		public int itemCount = 10;

		public float contentInterval = 0.35f;
		public int contentCount = 15;

		/// <summary>
		/// Longer texts are cut to menuTextLength - 1 characters plus "..": with 20, a 25-character
		/// name shows as 19 characters and "..", 21 in all.
		/// </summary>
		public int menuTextLength = 20;

		SwitchAccountView manager;

		List<MenuItem> menuItem = new List<MenuItem>();
		List<string> menuText = new List<string>();

		int idx;
		/// <summary>
		/// Restored by ShowMainView and used to choose the sub list's title.
		/// </summary>
		int mainIdx;
		bool isNoData;
		bool isMainView;

		const string TEXT_FORMAT = "<color=#{0}>{1}</color>";

		void Awake() {
			title.text = Core.ins.configs.languages.switchAccountTitle;
			noData.text = Core.ins.configs.languages.purchaseRecordNoData;
			back.text = Core.ins.configs.languages.appKeyBack;
			selectText.text = Core.ins.configs.languages.appKeySelect;
			manager = Core.ins.GetViewManager<SwitchAccountView>(ViewLayer.SwitchAccount);
		}

		void Start() {
			ShowMainView();
		}

		public void ShowMainView() {
			ClearMenuItem();
			isMainView = true;

			// Focus returns to the main entry that opened the sub list.
			idx = mainIdx;

			int count = 0;
			// MoveFocus, ShowContent and ShowSubView treat row n as SwitchAccountType value n, so
			// enumeration order must match the enum.
			foreach (KeyValuePair<SwitchAccountType, SwitchAccountLang> pair in manager.mainInfo) {
				CreateMenuItem(count, pair.Value.menu);
				count++;
				if (count >= itemCount) break;
			}

			noData.enabled = isNoData = false;
			selectText.enabled = selectImg.enabled = itemFocus.renderer.enabled = true;

			title.text = Core.ins.configs.languages.switchAccountTitle;

			// idx already equals the target, so the same row is restyled as focused.
			Focus(idx);
			ShowContent();
		}

		public void ShowSubView(bool isZero) {
			ClearMenuItem();
			isMainView = false;

			if (isZero) {
				// Opening from the main menu starts at the first account; a redraw keeps the
				// selection, clamped to the list. For example, selectedIdx 4 with 3 accounts
				// becomes 2, and with no accounts it becomes 0.
				idx = manager.selectedIdx = 0;
			} else {
				idx = manager.selectedIdx = Mathf.Min(manager.selectedIdx, manager.accountList.Count > 0 ? manager.accountList.Count - 1 : 0);
			}

			for (int i = 0; i < Mathf.Min(manager.accountList.Count, itemCount); i++) {
				CreateMenuItem(i, manager.accountList[i].username);
			}

			// With no accounts the no-data label shows, the focus bar and select hint are hidden,
			// and MoveFocus ignores input.
			noData.enabled = isNoData = manager.accountList.Count == 0;
			itemFocus.renderer.enabled = !isNoData;
			title.text = manager.mainInfo[(SwitchAccountType) mainIdx].menu;

			if (!isNoData) {
				Focus(idx);
			} else {
				selectText.enabled = selectImg.enabled = false;
			}
		}

		public void MoveFocus(Direction direction) {
			if (isNoData) return;

			if (direction == Direction.Up) {
				if (idx == 0) return;
				Focus(idx - 1);
			} else if (direction == Direction.Down) {
				// Down stops at the last row that was built.
				if (idx >= Mathf.Min(menuItem.Count, itemCount) - 1) return;
				Focus(idx + 1);
			}

			// Left and Right leave idx unchanged but still reach here, so they only rewrite the
			// same values.
			if (manager.viewStatus == SwitchAccountStatus.MainView) {
				mainIdx = idx;
				manager.switchType = (SwitchAccountType) mainIdx;
				ShowContent();
			} else {
				manager.selectedIdx = idx;
			}

		}

		void CreateMenuItem(int n, string text) {
			MenuItem item = ((Transform)Instantiate(nativeItem)).GetComponent<MenuItem>();
			// The row whose index equals idx is drawn focused, so idx must be set before rows are
			// created.
			item.SetText(string.Format(TEXT_FORMAT, n == idx ? focusTextColor : itemTextColor, text.Length > menuTextLength ? (text.Substring(0, menuTextLength - 1) + "..") : text));
			item.transform.position = new Vector3(nativeItem.position.x, nativeItem.position.y - itemInterval * n, nativeItem.position.z);
			item.transform.parent = transform;
			menuItem.Add(item);
			menuText.Add(text);
		}

		void ClearMenuItem() {
			foreach (MenuItem item in menuItem) {
				Destroy(item.gameObject);
			}
			menuItem.Clear();
			menuText.Clear();
		}

		void Focus(int target) {
			// Unstyles the row at the current idx, then styles the target row; in the sub list,
			// truncation is applied again from menuText.
			string text = !isMainView && menuText[idx].Length > menuTextLength ? (menuText[idx].Substring(0, menuTextLength - 1) + "..") : menuText[idx];

			menuItem[idx].text.text = string.Format(TEXT_FORMAT, itemTextColor, text);
			menuItem[idx].text.fontSize = unfocusFontsize;
			idx = target;

			text = !isMainView && menuText[idx].Length > menuTextLength ? (menuText[idx].Substring(0, menuTextLength - 1) + "..") : menuText[idx];

			itemFocus.transform.position = new Vector3(itemFocus.transform.position.x, menuItem[idx].transform.position.y + focusOffset, itemFocus.transform.position.z);
			menuItem[idx].text.text = string.Format(TEXT_FORMAT, focusTextColor, text);
			menuItem[idx].text.fontSize = focusFontSize;
		}

		void ShowContent() {
			// idx is cast to the action type to pick the description, so this is meaningful only
			// while the main menu is shown.
			content.text = manager.mainInfo[(SwitchAccountType) idx].content;
		}
	}
}
