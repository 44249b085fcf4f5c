/*
 * Base for screens whose wheel textures scroll vertically. Awake gives each wheel a random speed
 * between the min and max fields, and each Update adds that speed to the wheel's texture y offset.
 * SetText fills the labels in order.
 */
using PribeLor.SmartTvLobby.Gui;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent {
    public abstract class WheelRollGui : AnimEvent {

        public DrawTextureWithTexCoords[] wheel;

        public Label[] text;

        public float wheelRollSpeedMin = -0.0025f,
                     wheelRollSpeedMax = -0.01f;

        private float[] wheelRollSpeed;

        /// <summary>
        /// Subclasses that override this must call base.Awake, as Rated does, or Update finds no
        /// speed array.
        /// </summary>
        internal virtual void Awake() {
            wheelRollSpeed = new float[wheel.Length];
            ResetWheelRollSpeed();
        }

        internal virtual void Update() {
            for(int i = 0; i < wheel.Length; i++) {
                // Speeds are added per frame, not per second, so the scroll rate depends on the
                // frame rate.
                wheel[i].texCoords.y += wheelRollSpeed[i];
            }
        }

        public void SetText(params string[] text) {
            for(int i = 0; i < text.Length; i++) {
                this.text[i].text = text[i];
            }
        }

        private void ResetWheelRollSpeed() {
            for(int i = 0; i < wheelRollSpeed.Length; i++) {
                wheelRollSpeed[i] = Random.Range(wheelRollSpeedMin, wheelRollSpeedMax);
            }
        }

    }
}
