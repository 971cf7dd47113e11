/*
 * IMGUI panel of numbered difficulty buttons. A click runs SetLevelDifficultyIC with the
 * zero-based level, and the SetLevelDifficultyOC handler stores both the current level and the
 * level count that sizes the window. Awake sets the static instance and starts the count at 4
 * until the first command arrives.
 */
using UnityEngine;
using CYDAVIK.Core.V1.Utils;

namespace CYDAVIK.Core.V1.Frameworks.MonoMVC
{
    public class ChangeLevelDifficultyPanel : MonoBehaviour, IMonoListener<SetLevelDifficultyOC>
    {

        private static ChangeLevelDifficultyPanel m_instance;

        public static ChangeLevelDifficultyPanel instance{
            get {
                return m_instance;
            }
        }

        public int currentLevelDifficulty{
            get;
            set;
        }

        public int maxLevelDifficulty{
            get;
            set;
        }

        void Awake ()
        {
            m_instance = this;
            maxLevelDifficulty = 4;
        }

        public Rect windowRect = new Rect(320, 50, 180, 300);

        void OnGUI()
        {

            // Width grows with the count at 30 px per button plus 10, so four levels give a 130 px
            // window pinned to the bottom 80 px of the screen.
            windowRect = new Rect(0, Screen.height - 80, maxLevelDifficulty * 30 + 10, 80);
            GUI.Window(414, windowRect, DoMyWindow, string.Empty);

        }

        void DoMyWindow(int windowID)
        {
            GUI.Label(new Rect(5, 17, windowRect.width - 5, 30), "Select Level Difficulty");

            for (int difficulty=0;difficulty<maxLevelDifficulty;difficulty++){
                GUI.color = (difficulty == currentLevelDifficulty)?Color.yellow:Color.white;
                // Labels are one-based while the value sent is zero-based, so the button "3" sends
                // 2; the current level's button is tinted yellow.
                if (GUI.Button (new Rect (5 + difficulty*30, 45, 30, 30), (difficulty+1).ToString())) {
                    Facade.instance.Run (new SetLevelDifficultyIC (difficulty));
                }
            }


        }

        public float HandleOC (SetLevelDifficultyOC command)
        {
            currentLevelDifficulty = command.levelDifficulty;
            // The count from the command replaces the starting value of 4 and sets how many
            // buttons are drawn from the next frame on.
            maxLevelDifficulty = command.countLevelDifficulty;
            return 0;
        }
    }
}
