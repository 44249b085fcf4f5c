/*
 * At random intervals between timeMin and timeMax seconds, tells one randomly chosen
 * ThemeAnimObject to play its next clip.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Lobby
{
    public class ThemeRandomAnim : MonoBehaviour
    {
        public float timeMin;
        public float timeMax;
        public ThemeAnimObject[] animObjs;
        float nextTime;

        void Start()
        {
            UpdateNextTime();
        }

        void Update()
        {
            if (animObjs.Length == 0)
                return;

            if (Time.time >= nextTime)
            {
                // The integer Random.Range excludes its upper bound, so any index from 0 to Length
                // - 1 can be picked. If the chosen object is still playing, it ignores the call,
                // but the timer is reset anyway.
                animObjs[Random.Range(0, animObjs.Length)].Play();
                UpdateNextTime();
            }
        }

        void UpdateNextTime()
        {
            nextTime = Time.time + Random.Range(timeMin, timeMax);
        }
    }
}
