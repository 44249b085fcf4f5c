/*
 * Draws the purchase record screen from PurchaseRecordView.contents. The left column shows item
 * names, up to itemCount rows, and the right column shows the detail lines of the focused item, up
 * to contentCount lines. Awake fills the labels and finds the manager. Start builds the rows or
 * shows the no-data label. Move shifts focus, which restyles the rows with rich-text color and
 * font size and rebuilds the detail lines.
 */
#region

using System.Collections.Generic;
using PribeLor.SmartTvLobby.Gui;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;
using Object = UnityEngine.Object;

#endregion

namespace PribeLor.SmartTvLobby.Member {
	public class RecordUI : MonoBehaviour {
		public Transform nativeItem;
		public Transform nativeContent;
		public Transform itemFocus;

		public Label noData;
		public Label back;
		public Label title;

		/// <summary>
		/// Vertical step between rows: row i sits at nativeItem.y - itemInterval * i, so row 3 is
		/// 1.65 units below the template.
		/// </summary>
		public float itemInterval = 0.55f;
		/// <summary>
		/// Added to the focused row's y to place the focus bar.
		/// </summary>
		public float focusOffset = -0.05f;
		public int focusFontSize = 55;
		public int unfocusFontsize = 60;
		/// <summary>
		/// Hex codes placed after '#' in TEXT_FORMAT for unfocused and focused rows.
		/// </summary>
		public string itemTextColor = "7777";
		public string focusTextColor = "ffff";

		/// <summary>
		/// Caps the rows; content entries past this count cannot be reached.
		/// </summary>
		public int itemCount = 10;

		public float contentInterval = 0.35f;
		public int contentCount = 15;

		PurchaseRecordView manager;

		List<MenuItem> menuItem = new List<MenuItem>();
		List<TextMesh> contentText = new List<TextMesh>();

		/// <summary>
		/// Index into both menuItem and manager.contents; they line up because rows are created
		/// from content 0 upward.
		/// </summary>
		int idx;
		bool isNoData;

		const string TEXT_FORMAT = "<color=#{0}>{1}</color>";

		void Awake() {
			noData.text = Core.ins.configs.languages.purchaseRecordNoData;
			back.text = Core.ins.configs.languages.appKeyBack;
			title.text = Core.ins.configs.languages.purchaseRecordTitle;
			manager = Core.ins.GetViewManager<PurchaseRecordView>(ViewLayer.PurchaseRecord);
		}

		void Start() {
			// With no contents, no rows are built, the focus bar is hidden, and isNoData makes
			// Move do nothing.
			if (manager.contents.Count <= 0) {
				noData.enabled = isNoData = true;
				itemFocus.renderer.enabled = false;
				return;
			}

			noData.enabled = isNoData = false;
			itemFocus.renderer.enabled = true;

			for (int i = 0; i < Mathf.Min(manager.contents.Count, itemCount); i++) {
				MenuItem item = ((Transform) Instantiate(nativeItem)).GetComponent<MenuItem>();
				// idx starts at 0, so the first row is drawn focused.
				item.SetText(string.Format(TEXT_FORMAT, i == 0 ? focusTextColor : itemTextColor, manager.contents[i].itemName));
				item.transform.position = new Vector3(nativeItem.position.x, nativeItem.position.y - itemInterval * i, nativeItem.position.z);
				item.transform.parent = transform;
				menuItem.Add(item);
			}

			itemFocus.transform.position = new Vector3(itemFocus.transform.position.x, menuItem[0].transform.position.y + focusOffset, itemFocus.transform.position.z);
			menuItem[0].text.fontSize = focusFontSize;
			ShowContent();
		}

		public void Move(Direction direction) {
			if (isNoData) return;

			if (direction == Direction.Up) {
				if (idx == 0) return;
				MoveForcus(false);
			} else if (direction == Direction.Down) {
				// Stops at the last visible row: with 12 contents and itemCount 10, idx goes no
				// higher than 9.
				if (idx >= Mathf.Min(manager.contents.Count, itemCount) - 1) return;
				MoveForcus(true);
			}
		}

		/// <summary>
		/// Destroys the previous detail lines, then builds up to contentCount new ones; line i sits
		/// contentInterval * i below the template.
		/// </summary>
		void ShowContent() {
			foreach (TextMesh old in contentText) {
				Destroy(old.gameObject);
			}

			contentText.Clear();

			for (int i = 0; i < Mathf.Min(manager.contents[idx].data.Length, contentCount); i++) {
				TextMesh line = ((Transform) Instantiate(nativeContent)).GetComponent<TextMesh>();
				line.text = manager.contents[idx].data[i];
				line.transform.position = new Vector3(nativeContent.position.x, nativeContent.position.y - contentInterval * i, nativeContent.position.z);
				line.transform.parent = transform;
				// Activating the clone makes it show even if the template object is inactive.
				line.gameObject.SetActive(true);
				contentText.Add(line);
			}
		}

		/// <summary>
		/// Restores the old row's color and size, moves idx one step, moves the focus bar, styles
		/// the new row and refreshes the details. Move has already checked the bounds.
		/// </summary>
		void MoveForcus(bool isDown) {
			menuItem[idx].text.text = string.Format(TEXT_FORMAT, itemTextColor, manager.contents[idx].itemName);
			menuItem[idx].text.fontSize = unfocusFontsize;

			idx += isDown ? 1 : -1;

			itemFocus.transform.position = new Vector3(itemFocus.transform.position.x, menuItem[idx].transform.position.y + focusOffset, itemFocus.transform.position.z);
			menuItem[idx].text.text = string.Format(TEXT_FORMAT, focusTextColor, manager.contents[idx].itemName);
			menuItem[idx].text.fontSize = focusFontSize;
			ShowContent();
		}
	}
}
