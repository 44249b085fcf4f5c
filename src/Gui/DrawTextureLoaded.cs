/*
 * A texture element that, in play mode, spawns a loading prefab in front of its screen spot on
 * Awake and destroys it once setImg supplies the image.
 */
using PribeLor.SmartTvLobby.Manager;
using UnityEngine;

namespace PribeLor.SmartTvLobby.Gui {
    public class DrawTextureLoaded : DrawTexture {

        private Transform loading;

        private void Awake() {
            if(Application.isPlaying) {
                // Converts the GUI center to viewport coordinates, flipping y because GUI y grows
                // downward. For example, center (960, 270) on a 1920 by 1080 aspect gives (0.5,
                // 0.75).
                var cam = new Vector3(position.center.x / manager.aspect.width, 1.0f - position.center.y / manager.aspect.height, 0.0f);
                Vector3 worldPos = Camera.mainCamera.ViewportToWorldPoint(cam);
                // Shifts the spawn point one world unit along z.
                worldPos.z += 1.0f;
                loading = (Transform) Instantiate(Core.ins.PrefabNames.GetPrefab(Core.ins.PrefabNames.loading),
                                                  worldPos,
                                                  Quaternion.identity
                                                 );
                loading.parent = gameObject.transform;
            }
        }

        public void setImg(Texture img) {
            image = img;
            if(loading) {
                Destroy(loading.gameObject);
            }
        }

        internal override void Show() {
            base.Show();

            if (loading) 
            {
            }
        }

    }
}
