/*
 * Shows nothing of its own: StartView goes straight on to nextView, Previous goes to previousView,
 * and SetInts ignores its argument.
 */
using UnityEngine;

namespace PribeLor.SmartTvLobby.Manager
{
    public class ActivitiesView: View
    {
        public override void StartView()
        {
            Next();
        }

        public override void Next()
        {
            core.ToView(nextView);
        }

        public override void Previous()
        {
            core.ToView(previousView);
        }

        public override void SetInts(int[] ints)
        {
         
        }
		
    }

}
