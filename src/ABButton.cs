/*
 * Draws a bottom-centred "A/B" button, Screen.height/12 tall and twice that wide, that loads the
 * ABSwitcher scene.
 */
using CYDAVIK.Core.V1.Forms;

using UnityEngine;
using UnityEngine.SceneManagement;

public class ABButton : MonoBehaviour
{

    void OnGUI( )
    {
        
        int s = Screen.height / 12;

        if (GUI.Button( new Rect( Screen.width/2 - s, Screen.height -s, s * 2, s ), "A/B" ) )
        {
            SceneManager.LoadScene( "ABSwitcher" );
        }
    }


}
