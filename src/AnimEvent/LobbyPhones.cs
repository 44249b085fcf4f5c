/*
 * Shows the phones connected to the lobby as a row of icons, where each device slot id selects the
 * icon at that index. LobbyPhones.Init lays out already-connected devices without animation, or
 * plays its own animation when none are connected. ShowDevice later animates and announces a newly
 * joined phone, and HideDevice hides one. Android devices are labeled by model and all others by
 * name, with labels cut to a short length.
 */
using UnityEngine;

using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using System.Collections.Generic;
using PribeLor.SmartTvLobby.Serializable;
using System;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    /// <summary>
    /// One phone slot: a mesh icon chosen by OS, a short text label and a loading marker.
    /// </summary>
    public class LobbyPhoneIcon : MonoBehaviour
    {
        private const int TEXT_LENGTH = 8;
        private const string TEXT_END = "..";

        public LobbyPhones mControl;

        public MeshFilter icon;
        public TextMesh phoneText;
        public Transform loading;

        public Color textColor;

        private void Awake()
        {
            phoneText.renderer.material.color = textColor;
        }

        /// <summary>
        /// Fills and activates the slot without playing its animation; Show adds the animation for
        /// a phone that joins later.
        /// </summary>
        public void Init( DeviceHolder holder, Mesh mesh )
        {
            icon.mesh = mesh;

            string name = holder.os == LobbyPhones.OS_ANDROID ? holder.model : holder.name;
            
            // The length is measured in bytes of the default encoding, not in characters.
            // Multibyte names are cut at byte 8, and a character split there is dropped.
            Byte[] buff = System.Text.Encoding.Default.GetBytes( name );
            // For example, "Mobile Phone" is 12 bytes, so it becomes "Mobile P..".
            phoneText.text = ( buff.Length <= TEXT_LENGTH ) ? name : System.Text.Encoding.Default.GetString( buff, 0, TEXT_LENGTH ).TrimEnd( '\uFFFD' ) + TEXT_END;

            gameObject.SetActive( true );
        }

        public void Show( DeviceHolder holder, Mesh mesh )
        {
            Init( holder, mesh );
            animation.Play();
        }

        public void Hide()
        {
            gameObject.SetActive( false );
        }

        private void ShowLoading()
        {
            loading.renderer.enabled = true;
            loading.animation.Play();
        }

        private void HideLoading()
        {
            loading.renderer.enabled = false;
            loading.animation.Stop();
        }

        private void ShowInfo()
        {
            Debug.Log( string.Format( "Show information :\ntime:{0}\nicon rotation:{1}\nicon scale:{2}\nicon mesh:{3}\ntext position{4}\nactive self:{5}\nactive hierarchy:{6}",
                animation[ animation.clip.name ].time,
                icon.transform.rotation,
                icon.transform.localScale,
                icon.mesh.name,
                phoneText.transform.position,
                gameObject.activeSelf,
                gameObject.activeInHierarchy ) );
        }
    }

	public class LobbyPhones : MonoBehaviour
	{
        public const string OS_ANDROID = "Android";

        public TextMesh textSearchPhone;
        public TextMesh textGetPhone;

        public AnimationClip textGetPhoneAnim;

        public Mesh iphoneMesh;
        public Mesh androidMesh;

		public LobbyPhoneIcon[] icons;
        
        /// <summary>
        /// White with zero alpha, so both texts start invisible; ShowDevice sets the search text
        /// back to this.
        /// </summary>
        Color initColor = new Color( 1f, 1f, 1f, 0f );

        Languages lang;

        void Awake()
        {
            textSearchPhone.renderer.material.color = initColor;
            textGetPhone.renderer.material.color = initColor;
        }

        /// <summary>
        /// Keeps lang for ShowDevice, so Init must come first. Dictionary keys are slot ids matched
        /// to icon indices, so keys at or beyond icons.Length are never shown.
        /// </summary>
        public void Init( Dictionary<int, DeviceHolder> devices, Languages lang )
        {
            this.lang = lang;
            textSearchPhone.text = lang.lobbySearchPhone;

            if ( devices.Count == 0 )
            {
                for ( int i = 0; i < icons.Length; ++i )
                {
                    icons[ i ].gameObject.SetActive( false );
                }

                // With no devices, every icon is hidden and the component's default animation
                // plays.
                animation.Play();
            }
            else
            {
                for ( int i = 0; i < icons.Length; ++i )
                {
                    if ( devices.ContainsKey( i ) )
                    {
                        icons[ i ].Init( devices[ i ], devices[ i ].os == OS_ANDROID ? androidMesh : iphoneMesh );
                    }
                    else
                    {
                        icons[ i ].gameObject.SetActive( false );
                    }
                }
            }
        }

        public void ShowDevice( int id, DeviceHolder holder )
        {
            textSearchPhone.renderer.material.color = initColor;
            textGetPhone.text = string.Format( lang.lobbyGetPhone, holder.os == OS_ANDROID ? holder.model : holder.name );
            
            // Rewinding before Play restarts the announcement from its beginning even if it is
            // already running.
            animation.Rewind( textGetPhoneAnim.name );
            animation.Play( textGetPhoneAnim.name );

            // id must be a valid icon index.
            icons[ id ].Show( holder, holder.os == OS_ANDROID ? androidMesh : iphoneMesh);
        }

        public void HideDevice( int id )
        {
            icons[ id ].Hide();
        }
	}
}
