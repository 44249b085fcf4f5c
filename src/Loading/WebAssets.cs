using UnityEngine;

namespace PribeLor.SmartTvLobby.Loading
{
    /// <summary>
    /// Has no behaviour. Start and Update are empty.
    /// </summary>
    public class WebAssets : MonoBehaviour
    {
        // Use this for initialization
        void Start()
        {
            
        }
        
        // Update is called once per frame
        void Update()
        {

        }
    }
}
