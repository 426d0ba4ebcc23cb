/*
 * Drives the game's audio for GameManager: background music plays on GameManager.audioSource, and
 * at most one effect AudioSource, audioSourceClip, is kept under an "Audios" object. The on/off
 * state comes from PlayerPrefs and also sets FairyGUI's Stage volume. isTureClip gates effects so
 * that a looping effect is not replaced by another looping one.
 */
using DG.Tweening;
using FairyGUI;
using UnityEngine;


public class AudioSourceManager
{
    private Transform parent;
    private GameManager _gameManager;
    private AudioSource audioSourceClip;
    /// <summary>
    /// True while the current effect blocks new ones; looping effects leave it set, and one-shots
    /// clear it after their length.
    /// </summary>
    public bool isTureClip;
    public AudioSourceManager(GameManager gameManager)
    {
        this._gameManager = gameManager;
        parent = new GameObject("Audios").transform;
    }

    public void ReadAudioState()
    {
        // Only a saved 1 means sound on; any other value, including a missing key (which reads as
        // 0), stops audio.
        if (PlayerPrefs.GetInt(DataCounts.Data_audio_state) == 1)
        {
            PlayAudio();
        }
        else
        {
            StopAudio();
        }
    }

    public void ChangeVolume(int value)
    {
        // The 0–100 scale maps to AudioSource volume, e.g. 80 gives 0.8.
        _gameManager.audioSource.volume = value / 100.0f;
    }

    public void ChangeBGM(int _index, int _value)
    {
        // With no clips the music is left as it was, but the effect source below is still cleared.
        if (_gameManager.AudioClips.Length != 0)
        {
            _gameManager.audioSource.clip = _gameManager.AudioClips[_index];
            _gameManager.audioSource.loop = true;
            ChangeVolume(_value);
            _gameManager.audioSource.Play();

        }

        // Changing music ends any effect and reopens the gate.
        if (audioSourceClip != null)
        {
            GameObject.Destroy(audioSourceClip.gameObject);
            isTureClip = false;
        }
    }

    public void StopAudio()
    {
        // Acts only while music plays, so a repeated stop does nothing; it also mutes FairyGUI UI
        // sounds.
        if (_gameManager.audioSource.isPlaying)
        {

            _gameManager.audioSource.Pause();
            if (audioSourceClip != null)
            {
                audioSourceClip.Pause();
            }
            Stage.inst.soundVolume = 0;
        }
    }

    public void PlayAudio()
    {
        // Acts only when music is not playing, so a repeated play does nothing; it restores UI
        // sounds to 0.3.
        if (!_gameManager.audioSource.isPlaying)
        {

            _gameManager.audioSource.Play();
            if (audioSourceClip != null)
            {
                audioSourceClip.Play();
            }
            Stage.inst.soundVolume = 0.3f;
        }
    }
    public void OnPlayClip(string clipPath, float volume, bool isloop)
    {
        // A one-shot request always clears the gate, so it can replace a looping effect.
        if (!isloop) isTureClip = false;
        // Effects start only while music plays, so while audio is stopped (music paused) effect
        // requests are ignored.
        if (_gameManager.audioSource.isPlaying)
        {
            if (!isTureClip)
            {
                // A looping clip that a one-shot takes the place of goes with its source.
                if (audioSourceClip != null && audioSourceClip.loop)
                {
                    GameObject.Destroy(audioSourceClip.gameObject);
                }
                audioSourceClip = new GameObject().AddComponent<AudioSource>();
                audioSourceClip.volume = volume;
                audioSourceClip.clip = Resources.Load<AudioClip>(clipPath);
                audioSourceClip.loop = isloop;
                audioSourceClip.Play();
                audioSourceClip.transform.SetParent(parent);
                if (!isloop)
                {
                    // The one-shot's object is destroyed after the clip's length, and the gate
                    // reopens after the same delay through a DOTween timer.
                    GameObject.Destroy(audioSourceClip.gameObject, audioSourceClip.clip.length);
                    DOVirtual.DelayedCall(audioSourceClip.clip.length, () =>
                    {
                        isTureClip = false;
                    });
                }
                // For a looping clip, this stays true and blocks new effects until ChangeBGM,
                // OnDeleteClip or a one-shot clears it.
                isTureClip = true;
            }

        }

    }


    public void OnDeleteClip()
    {
        if (audioSourceClip != null)
        {
            GameObject.Destroy(audioSourceClip.gameObject);
            isTureClip = false;
        }
    }
}
