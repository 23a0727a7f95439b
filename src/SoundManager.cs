/*
 * Plays each sound on a new child GameObject with an AudioSource, while music reuses one looping
 * source. Every Play2DSound and Play3DSound call funnels into CreateSource. CreateSource starts
 * the clip, schedules one-shot objects for destruction when the clip ends and records scene-bound
 * sources in generalAudioSources. ClearGeneralAudioSources destroys the recorded sources and
 * PrepareAudioSources prunes those already gone; neither touches the music source. Music and
 * effect volumes are kept apart, seeded from the public defaults in Awake.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the game's music and sounds. 2D sounds and music play without position, 3D sounds at a
/// point in the world. Sounds started for a scene are stopped by ClearGeneralAudioSources before
/// the next scene loads; the music keeps playing across scenes.
/// </summary>
public class SoundManager : MonoBehaviour
{
    /// <summary>The mixer group a sound is meant for.</summary>
    public enum SoundMangerAudiomixers
    {
        NONE_CATEGORY,
        ACTIONS,
        ATMOSPHERE,
        BUILDINGS,
        BUILDING_EVENT,
        BuildingsMusic,
        CityFXLoop,
        EFFECTS,
        Effects,
        FX,
        GFX,
        GUI,
        Gameplay_Soundfx,
        HUD,
        INGAME,
        INTERFACE,
        InGameSFX,
        Interface,
        Interfaz,
        MAP,
        MUSIC,
        Music,
        MusicFight,
        OBSTACLES,
        PARTICLES,
        PUNCH_FX,
        Radio,
        SE_MIXER,
        SFX,
        SFXMenus,
        SOUNDEFFECT,
        SOUND_UI,
        SOUND_UISCORE,
        SelectPowerUp,
        Sfx,
        Sounds,
        SoundsFX,
        SuperWeapons,
        UI,
        UIAudioMixerGroup,
        UINotifications,
        UI_HUD,
        VOICE,
        VoiceOver,
        aud_mixer_ui,
        cardConsumed
    }

    [Serializable]
    public class SoundAsset
    {
        public AudioClip clip;
        /// <summary>
        /// Multiplied by the FX volume in Play2DSound(SoundAsset); PlayMusic(SoundAsset) uses only
        /// the clip.
        /// </summary>
        public float volume = 1f;
    }

    /// <summary>
    /// Null before any Awake and again after the registered instance is destroyed.
    /// </summary>
    public static SoundManager Instance { get; private set; }

    /// <summary>
    /// Copied into the running volumes only in Awake; editing them later has no effect.
    /// </summary>
    public float defaultMusicVolume = 1f;
    public float defaultFXVolume = 1f;

    private float musicVolume = 1f;
    private float fxVolume = 1f;
    private AudioSource musicSource;
    /// <summary>
    /// Entries turn null once Unity destroys their objects, for example finished one-shots.
    /// </summary>
    private readonly List<AudioSource> generalAudioSources = new List<AudioSource>();

    void Awake()
    {
        Instance = this;
        musicVolume = defaultMusicVolume;
        fxVolume = defaultFXVolume;
    }

    void OnDestroy()
    {
        // The identity check keeps the destruction of an older instance from clearing a newer
        // one's registration.
        if (Instance == this)
            Instance = null;
    }

    public AudioSource Play2DSound(AudioClip _clip, SoundMangerAudiomixers audioMixer = SoundMangerAudiomixers.NONE_CATEGORY)
    {
        return Play2DSound(_clip, false, 1f, 1f, audioMixer, false);
    }

    public AudioSource Play2DSound(AudioClip _clip, bool _loop)
    {
        return Play2DSound(_clip, _loop, 1f, 1f, SoundMangerAudiomixers.NONE_CATEGORY, false);
    }

    public AudioSource Play2DSound(AudioClip _clip, float _pitch, SoundMangerAudiomixers _audioMixer)
    {
        return Play2DSound(_clip, false, 1f, _pitch, _audioMixer, false);
    }

    public AudioSource Play2DSound(SoundAsset _sound, SoundMangerAudiomixers _audioMixer)
    {
        return _sound == null ? null : Play2DSound(_sound.clip, false, _sound.volume, 1f, _audioMixer, false);
    }

    /// <param name="_keepBetweenScenes">The sound is not stopped when the scene changes.</param>
    public AudioSource Play2DSound(AudioClip _clip, bool _loop, float _volume, float _pitch, SoundMangerAudiomixers _audioMixer, bool _keepBetweenScenes)
    {
        // Volume is scaled by fxVolume: an asset volume of 0.5 with an FX volume of 0.8 plays at
        // 0.4. A sound kept between scenes is not recorded, so ClearGeneralAudioSources leaves it
        // playing.
        AudioSource source = CreateSource(_clip, _loop, _volume * fxVolume, _pitch, !_keepBetweenScenes);
        if (source != null)
            source.spatialBlend = 0f;
        return source;
    }

    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position, float _pitch = 1f, SoundMangerAudiomixers _audioMixer = SoundMangerAudiomixers.NONE_CATEGORY)
    {
        return Play3DSound(_clip, _position, false, _pitch);
    }

    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position, SoundMangerAudiomixers _audioMixer)
    {
        return Play3DSound(_clip, _position, false, 1f);
    }

    public AudioSource Play3DSound(AudioClip _clip, Vector3 _position, bool _loop)
    {
        return Play3DSound(_clip, _position, _loop, 1f);
    }

    private AudioSource Play3DSound(AudioClip _clip, Vector3 _position, bool _loop, float _pitch)
    {
        // 3D sounds always take the plain FX volume and are always recorded for clearing.
        AudioSource source = CreateSource(_clip, _loop, fxVolume, _pitch, true);
        if (source != null)
        {
            source.spatialBlend = 1f;
            // spatialBlend 1 makes the sound fully 3D, heard from this world position.
            source.transform.position = _position;
        }
        return source;
    }

    public void PlayMusic(SoundAsset _music)
    {
        if (_music != null)
            PlayMusic(_music.clip);
    }

    public void PlayMusic(AudioClip _music)
    {
        if (musicSource == null)
        {
            // Created once on first use and then reused. It is a child of the manager and is not
            // in generalAudioSources, so ClearGeneralAudioSources never removes it.
            musicSource = new GameObject("Music").AddComponent<AudioSource>();
            musicSource.transform.SetParent(transform);
            musicSource.loop = true;
        }
        // Asking for the clip already playing does nothing, so repeated calls don't restart the
        // track.
        if (musicSource.clip == _music && musicSource.isPlaying)
            return;
        musicSource.clip = _music;
        musicSource.volume = musicVolume;
        musicSource.Play();
    }

    public float GetMusicVolume()
    {
        return musicVolume;
    }

    public void SetMusicVolume(float _volume)
    {
        musicVolume = _volume;
        // Applied at once if the music source exists; otherwise PlayMusic applies it when it
        // starts a track.
        if (musicSource != null)
            musicSource.volume = _volume;
    }

    public void SetFXVolume(float _volume)
    {
        // Only sounds started after this call use the new value; sources already playing keep
        // their volume.
        fxVolume = _volume;
    }

    /// <summary>Stops the sounds of the scene that is being left.</summary>
    public void ClearGeneralAudioSources()
    {
        foreach (AudioSource source in generalAudioSources)
        {
            // Skips entries whose objects were already destroyed, such as finished one-shots.
            if (source != null)
                Destroy(source.gameObject);
        }
        generalAudioSources.Clear();
    }

    /// <summary>Called once a scene is loaded: drops the sources that went with the old scene.</summary>
    public void PrepareAudioSources()
    {
        // Unity's == null is true for destroyed objects. This drops finished sounds and keeps the
        // list from growing across scenes.
        generalAudioSources.RemoveAll(source => source == null);
    }

    private AudioSource CreateSource(AudioClip _clip, bool _loop, float _volume, float _pitch, bool _general)
    {
        if (_clip == null)
            return null;

        AudioSource source = new GameObject("Sound " + _clip.name).AddComponent<AudioSource>();
        source.transform.SetParent(transform);
        source.clip = _clip;
        source.loop = _loop;
        source.volume = _volume;
        source.pitch = _pitch;
        source.Play();
        // Only one-shots self-destruct. Looping sources live until ClearGeneralAudioSources or the
        // caller destroys them.
        if (!_loop)
            Destroy(source.gameObject, _clip.length / Mathf.Max(0.01f, Mathf.Abs(_pitch)));
        if (_general)
            generalAudioSources.Add(source);
        return source;
    }
}
