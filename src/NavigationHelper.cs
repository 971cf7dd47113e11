/*
 * Public methods meant to be wired to UI events. One plays the sample video through
 * VideoController, one requests the NonMemberHomePage scene by sending a LoadSceneSC command, and
 * one loads a named scene directly, ignoring empty names.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Simple, event-driven navigation helper.
/// </summary>
public class NavigationHelper : MonoBehaviour {

    public void PlaySampleVideo()
    {
        VideoController.Instance.LoadSampleVideoAndPlay();
    }

    public void LoadNMHP()
    {
        LoadSceneSC command = new LoadSceneSC("NonMemberHomePage", null, false);
        CYDAVIK.Core.Synapse.V1.Transmitter.instance.Send(command);
    }

    public void Navigate( string destination )
    {
        if( string.IsNullOrEmpty( destination ) ) {
            Debug.LogError( "No destination provided for this method" );
            return;
        }
        SceneManager.LoadScene( destination );
    }
}
