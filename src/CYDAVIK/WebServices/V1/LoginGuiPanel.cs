/*
 * Developer login window with fields for a server uri, a login and a password, shown until
 * m_loginStatus becomes LOGIN_OK. Awake restores the fields from PlayerPrefs when all four keys
 * exist. The Login button sets the status to REQUEST_WAS_SENDED and, with remember me on, writes
 * the fields to those keys, while clear empties the fields and deletes the keys. OnClientInit and
 * OnUserLogin turn a success flag into a status, and a successful OnUserLogin is the one that
 * hides the window.
 */
using UnityEngine;
using CYDAVIK.WebServices.V1;
using CYDAVIK.Core.V1.Frameworks.MonoMVC;


namespace CYDAVIK.WebServices.V1
{
  public class LoginGuiPanel : MonoBehaviour
  {
    /// <summary>
    /// The status starts at the enum's default value.
    /// </summary>
    private LoginStatus m_loginStatus;
    private bool m_showPassword = false;


    private Rect windowRect = new Rect(320, 50, 180, 300);

    private string m_uri = "http://qa.test.example";
    private string m_login = "guest@test.example"; 
    private string m_password = "YOUR_PASSWORD";  
    private bool m_rememberMe = true;    


    void OnGUI()
    {
      if (m_loginStatus == LoginStatus.LOGIN_OK) return;
      windowRect = new Rect(Screen.width / 4, Screen.height/8, Screen.width / 2, Screen.height * 3 / 4);
      GUI.Window(17591, windowRect, DoLoginWindow, "Login for developers");
    }

    void DoLoginWindow(int windowID)
    {
      // Rows are 30 px apart; with lineIndex starting at 1, the note label is at y 20 (30 - 10)
      // and the status label at y 60.
      int lineIndex = 1;
      float linethickness = 30;
      float labelThickness = linethickness - 1;


      GUI.Label(new Rect(5, (lineIndex++) * linethickness - 10, windowRect.width - 5, labelThickness + linethickness/2), "NOTE: this window disappear when you will be successfully logged ");
      GUI.Label(new Rect(5, (lineIndex++) * linethickness, windowRect.width - 5, labelThickness), "STATUS: " + m_loginStatus.ToString());


      float leftColumnWidth = 60;   
      GUI.Label(new Rect(5, (lineIndex) * linethickness, leftColumnWidth, labelThickness), "uri");
      // The post-increment keeps the label and its field on one row and moves to the next row only
      // after the field's rect is built.
      m_uri = GUI.TextField(new Rect(leftColumnWidth+10, (lineIndex++) * linethickness, windowRect.width - leftColumnWidth - 20, labelThickness), m_uri);
      
		
      GUI.Label(new Rect(5, (lineIndex) * linethickness, leftColumnWidth, labelThickness), "login");
      m_login = GUI.TextField(new Rect(leftColumnWidth + 10, (lineIndex++) * linethickness, 2 * leftColumnWidth, labelThickness), m_login);
      
      GUI.Label(new Rect(5, (lineIndex) * linethickness, leftColumnWidth, labelThickness), "password");
      Rect passwordEditRect = new Rect(leftColumnWidth + 10, (lineIndex++) * linethickness, 2 * leftColumnWidth, labelThickness);
      // Both branches edit the same string; PasswordField only masks the characters with 'x'.
      if (m_showPassword)
        m_password = GUI.TextField(passwordEditRect, m_password);
      else
        m_password = GUI.PasswordField(passwordEditRect, m_password, 'x');


      m_showPassword = GUI.Toggle(new Rect(leftColumnWidth + 10, (lineIndex++) * linethickness, 2 * leftColumnWidth, labelThickness), m_showPassword, "show password");
      
      
      // The remember-me toggle and the clear button share one row, which advances only when the
      // button's rect is built.
      m_rememberMe = GUI.Toggle(new Rect(leftColumnWidth + 10, (lineIndex) * linethickness, 98, labelThickness), m_rememberMe, "remember me");
      // Clear empties the fields and the stored keys but keeps m_showPassword and m_rememberMe.
      // Returning skips the Login button for this pass.
      if (GUI.Button(new Rect(leftColumnWidth * 3 - 10, (lineIndex++) * linethickness + 2, 40, 20), "clear"))
      {
        m_uri = string.Empty;
        m_login = string.Empty;
        m_password = string.Empty;
        ClearSavedSetting();
        return;
      }


      if (GUI.Button(new Rect(5, (lineIndex++) * linethickness, leftColumnWidth * 2, labelThickness), "Login"))
        SendLoginRequest2();
    }



    private void SendLoginRequest2()
    {
      m_loginStatus = LoginStatus.REQUEST_WAS_SENDED;
      if (m_rememberMe)
        RememberMe();
    }

    private void OnClientInit(bool isSucces)
    {
      m_loginStatus = isSucces ? LoginStatus.SERVER_INIT_IN_PROGRESS : LoginStatus.SERVER_INIT_ERROR;
      Debug.Log("***************** OnClientInit ****************** isSucces =" + isSucces);
    }

    private void OnUserLogin(bool isSucces)
    {
      m_loginStatus = isSucces ? LoginStatus.LOGIN_OK : LoginStatus.LOGIN_ERROR;
      Debug.Log("***************** OnUserLogin ****************** isSucces =" + isSucces);
    }


    void Awake()
    {
      if (HasSavedSetting())
        RestoreLastSetting();
    }


    private bool HasSavedSetting()
    {
      // Restoring needs all four keys. The login key is spelled identically in every method, and
      // changing it in only one place would stop this check from ever succeeding.
      return PlayerPrefs.HasKey("LoginGuiPanel_uri") &&
             PlayerPrefs.HasKey("LoginGuiPanel_loign") &&
             PlayerPrefs.HasKey("LoginGuiPanel_password") &&
             PlayerPrefs.HasKey("LoginGuiPanel_showPassword");

    }

    private void ClearSavedSetting()
    {
      PlayerPrefs.DeleteKey("LoginGuiPanel_uri");
      PlayerPrefs.DeleteKey("LoginGuiPanel_loign");
      PlayerPrefs.DeleteKey("LoginGuiPanel_password");
      PlayerPrefs.DeleteKey("LoginGuiPanel_showPassword");
    }

    private void RestoreLastSetting()
    {
      m_uri         = PlayerPrefs.GetString("LoginGuiPanel_uri");
      m_login       = PlayerPrefs.GetString("LoginGuiPanel_loign");
      m_password    = PlayerPrefs.GetString("LoginGuiPanel_password");
      // The flag is stored with bool.ToString(): "True" has 4 characters and "False" has 5, so a
      // length below 5 reads back as true.
      m_showPassword= PlayerPrefs.GetString("LoginGuiPanel_showPassword").Length < 5;
    }

    private void RememberMe()
    {
      PlayerPrefs.SetString("LoginGuiPanel_uri", m_uri);
      PlayerPrefs.SetString("LoginGuiPanel_loign", m_login);
      PlayerPrefs.SetString("LoginGuiPanel_password", m_password);
      PlayerPrefs.SetString("LoginGuiPanel_showPassword", m_showPassword.ToString());
    }

  }
}
