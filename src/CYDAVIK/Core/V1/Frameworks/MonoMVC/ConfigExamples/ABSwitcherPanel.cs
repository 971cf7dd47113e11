/*
 * Immediate-mode panel that lists A/B folder names, highlights the one held in
 * Facade.currentFolderNameABtesting and writes a new choice back to it when a button is pressed.
 * Start fills the fixed list of versions that OnGUI walks on each GUI pass, so the list must exist
 * before the first pass. A text field lets any custom folder name be set the same way. Other
 * buttons return to Facade.previousScene or start a config download whose progress and result are
 * written to the log by the three callbacks.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

using CYDAVIK.Core.V1.Forms;
using CYDAVIK.Core.V1.Frameworks.Serialization;


namespace CYDAVIK.Core.V1.Frameworks.MonoMVC.ConfigExamples
{
	public class ABSwitcherPanel : MonoBehaviour 
	{
		private List<string> m_allABversions;
		string customABversion = "initialdocs_custom";
		void OnGUI()
		{
			// The column unit is a sixth of the width and the row height a twelfth of the height;
			// at 1200x720 that is 200 by 60, so buttons are 400 px wide.
			var s = Screen.width/6;
			var l = Screen.height/12;

			// Row index; the last widget in each row bumps it, so every widget drawn before the
			// bump shares that row.
			int counter = 0;

			if(GUI.Button( new Rect( Screen.width - 2*s, l*counter, 2*s, l ), "go to previous scene" ))
			{
				GoToPreviousScene();
			}

			GUI.Label( new Rect( 0, l*counter++, Screen.width - 2*s, l ), "You can swith new AB version using buttons" );

			foreach( var subFolderNameABversion in m_allABversions)
			{
				string defaultString = string.Empty;
				if( subFolderNameABversion == Facade.currentFolderNameABtesting )
				{
					// The tint lasts until it is reset to white at the end of the row, so only the
					// active version is yellow.
					GUI.color = Color.yellow;
				}
				if(GUI.Button( new Rect( 0, l*counter, 2*s, l ), subFolderNameABversion ))
				{
					ChangeABversion( subFolderNameABversion );
				}
				if( subFolderNameABversion == Facade.defaultFolderNameABtesting )
				{
					defaultString += " * default ";
				}
				GUI.Label( new Rect( 2*s+5, l*counter++, 2*s, l ), defaultString );
				GUI.color = Color.white;
			}

			GUI.Label( new Rect(  0, l*counter++, Screen.width, l ), "  or set up custom version here" );
			if( customABversion == Facade.currentFolderNameABtesting )
			{
				GUI.color = Color.yellow;
			}
			customABversion = GUI.TextField( new Rect( 2*s+5, l*counter, 2*s, l ), customABversion );
			if(GUI.Button( new Rect( 0, l*counter++, 2*s, l ), "set custom AB version" ))
			{
				ChangeABversion( customABversion );
			}
			GUI.color = Color.white;

			// Two blank rows separate the server actions from the version list.
			++counter; // pass 
			++counter; // pass 
			GUI.TextField( new Rect( 0, l*counter, 2*s, l ), "hostName" );
			if(GUI.Button( new Rect( 0, l*counter++, Screen.width, l ), "download AB version config from server to SA" ))
			{
				DownloadConfigFiles( customABversion );
			}

			if(GUI.Button( new Rect( 0, l*counter++, Screen.width, l ), "upload AB version config to server from SA (login/pass require)" ))
			{
				UploadConfigFiles( customABversion );
			}
		}

		void GoToPreviousScene()
		{
			SceneManager.LoadScene( Facade.previousScene );
		}

		void ChangeABversion(string abVersion)
		{
			Facade.currentFolderNameABtesting = abVersion;
		}

		void Start () 
		{
			m_allABversions = new List<string>();
			m_allABversions.Add( Facade.defaultFolderNameABtesting );	
			m_allABversions.Add( "initialdocs_a" );	
			m_allABversions.Add( "initialdocs_b" );
			m_allABversions.Add( "initialdocs_children" );
		}

		void DownloadConfigFiles( string customABversion )
		{
			CYDAVIK.WebServices.V1.Network.FilesNetworkModule.UpdateAllConfigFiles( OnProgressAllFilesUpdated, OnAllFilesUpdatedCompleet, OnAllFilesUpdatedFail );
		}

		void UploadConfigFiles( string customABversion )
		{
		}



		public void OnProgressAllFilesUpdated( Point xFilesLoadedFromY )
		{
			Debug.Log( "loaded one file  " + xFilesLoadedFromY.x + " of " + xFilesLoadedFromY.y );
		}

		public void OnAllFilesUpdatedCompleet( Point xFilesLoadedFromY )
		{
			Debug.Log( "falied  file  " + xFilesLoadedFromY.x + " of " + xFilesLoadedFromY.y );
		}

		public void OnAllFilesUpdatedFail( string erorr  )
		{
			Debug.Log( "falied  update all file error=   " + erorr );
		}
	}
}
