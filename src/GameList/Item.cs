/*
 * Drives one game tile in the list. It plays the Animation clips for entering, shifting left or
 * right and focusing. It fills the text meshes and rating stars from the content entry at its
 * index in the list for the view's current game type. It then asks ResourseManager for the tile
 * image, with ShowImage as the callback. While the deform flag is set, Update copies the four
 * corner vertices into the mesh every frame. OwnDestroy frees the per-object materials and mesh
 * before destroying the object.
 */
using UnityEngine;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using PribeLor.SmartTvLobby.Loading;

namespace PribeLor.SmartTvLobby.GameList{
public class Item : MonoBehaviour {
	
	// variable /////////////////////////////////////////////////////////////////////////////////////

	private const string TEXTCOLOR_FORMAT = "<color={0}>{1}</color>";

	// Interface	

	public TextMesh gameName;
	public TextMesh gameType;
	public TextMesh ratedText;
	public TextMesh loadFailText;
	
	public GameObject loading;
	public GameObject loadFail;
	
	public float unfocusZ;
	public AnimationClip focus;
	public AnimationClip unfocus;
	public AnimationClip startNormal;
	public AnimationClip leftStart;
	
	public AnimationClip[] startIn;
	public AnimationClip[] toRight;
	public AnimationClip[] toLeft;
	
	public AnimationClip[] leftToRight;
	public AnimationClip[] leftToLeft;

	public string gameNameColor = "#5f5f5fff";
	public string ratedTextColor = "#b45b83ff";
	
	// System
	
	public float focusZ = -1;
	
	public Vector3[] defaultVertices;
	/// <summary>
	/// Corner positions that Update writes into the mesh each frame while deforming;
	/// defaultVertices is the shape EndDeform puts back.
	/// </summary>
	public Vector3 vertice0, vertice1, vertice2, vertice3;
	public Renderer[] fullStar;
	
	private Mesh mesh;
	
	// Logic
	
	private bool deform;
	
	// Container
	
	private Serializable.GameListContent content;
		
	// method /////////////////////////////////////////////////////////////////////////////////////

	// Unity callback
	private void Awake() {
		// Reading MeshFilter.mesh gives this object its own mesh copy, which Update rewrites and
		// OwnDestroy must destroy.
		mesh = transform.GetComponent<MeshFilter>().mesh;
	}

	private void Update() {
		if (!deform) return;
		mesh.vertices = new Vector3[] { vertice0, vertice1, vertice2, vertice3 };
	}
	
	/// <summary>
	/// idx picks both the startIn clip and the content entry, so it must be in range for both.
	/// </summary>
	public void StartInInit(int idx, string name, string typeStr) {
		
		animation.Play(startIn[idx].name);
		OwnInit(idx, name, typeStr);
		
	}
	
	public void StartNormalInit(int idx, string name, string typeStr) {
		
		animation.Play(startNormal.name);
		OwnInit(idx, name, typeStr);
		
	}
	
	public void LeftStartInit(int idx, string name, string typeStr) {

		animation.Play(leftStart.name);
		OwnInit(idx, name, typeStr);
		
	}
	
	public void Focus() {
		animation.Play(focus.name);
	}
	
	public void Unfocus() {
		animation.Play(unfocus.name);
	}
	
	public void ToLeft(int idx) {
		animation.Play(toLeft[idx].name);
	}
	
	public void ToRight(int idx) {
		animation.Play(toRight[idx].name);
	}
	
	public void LeftToRight(int idx) {
		animation.Play(leftToRight[idx].name);
	}
	
	public void LeftToLeft(int idx) {
		animation.Play(leftToLeft[idx].name);
	}
	
	private void StartDeform() {
		deform = true;
	}
	
	private void EndDeform() {
		deform = false;
		// The mesh is reset only if the first leftToRight clip is still playing; otherwise the
		// last written vertices stay.
		if (animation.IsPlaying(leftToRight[0].name)) mesh.vertices = defaultVertices;
	}
	
	private void FocusPosition() {
		ChangePosZ(focusZ);
	}
	
	private void UnfocusPosition() {
		ChangePosZ(unfocusZ);
	}

	// Public Method
	public void OwnDestroy() {
		// Each renderer.material access makes a per-object material instance, so every one is
		// destroyed along with the mesh.
		Destroy(renderer.material);
		Destroy(mesh);
		Destroy(gameName.renderer.material);
		Destroy(gameType.renderer.material);
		Destroy(loadFailText.renderer.material);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Before OwnInit has set content there is nothing to reload.
	/// </summary>
	public void resetImg(){
		if(content==null){
			return;
		}
		loadFail.SetActive(false);
		loading.SetActive(true);
		ResourseManager.ins.loadImg(ImageType.GameList,
									content.id,
		                            content.imageVersion,
		                            content.imageUrl,
		                            ShowImage, false, 0);
	}

	// Private Method
	private void ChangePosZ(float z) {
		Vector3 pos = transform.localPosition;
		pos.z = z;
		transform.localPosition = pos;
	}

	private void OwnInit(int idx, string name, string typeStr) {
		
		gameName.text = string.Format(TEXTCOLOR_FORMAT, gameNameColor, name);
		gameType.text = typeStr;
		ratedText.text = string.Format(TEXTCOLOR_FORMAT, ratedTextColor, Core.ins.configs.languages.ratedText);
		loadFailText.text = Core.ins.configs.languages.imageLoadFail;
		
		content = Core.ins.webData.gamelist[Core.ins.GetViewManager<GameListView>(ViewLayer.GameList).type].list[idx];
		// A rating of 0 is replaced with a random whole number from 50 to 99 and written back into
		// the shared entry, so it stays the same the next time this entry is shown.
		if(content.rated == 0){
			content.rated = Random.Range(50,100);
		}
		for(int i =0;i<fullStar.Length;i++){
			// Star i lights when i*20 is below the rating. For example, rated 65 lights stars 0 to
			// 3 (0, 20, 40, 60), and star 4 (80) stays off.
			fullStar[i].enabled = i*20<content.rated;
		}
		ResourseManager.ins.loadImg(ImageType.GameList,
									content.id,
		                            content.imageVersion,
		                            content.imageUrl,
		                            ShowImage, false, 0);
		
	}

	private void ShowImage(Texture image, params object[] args){
		
		// 防呆：確認該Item 沒有被刪除
		if (this == null) return;
				
		if (image != null) {
			renderer.material.mainTexture = image;
		} else {
			
			GameListView viewManager = Core.ins.GetViewManager<GameListView>(ViewLayer.GameList);
			bool inLeftList = viewManager.InLeftList(this);
			
			Color newColor = loadFailText.renderer.material.color;
			// For a tile in the left list, the failure text is made fully transparent; for other
			// tiles it is fully opaque.
			newColor.a = inLeftList ? 0 : 1;
			loadFailText.renderer.material.color = newColor;
			
			loadFail.SetActive(true);
		}

		// The spinner is hidden whether or not the load succeeded.
		if (loading != null) loading.SetActive(false);
	
	}

}

}
