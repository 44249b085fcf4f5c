/*
 * Base class for animated GUI objects. Setting View caches the view and its core, and the
 * protected shortcuts read prefab names, web data, overview button settings and languages from
 * that core. OwnDestroy destroys each listed renderer's material and then the GameObject. The
 * static helpers play a clip forwards from its start or backwards from its end.
 */
using PribeLor.SmartTvLobby.Loading;
using PribeLor.SmartTvLobby.Manager;
using PribeLor.SmartTvLobby.Settings;
using UnityEngine;

namespace PribeLor.SmartTvLobby.AnimEvent
{
    public abstract class AnimEvent : MonoBehaviour
    {
        public Transform[] instanceMaterial;

        protected View view;
        protected Core core;

        public View View
        {
            set
            {
                view = value;
                // Every protected getter reads core, so View must be set before they are used; a
                // null value throws here.
                core = value.core;
            }
        }

        protected ViewPrefabNames PrefabNames
        {
            get { return core.PrefabNames; }
        }

        protected WebData WebData
        {
            get { return core.webData; }
        }

        protected GameOverviewButtons GameOverviewBtns
        {
            get { return core.configs.gameOverviewButtons; }
        }
        protected Languages Languages
        {
            get { return core.configs.languages; }
        }

        protected virtual void OwnDestroy()
        {
            foreach (var trans in instanceMaterial)
            {
                Destroy(trans.renderer.material);
            }
            Destroy(gameObject);
        }

        public static void Backwind(Animation anim, string clipName)
        {
            anim[clipName].speed = -1;
            // With speed -1 the clip runs from its end toward zero; Sample applies that end pose
            // at once, before playback starts.
            anim[clipName].time = anim[clipName].length;
            anim.Sample();
            anim.Play(clipName);
        }

        public static void Backwind(Animation anim)
        {
            Backwind(anim, anim.clip.name);
        }

        public static void Playback(Animation anim, string clipName)
        {
            anim[clipName].speed = 1;
            anim.Play(clipName);
        }

        public static void Playback(Animation anim)
        {
            Playback(anim, anim.clip.name);
        }
    }
}
