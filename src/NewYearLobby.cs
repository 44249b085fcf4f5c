/*
 * Replays the cycle clip whenever the private CycleUp method is invoked.
 */
using UnityEngine;

public class NewYearLobby : MonoBehaviour
{
    public AnimationClip cycleAnim;

    private void CycleUp()
    {
        animation.Play( cycleAnim.name );
    }
}
