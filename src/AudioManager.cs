/*
 * Plays the button and event effects and keeps one of two looping music tracks running. The
 * MusicType setter stops the other track and starts the chosen one. Update polls EnableMusic every
 * frame: it restarts the current track when music is on and silences both tracks when it is off.
 * PlayEffect also returns without playing while EnableMusic is off, so one flag mutes effects and
 * music alike.
 */
using UnityEngine;

public enum MusicType
{
	MusicGame,
	MusicRole
}

// Plays the effects and the music. Both follow LocalDatalManager.EnableMusic.
public class AudioManager : MonoBehaviour
{
	public static AudioManager Instance = null;

	public AudioSource BtnEffect;

	public AudioSource BestEffect;

	public AudioSource GachaOutEffect;

	public AudioSource GiftOutEffect;

	public AudioSource CameraEffect;

	public AudioSource GameMusic;

	public AudioSource RoleMusic;

	private MusicType m_MusicType = MusicType.MusicGame;

	public MusicType MusicType
	{
		get { return m_MusicType; }
		set
		{
			m_MusicType = value;
			// The track not chosen is stopped first, so at most one music source plays after a
			// switch. The chosen one is started only if idle, so setting the current type again
			// does not restart it from the beginning.
			GetMusic(value == MusicType.MusicGame ? MusicType.MusicRole : MusicType.MusicGame).Stop();
			AudioSource music = GetMusic(value);
			if(LocalDatalManager.Instance.EnableMusic && !music.isPlaying)
				music.Play();
		}
	}

	void Awake ()
	{
		if(Instance != null)
		{
			Debug.LogError("More than one AudioManager found in the scene");
			return;
		}

		Instance = this;
	}

	void Update ()
	{
		// The settings toggle and the video ads switch EnableMusic; the music follows it here.
		if(LocalDatalManager.Instance.EnableMusic)
		{
			// Polling every frame restarts the current track whenever it has stopped, for instance
			// after EnableMusic turns back on.
			AudioSource music = GetMusic(m_MusicType);
			if(!music.isPlaying)
				music.Play();
		}
		else
		{
			GameMusic.Stop();
			RoleMusic.Stop();
		}
	}

	private AudioSource GetMusic(MusicType type)
	{
		// Any value other than MusicRole maps to GameMusic.
		return type == MusicType.MusicRole ? RoleMusic : GameMusic;
	}

	public void PlayEffect(AudioSource effect, bool restart = true)
	{
		if(!LocalDatalManager.Instance.EnableMusic)
			return;

		// With restart false a sound still playing is left to finish (repeated land contacts).
		if(!restart && effect.isPlaying)
			return;

		effect.Play();
	}

	public void StopEffect(AudioSource effect)
	{
		effect.Stop();
	}

	public void PlayBtnEffect()
	{
		PlayEffect(BtnEffect);
	}

	public void PlayBestEffect()
	{
		PlayEffect(BestEffect);
	}

	public void PlayGachaOutEffect()
	{
		PlayEffect(GachaOutEffect);
	}

	public void PlayGiftOutEffect()
	{
		PlayEffect(GiftOutEffect);
	}

	public void PlayCameraEffect()
	{
		PlayEffect(CameraEffect);
	}
}
