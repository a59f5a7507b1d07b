/*
 * Owns the game's audio. It creates child AudioSources for music, effects and voice, and keeps
 * volume settings in a data object saved to PlayerPrefs. It applies those settings through exposed
 * AudioMixer parameters or, when no mixer is assigned, by scaling each source's volume. Master
 * volume and the on/off switch act on AudioListener.volume, and changes persist only when Save is
 * called.
 */
using System;
using UnityEngine;
using UnityEngine.Audio;
using WelbeVel;
using WelbeVel.Serialize;

public class AudioManager : Singleton<AudioManager>
{
	[Serializable]
	public class AudioManagerData
	{
		public bool audioEnable = true;
		public float masterVolume = 1f;
		public float fxVolume = 1f;
		public float voiceVolume = 1f;
		public float musicVolume = 1f;
	}
	public enum AudioType
	{
		FX,
		Voice
	}
	public bool audioEnable
	{
		get
		{
			return this.audioData.audioEnable;
		}
	}
	public float masterVolume
	{
		get
		{
			return this.audioData.masterVolume;
		}
		// The value is clamped to 0..1 before it is stored. While audio is disabled only the
		// stored value changes, and the listener stays at 0 until SetAudioActive(true) applies it.
		set
		{
			float volume = Mathf.Clamp01(value);
			this.audioData.masterVolume = volume;
			if (this.audioEnable)
			{
				AudioListener.volume = volume;
			}
		}
	}
	public float fxVolume
	{
		get
		{
			return this.audioData.fxVolume;
		}
		// The mixer receives a clamped level, but the stored value is kept as given.
		set
		{
			this.SetVolumeMixer("FX", value);
			this.audioData.fxVolume = value;
		}
	}
	public float voiceVolume
	{
		get
		{
			return this.audioData.voiceVolume;
		}
		set
		{
			this.SetVolumeMixer("Voice", value);
			this.audioData.voiceVolume = value;
		}
	}
	public float musicVolume
	{
		get
		{
			return this.audioData.musicVolume;
		}
		set
		{
			this.SetVolumeMixer("Music", value);
			this.audioData.musicVolume = value;
		}
	}
	public AudioClip defaultMusic;
	public AudioMixer masterMixer;
	[UnityEngine.HideInInspector]
	public AudioSource musicAudioSource;
	[UnityEngine.HideInInspector]
	public AudioSource fxAudioSource;
	[UnityEngine.HideInInspector]
	public AudioSource voiceAudioSource;
	/// <summary>
	/// This is static, so it is shared across instances. It records that music should be playing,
	/// so re-enabling audio can resume it.
	/// </summary>
	private static bool musicPlaying;
	public AudioManager.AudioManagerData audioData;
	protected override void Awake()
	{
		this.musicAudioSource = this.CreateAudioSource("Music");
		this.fxAudioSource = this.CreateAudioSource("FX");
		this.voiceAudioSource = this.CreateAudioSource("Voice");
		this.Load();
	}
	private void Start()
	{
		this.ResetVolumeMixer();
	}
	/// <summary>
	/// Maps a 0..1 level linearly to decibels from -80 to 0 on the mixer parameter of that name,
	/// e.g. 0.5 gives -40 dB. Without a mixer nothing happens.
	/// </summary>
	private void SetVolumeMixer(string name, float volume)
	{
		volume = Mathf.Clamp01(volume);
		if (this.masterMixer != null)
		{
			this.masterMixer.SetFloat(name, Mathf.Lerp(-80f, 0f, volume));
		}
	}
	/// <summary>
	/// Disabling pauses music, so it keeps its position, stops effects and mutes the listener.
	/// Enabling resumes music only if it was marked as playing, then restores the master volume.
	/// </summary>
	public void SetAudioActive(bool value)
	{
		this.audioData.audioEnable = value;
		if (value)
		{
			if (AudioManager.musicPlaying)
			{
				this.musicAudioSource.Play();
			}
			AudioListener.volume = this.masterVolume;
		}
		else
		{
			this.musicAudioSource.Pause();
			this.fxAudioSource.Stop();
			AudioListener.volume = 0f;
		}
	}
	/// <summary>
	/// Sources are 2D (spatialBlend 0) and skip effects and reverb zones. With a mixer, output goes
	/// to the first group whose name matches the source name.
	/// </summary>
	private AudioSource CreateAudioSource(string Name)
	{
		GameObject audioObject = new GameObject(Name);
		audioObject.transform.parent = base.gameObject.transform;
		audioObject.transform.localPosition = Vector3.zero;
		AudioSource audioSource = audioObject.AddComponent<AudioSource>();
		audioSource.playOnAwake = false;
		audioSource.bypassEffects = true;
		audioSource.bypassReverbZones = true;
		audioSource.bypassListenerEffects = true;
		audioSource.spatialBlend = 0f;
		if (this.masterMixer != null)
		{
			audioSource.outputAudioMixerGroup = this.masterMixer.FindMatchingGroups(Name)[0];
		}
		return audioSource;
	}
	public static void SetMusicPouseFX(bool value)
	{
	}
	private void Ondestroy()
	{
		if (this.fxAudioSource != null && this.fxAudioSource.gameObject != null)
		{
			UnityEngine.Object.Destroy(this.fxAudioSource.gameObject);
		}
		if (this.musicAudioSource != null && this.musicAudioSource.gameObject != null)
		{
			UnityEngine.Object.Destroy(this.musicAudioSource.gameObject);
		}
		if (this.voiceAudioSource != null && this.voiceAudioSource.gameObject != null)
		{
			UnityEngine.Object.Destroy(this.voiceAudioSource.gameObject);
		}
	}
	public void StopMusic()
	{
		this.musicAudioSource.Stop();
		AudioManager.musicPlaying = false;
	}
	/// <summary>
	/// With a mixer the music volume is applied there, so the source gets only the per-call volume;
	/// without one the stored music volume is multiplied in here. The clip also becomes the default
	/// that the parameterless PlayMusic replays.
	/// </summary>
	public void PlayMusic(AudioClip clip, float volume = 1f)
	{
		if (this.masterMixer != null)
		{
			this.musicAudioSource.volume = volume;
		}
		else
		{
			this.musicAudioSource.volume = volume * this.musicVolume;
		}
		this.musicAudioSource.clip = clip;
		this.musicAudioSource.loop = true;
		this.defaultMusic = clip;
		if (this.audioEnable)
		{
			this.musicAudioSource.Play();
		}
		AudioManager.musicPlaying = true;
	}
	public void SetMusicVolume(float volume = 1f)
	{
		this.musicAudioSource.volume = volume * this.audioData.musicVolume;
	}
	/// <summary>
	/// This marks music as playing even when audio is disabled or no default clip is set.
	/// </summary>
	public void PlayMusic()
	{
		if (this.audioEnable && this.defaultMusic != null)
		{
			this.PlayMusic(this.defaultMusic, 1f);
		}
		AudioManager.musicPlaying = true;
	}
	public void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume = 1f)
	{
		if (this.audioEnable)
		{
			AudioSource.PlayClipAtPoint(clip, position, volume * this.audioData.fxVolume);
		}
	}
	/// <summary>
	/// Any type other than FX uses the voice source. As in PlayMusic, the stored volume is
	/// multiplied in only when no mixer is assigned.
	/// </summary>
	public void PlayOneShot(AudioClip audioClip, float volume = 1f, AudioManager.AudioType audioType = AudioManager.AudioType.FX)
	{
		if (this.audioEnable)
		{
			if (audioType == AudioManager.AudioType.FX)
			{
				if (this.masterMixer != null)
				{
					this.fxAudioSource.PlayOneShot(audioClip, volume);
				}
				else
				{
					this.fxAudioSource.PlayOneShot(audioClip, volume * this.audioData.fxVolume);
				}
			}
			else if (this.masterMixer != null)
			{
				this.voiceAudioSource.PlayOneShot(audioClip, volume);
			}
			else
			{
				this.voiceAudioSource.PlayOneShot(audioClip, volume * this.audioData.voiceVolume);
			}
		}
	}
	public void PlayRandomOneShot(AudioClip[] audioClip, float volume = 1f, AudioManager.AudioType audioType = AudioManager.AudioType.FX)
	{
		this.PlayOneShot(audioClip[UnityEngine.Random.Range(0, audioClip.Length)], volume, audioType);
	}
	public void Save()
	{
		PlayerPrefs.SetString("AudioManagerData", SerializeToString.XmlSerializeToString<AudioManager.AudioManagerData>(this.audioData));
	}
	public void Load()
	{
		// Falls back to the inspector-assigned data when nothing is saved or it cannot be read,
		// and to fresh defaults if that is null too.
		this.audioData = (SerializeToString.XmlDeserializeFromString<AudioManager.AudioManagerData>(PlayerPrefs.GetString("AudioManagerData", string.Empty)) ?? this.audioData) ?? new AudioManager.AudioManagerData();
		AudioListener.volume = (this.audioEnable ? this.masterVolume : 0f);
		this.ResetVolumeMixer();
	}
	private void ResetVolumeMixer()
	{
		this.SetVolumeMixer("Music", this.audioData.musicVolume);
		this.SetVolumeMixer("Voice", this.audioData.voiceVolume);
		this.SetVolumeMixer("FX", this.audioData.fxVolume);
	}
}
