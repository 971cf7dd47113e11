using UnityEngine;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;

// Call end of game
// Post-Initializion: No
// Deserialization: No
// Clear: No
public class EndGameOC : MonoBehaviour
{
    // Use this for initialization
    void Start () 
    {}

    // Update is called once per frame
    void Update () 
    {
    }
}
