/*
 * Locks the screen to portrait or to landscape: the allowed rotations are set and the screen is
 * turned. FinishedChangingOrientation is false from the request until the screen reports the asked
 * orientation. The instance is made and kept across scenes on first use.
 */
using UnityEngine;

namespace BribeRex.Utility.V1
{
	public class OrientationManager : MonoBehaviour
	{
		private static OrientationManager m_instance;

		private bool m_portrait;
		private bool m_finishedChangingOrientation = true;

		public static OrientationManager Instance
		{
			get
			{
				if (m_instance == null)
				{
					GameObject holder = new GameObject("OrientationManager");
					DontDestroyOnLoad(holder);
					m_instance = holder.AddComponent<OrientationManager>();
				}
				return m_instance;
			}
		}

		public bool FinishedChangingOrientation
		{
			get { return m_finishedChangingOrientation; }
		}

		public void AllowPortraitOrientationOnly()
		{
			Screen.autorotateToLandscapeLeft = false;
			Screen.autorotateToLandscapeRight = false;
			Screen.autorotateToPortrait = true;
			Screen.autorotateToPortraitUpsideDown = true;
			ChangeOrientation(true, ScreenOrientation.Portrait);
		}

		public void AllowLandscapeOrientationOnly()
		{
			Screen.autorotateToPortrait = false;
			Screen.autorotateToPortraitUpsideDown = false;
			Screen.autorotateToLandscapeLeft = true;
			Screen.autorotateToLandscapeRight = true;
			ChangeOrientation(false, ScreenOrientation.LandscapeLeft);
		}

		private void ChangeOrientation(bool portrait, ScreenOrientation orientation)
		{
			m_portrait = portrait;
			m_finishedChangingOrientation = false;
			Screen.orientation = orientation;
			Update();
		}

		private void Update()
		{
			if (!m_finishedChangingOrientation)
			{
				m_finishedChangingOrientation = (Screen.height > Screen.width) == m_portrait;
			}
		}
	}
}
