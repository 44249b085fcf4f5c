/*
 * Plays the logo sound and the fade-out clip, and on End moves the view on before destroying
 * itself.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
	public class Logo : AnimEvent 
	{
		public AnimationClip fadeOut;

		private void PlaySound()
		{
			core.PlayAudio( Settings.AudioName.PribelorLogo );
		}

		private void FadeOut()
		{
			animation.Play( fadeOut.name );
		}

		private void End()
		{
			view.Next();
			OwnDestroy();
		}
	}
}
