using UnityEngine;

/// <summary>
/// Plays the game's audio on its own channels: music, bonus music (fever, furry), two sound
/// channels and two loops. Music and bonus follow the music mute, the others the sound mute.
/// </summary>
public class SoundManager : Singleton<SoundManager>
{
    #region members

    private AudioSource _music;
    private AudioSource _bonus;
    private AudioSource _sound;
    private AudioSource _sound2;
    private AudioSource _soundLoop;
    private AudioSource _soundLoop2;

    private bool _isMusicMuted;
    private bool _isSoundMuted;

    #endregion

    #region methods

    void Awake()
    {
        Channel(ref _music, true, true);
        Channel(ref _bonus, true, true);
        Channel(ref _sound, false, false);
        Channel(ref _sound2, false, false);
        Channel(ref _soundLoop, true, false);
        Channel(ref _soundLoop2, true, false);
    }

    /// <summary>
    /// Adds the channel's AudioSource the first time it is needed and applies the current mute.
    /// </summary>
    private AudioSource Channel(ref AudioSource source, bool isLoop, bool isMusic)
    {
        if (!source)
        {
            source = gameObject.AddComponent<AudioSource>();
            source.loop = isLoop;
        }
        source.mute = isMusic ? _isMusicMuted : _isSoundMuted;
        return source;
    }

    private void Play(AudioSource source, AudioClip clip)
    {
        source.clip = clip;
        source.Play();
    }

    // mute

    public void SetMusicMute(bool mute)
    {
        _isMusicMuted = mute;
        Channel(ref _music, true, true);
        Channel(ref _bonus, true, true);
    }

    public void SetSoundMute(bool mute)
    {
        _isSoundMuted = mute;
        Channel(ref _sound, false, false);
        Channel(ref _sound2, false, false);
        Channel(ref _soundLoop, true, false);
        Channel(ref _soundLoop2, true, false);
    }

    // music

    /// <summary>
    /// The clip already playing is left alone, so it does not restart.
    /// </summary>
    public void PlayMusic(AudioClip clip)
    {
        AudioSource music = Channel(ref _music, true, true);
        if (music.isPlaying && music.clip == clip) return;
        Play(music, clip);
    }

    public void PauseMusic()
    {
        Channel(ref _music, true, true).Pause();
    }

    public void UnPauseMusic()
    {
        Channel(ref _music, true, true).UnPause();
    }

    // bonus music

    public void PlayBonus(AudioClip clip)
    {
        PlayBonus(clip, 0);
    }

    /// <summary>
    /// Starts the bonus music after delay seconds (game time).
    /// </summary>
    public void PlayBonus(AudioClip clip, int delay)
    {
        CancelInvoke("StartBonus");

        AudioSource bonus = Channel(ref _bonus, true, true);
        bonus.Stop();
        bonus.clip = clip;

        if (delay > 0) Invoke("StartBonus", delay);
        else StartBonus();
    }

    private void StartBonus()
    {
        Channel(ref _bonus, true, true).Play();
    }

    public void StopBonus()
    {
        CancelInvoke("StartBonus");
        Channel(ref _bonus, true, true).Stop();
    }

    // sounds

    public void PlaySound(AudioClip clip)
    {
        Play(Channel(ref _sound, false, false), clip);
    }

    public void PlaySound2(AudioClip clip)
    {
        Play(Channel(ref _sound2, false, false), clip);
    }

    public void PlaySoundLoop(AudioClip clip)
    {
        Play(Channel(ref _soundLoop, true, false), clip);
    }

    public void StopSoundLoop()
    {
        Channel(ref _soundLoop, true, false).Stop();
    }

    public void StopSoundLoop2()
    {
        Channel(ref _soundLoop2, true, false).Stop();
    }

    #endregion
}
