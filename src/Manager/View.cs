/*
 * Base class for every screen controller. Core calls StartView, Next and Previous, and the
 * optional hooks default to doing nothing. The properties forward to Core's configs and services.
 * ShowLoading and HideLoading block remote and touch input while a full-screen loading icon is up.
 * A regained application focus is passed to OnFocus on the next Update.
 */
#region

using PribeLor.SmartTvLobby.AnimEvent;
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

#endregion

namespace PribeLor.SmartTvLobby.Manager {
	public abstract class View : MonoBehaviour {
		public Core core;

		public ViewLayer previousView;
		public ViewLayer nextView;

		protected Transform loading;

		protected bool isFocus;

		protected AllLoadEnd OnAllLoadEnd;
		protected delegate void AllLoadEnd();

		protected ViewPrefabNames PrefabNames {
			get { return core.PrefabNames; }
		}

		protected Languages Languages {
			get { return core.configs.languages; }
		}

		protected WebDataKey Keys {
			get { return core.configs.webDataKeys; }
		}

		protected WebData WebData {
			get { return core.webData; }
		}

		protected WebImages WebImages {
			get { return core.webImages; }
		}

		protected LogMsg Log {
			get { return core.configs.logMessage; }
		}

		public abstract void StartView();

		public abstract void Next();

		public abstract void Previous();

		public virtual void Control(Direction direction) {
		}

		public virtual void Exec() {
		}

		public virtual void ClearView() {
		}

		public virtual void SetInts(int[] ints) {
		}

		public virtual void SetBool(params bool[] bools) {
		}

		public virtual void SetString(string[] strings) {
		}

		public virtual void ShowViewDebug() {
		}

		public virtual void ShowViewDebug(KeyCode keyCode) {
			// Logs the layer Core currently shows, which need not be this view.
			Core.Log(string.Format("ViewLayer: {0} KeyCode: {1}", core.currentView, keyCode), LogType.Warning);
		}

		/// <summary>
		/// Clones the prefab, takes its T component and gives it a back-reference to this view.
		/// </summary>
		protected T InstantiateAnimEvent<T>(Transform prefab) where T : AnimEvent.AnimEvent {
			T viewObj = ((Transform) Instantiate(prefab)).GetComponent<T>();
			viewObj.View = this;
			return viewObj;
		}

		protected void ShowLoading() {
			// A second call while the icon is up is ignored, so at most one overlay exists;
			// HideLoading restores input even if none was shown.
			if (loading) return;
			core.canControl = false;
			core.touchController.touchCanControl = false;
			loading = (Transform) Instantiate(PrefabNames.GetPrefab(PrefabNames.loadingIconFullScreen));
		}

		protected void HideLoading() {
			core.canControl = true;
			core.touchController.touchCanControl = true;
			if (loading) Destroy(loading.gameObject);
		}

		protected virtual void OnApplicationFocus(bool isfocus) {
			// Only gaining focus is recorded; losing it leaves the flag unchanged.
			if (isfocus) isFocus = true;
		}

		/// <summary>
		/// OnFocus runs once per regained focus, on the frame after the callback. A subclass
		/// overriding Update must call this base method, or OnFocus never runs.
		/// </summary>
		protected virtual void Update() {
			if (isFocus) {
				isFocus = false;
				OnFocus();
			}
		}

		protected virtual void OnFocus() {
		}

		public virtual void JumpToGameOverview(ViewLayer currentView, string gameId) {
			Debug.Log(string.Format("{0} JumpToGameOverview gameId:{1}", currentView, gameId));
		}
	}
}
