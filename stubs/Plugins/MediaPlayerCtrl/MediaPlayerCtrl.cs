// Stand-in for the EasyMovieTexture video player MediaPlayerCtrl (not its code): it plays a placeholder clip.
// Load(name) finds the video: an http(s) URL is taken as playable, "file://..." or an absolute path as is,
// anything else under Application.streamingAssetsPath. The clip's length is read from a sidecar text file
// "<video file>.txt" holding seconds (a local video may be that sidecar alone); otherwise it is DefaultSeconds
// (10 s). A local video with neither file puts the player in ERROR. OnReady comes on the frame after Load;
// while PLAYING the position advances with the frame step (unscaled game time), and at the end OnEnd is raised
// (with m_bLoop it starts over instead). Times are in milliseconds, as in the plug-in.
using System.Globalization;
using System.IO;
using UnityEngine;

public class MediaPlayerCtrl : MonoBehaviour
{
    public enum MEDIAPLAYER_STATE { NOT_READY, READY, END, PLAYING, PAUSED, STOPPED, ERROR }
    public delegate void VideoReady();
    public delegate void VideoEnd();

    /// <summary>Length in seconds of a clip that has no sidecar file.</summary>
    public static float DefaultSeconds = 10f;

    public string m_strFileName;
    public bool m_bLoop;
    public VideoReady OnReady;
    public VideoEnd OnEnd;

    MEDIAPLAYER_STATE m_state = MEDIAPLAYER_STATE.NOT_READY;
    int m_duration, m_loadFrame = -1;
    float m_position;

    public void Load(string strFileName)
    {
        UnLoad();
        m_strFileName = strFileName;
        string path = strFileName;
        bool remote = path.StartsWith("http://") || path.StartsWith("https://");
        if (path.StartsWith("file://")) path = path.Substring(7);
        else if (!remote && !Path.IsPathRooted(path)) path = Application.streamingAssetsPath + "/" + path;
        float seconds = DefaultSeconds;
        if (!remote && File.Exists(path + ".txt"))
        {
            if (!float.TryParse(File.ReadAllText(path + ".txt").Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) seconds = DefaultSeconds;
        }
        else if (!remote && !File.Exists(path))
        {
            m_state = MEDIAPLAYER_STATE.ERROR;
            Debug.LogError("MediaPlayerCtrl: cannot open " + path);
            return;
        }
        m_duration = (int)(seconds * 1000f);
        m_loadFrame = Time.frameCount;
        Debug.Log("MediaPlayerCtrl Load " + strFileName + " (" + seconds.ToString(CultureInfo.InvariantCulture) + " s)");
    }

    public void UnLoad()
    {
        m_state = MEDIAPLAYER_STATE.NOT_READY;
        m_loadFrame = -1;
        m_duration = 0;
        m_position = 0f;
    }

    bool Loaded { get { return m_state != MEDIAPLAYER_STATE.NOT_READY && m_state != MEDIAPLAYER_STATE.ERROR; } }

    public void Play()
    {
        if (!Loaded) return;
        if (m_state == MEDIAPLAYER_STATE.END) m_position = 0f;
        m_state = MEDIAPLAYER_STATE.PLAYING;
    }

    public void Pause() { if (m_state == MEDIAPLAYER_STATE.PLAYING) m_state = MEDIAPLAYER_STATE.PAUSED; }

    public void Stop()
    {
        if (!Loaded) return;
        m_state = MEDIAPLAYER_STATE.STOPPED;
        m_position = 0f;
    }

    public int GetDuration() { return Loaded ? m_duration : 0; }
    public int GetSeekPosition() { return (int)m_position; }
    public void SeekTo(int iSeek) { if (Loaded) m_position = Mathf.Clamp(iSeek, 0, m_duration); }
    public MEDIAPLAYER_STATE GetCurrentState() { return m_state; }

    void Update()
    {
        if (m_loadFrame >= 0 && Time.frameCount > m_loadFrame)
        {
            m_loadFrame = -1;
            m_state = MEDIAPLAYER_STATE.READY;
            if (OnReady != null) OnReady();
        }
        if (m_state != MEDIAPLAYER_STATE.PLAYING) return;
        m_position += Time.unscaledDeltaTime * 1000f;
        if (m_position < m_duration) return;
        if (m_bLoop) { m_position = 0f; return; }
        m_position = m_duration;
        m_state = MEDIAPLAYER_STATE.END;
        if (OnEnd != null) OnEnd();
    }
}
