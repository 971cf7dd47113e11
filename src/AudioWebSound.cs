/*
 * Loads an audio clip by relative link through the web services wrapper and passes it to the audio
 * player controller. SetInfo must run first, because it builds the WebSoundInfo that LoadSound,
 * the load callbacks, CanPlaySound and PlaySound all read. CanPlaySound drives lazy loading: its
 * first call starts the request, later calls wait for the load, and the load callback plays the
 * clip when playWhenLoaded is set. timeWhenFinished blocks a new start until the current clip's
 * length has passed.
 */
using UnityEngine;

public class WebSoundInfo
{
	public bool isIndependant;
	public string relativeLink;
	public System.Action<WebSound> OnPlayStarted;
	public System.Action<WebSound> OnLoaded;
	public System.Action<WebSound> OnLoadFailed;
	public System.Action OnPlayFinished;
	public bool loadOnAwake;
	public bool playWhenLoaded;
}

public class WebSound
{
	private WebSoundInfo webSoundInfo { get; set; }
	private bool isRequestSent { get; set; }

	private bool isSoundLoaded { get; set; }

	private AudioClip m_audioClip;

	/// <summary>
	/// Game time at which the last started clip ends; the starting value of -1 lets the first
	/// CanPlaySound pass the replay check.
	/// </summary>
	private float timeWhenFinished = -1;

	public void SetInfo(string relativeLink, bool loadOnAwake = true, bool playWhenLoaded = true, bool isIndependant = false, 
		System.Action<WebSound> OnPlayStarted = null,
		System.Action<WebSound> OnLoaded = null, System.Action<WebSound> OnLoadFailed = null, System.Action OnPlayFinished = null)
	{
		webSoundInfo = new WebSoundInfo();
		webSoundInfo.isIndependant = isIndependant;
		webSoundInfo.loadOnAwake = loadOnAwake;
		webSoundInfo.playWhenLoaded = playWhenLoaded;
		webSoundInfo.relativeLink = relativeLink;
		webSoundInfo.OnPlayStarted = OnPlayStarted;
		webSoundInfo.OnLoaded = OnLoaded;
		webSoundInfo.OnLoadFailed = OnLoadFailed;
		webSoundInfo.OnPlayFinished = OnPlayFinished;
	}

	public void LoadSound()
	{
		if (webSoundInfo != null)
		{
			// Set before the request goes out, so a CanPlaySound call made while the download is
			// pending does not send a second request.
			isRequestSent = true;
			CYDAVIK.WebServices.V1.WebServicesWrapper.instance.GetAsset<AudioClip>(new CYDAVIK.WebServices.V1.LoadWebAssetRequest<AudioClip>()
			{
				m_url = webSoundInfo.relativeLink,
				m_callback = OnSoundLoaded
			});
		}
		else Debug.LogError("WebSoundInfo = null");
	}

	private void OnSoundLoaded (bool success, AudioClip clip, CYDAVIK.WebServices.V1.LoadWebAssetRequest<AudioClip> request)
	{
		if (!success || clip == null) { OnSoundLoadFailed("asset load failed"); return; }

		if (webSoundInfo.OnLoaded != null) webSoundInfo.OnLoaded(this);

		m_audioClip = clip;

		if (webSoundInfo.playWhenLoaded) PlaySound();
		isSoundLoaded = true;
	}

	private void OnSoundLoadFailed(string msg)
	{
		if (webSoundInfo.OnLoadFailed != null) webSoundInfo.OnLoadFailed(this);

		Debug.LogError("SOund not found relativeLink = " + webSoundInfo.relativeLink + "  msg = " + msg);
	}

	public bool CanPlaySound()
	{
		if (Time.time < timeWhenFinished)
		{
			Debug.LogWarning("StartPlaySound twice is not allowed!");
			return false;
		}

		if (webSoundInfo == null)
		{
			Debug.LogError("WebSoundInfo=null");
			return false;
		}

		// Nothing requested yet: start loading and let OnSoundLoaded play the clip when it
		// arrives; this call still returns false.
		if (!isRequestSent)
		{
			webSoundInfo.loadOnAwake = true;
			webSoundInfo.playWhenLoaded = true;
			LoadSound();
			return false;
		}

		// Request pending: flag the clip to play as soon as it arrives.
		if (!isSoundLoaded)
		{
			webSoundInfo.playWhenLoaded = true;
			return false;
		}

		return true;
	}
	public void PlaySound(AudioClip clip = null)
	{
		if (clip != null) m_audioClip = clip;

		// Needs a clip, either loaded or passed in. Example: a 2.5 s clip started at Time.time 10
		// gives 12.5, and CanPlaySound returns false until then.
		timeWhenFinished = Time.time + m_audioClip.length;

		if (webSoundInfo.isIndependant)
		{
			CYDAVIK.Core.V1.Audio.AudioPlayerController.instance.PlayIndependantSound(m_audioClip, webSoundInfo.OnPlayFinished);
		}
		else
		{
			CYDAVIK.Core.V1.Audio.AudioPlayerController.instance.PlayDependantSound(m_audioClip, webSoundInfo.OnPlayFinished);
		}

		if (webSoundInfo.OnPlayStarted != null) webSoundInfo.OnPlayStarted(this);
	}
}
