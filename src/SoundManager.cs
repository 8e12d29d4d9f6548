/*
 * Plays all game audio from one object that survives scene loads and is reached through
 * _soundManager. Music uses musicSouce, and currentMusicPlaying names the track kind so a repeated
 * request does not restart it. Short effects set volume and clip on the next source in a
 * round-robin pool and play it, so quick effects overlap until the pool wraps. Timed clips use a
 * second pool and are stopped by a coroutine, and a looping walk sound uses its own source.
 */
using System.Collections;
using UnityEngine;


public class SoundManager : MonoBehaviour
{
    public static SoundManager _soundManager;

    /// <summary>
    /// Round-robin pool for one-shot effects; currentAudioSource is the next one to use.
    /// </summary>
    public AudioSource[] _audiosSources;

    int currentAudioSource;

    /// <summary>
    /// Separate pool for clips that PlayControlledAudio stops after a set time.
    /// </summary>
    public AudioSource[] _audioControlled;

    int currentAudioControlled;

    public AudioSource musicSouce;

    public AudioSource walkSource;

    public AudioClip inGameMusic;

    public AudioClip victoryMusic;

    public AudioClip menuMusic;

    public AudioClip huntMusic;

    public AudioClip huntVictory;

    public AudioClip simpleButton;

    public AudioClip jump;

    public AudioClip totemPart;

    public AudioClip totemComplete;

    public AudioClip llamaDeath;

    public AudioClip ok;

    public AudioClip confirm;

    public AudioClip back;

    public AudioClip unlocklevel;

    public AudioClip newLlama;

    public AudioClip coinsTotem;

    public AudioClip coinSplash;

    public AudioClip wallButton;

    public AudioClip wallBlock;

    public AudioClip cannonShot;

    public AudioClip completHuntlevel;

    public AudioClip bestScore;

    /// <summary>
    /// Kind of music on musicSouce: "Menu", "InGame" or "Victory", and "None" after StopMusic.
    /// </summary>
    public string currentMusicPlaying = "None";

    // Use this for initialization
    public void Awake()
    {
        _soundManager = this;
        DontDestroyOnLoad(this.gameObject);
        // Starting master volume, the same 0.7 that Settings restores when sound is switched on.
        AudioListener.volume = 0.7f;
    }

    // Use this for initialization
    void Start()
    {

    }

    /// <summary>
    /// Wraps the pool index, e.g. with 4 sources the order is 0, 1, 2, 3, 0. The fifth effect
    /// reuses the first source and cuts off whatever it was playing.
    /// </summary>
    void AddCurrentSource()
    {
        currentAudioSource++;
        if (currentAudioSource >= _audiosSources.Length)
        {
            currentAudioSource = 0;
        }
    }

    void AddCurrentControlled()
    {
        currentAudioControlled++;
        if (currentAudioControlled >= _audioControlled.Length)
        {
            currentAudioControlled = 0;
        }
    }

    public void StopMusic()
    {
        musicSouce.Stop();
        currentMusicPlaying = "None";
    }

    /// <summary>
    /// Returns early when menu music is already set, so repeated calls do not restart the track.
    /// </summary>
    public void PlayMainMenuMusic()
    {
        if (currentMusicPlaying == "Menu")
        {
            return;
        }
        musicSouce.volume = 0.6f;
        musicSouce.clip = menuMusic;
        musicSouce.Play();
        currentMusicPlaying = "Menu";
    }

    public void PlayInGameMusic()
    {
        if (currentMusicPlaying == "InGame")
        {
            return;
        }
        musicSouce.volume = 0.8f;
        musicSouce.clip = inGameMusic;
        musicSouce.Play();
        currentMusicPlaying = "InGame";
    }

    public void PlayVictoryMusic()
    {
        if (currentMusicPlaying == "Victory")
        {
            return;
        }
        musicSouce.volume = 0.9f;
        musicSouce.clip = victoryMusic;
        musicSouce.Play();
        currentMusicPlaying = "Victory";
    }

    /// <summary>
    /// Uses the same "InGame" tag as PlayInGameMusic, so while that tag is set this call returns
    /// without changing the clip.
    /// </summary>
    public void PlayHuntInGameMusic()
    {
        if (currentMusicPlaying == "InGame")
        {
            return;
        }
        musicSouce.volume = 0.8f;
        musicSouce.clip = huntMusic;
        musicSouce.Play();
        currentMusicPlaying = "InGame";
    }

    /// <summary>
    /// Shares the "Victory" tag with PlayVictoryMusic and returns early while it is set.
    /// </summary>
    public void PlayHuntVictoryMusic()
    {
        if (currentMusicPlaying == "Victory")
        {
            return;
        }
        musicSouce.volume = 0.9f;
        musicSouce.clip = huntVictory;
        musicSouce.Play();
        currentMusicPlaying = "Victory";
    }



    /// <summary>
    /// Each effect method follows this pattern: set volume and clip on the current pool source,
    /// play it and advance. Only the volume and clip differ.
    /// </summary>
    public void PlayDefaultButton()
    {
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = simpleButton;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayJump()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = jump;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayGetTotemPart()
    {
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = totemPart;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayTotemComplete()
    {
        _audiosSources[currentAudioSource].volume = 0.6f;
        _audiosSources[currentAudioSource].clip = totemComplete;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayLlamaDeath()
    {
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = llamaDeath;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }


    public void ButtonOk()
    {
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = ok;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void ButtonBack()
    {
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = back;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void ButtonConfirm()
    {
        _audiosSources[currentAudioSource].volume = 0.8f;
        _audiosSources[currentAudioSource].clip = confirm;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayUnlockLevel()
    {
        _audiosSources[currentAudioSource].volume = 0.9f;
        _audiosSources[currentAudioSource].clip = unlocklevel;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayNewLlama()
    {
        _audiosSources[currentAudioSource].volume = 0.9f;
        _audiosSources[currentAudioSource].clip = newLlama;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayCompleteHuntlevel()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = completHuntlevel;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayCoinsTotem()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = coinsTotem;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayCoinSplash()
    {
        _audiosSources[currentAudioSource].volume = 0.4f;
        _audiosSources[currentAudioSource].clip = coinSplash;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayWallButton()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = wallButton;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayCannonShot()
    {
        _audiosSources[currentAudioSource].volume = 0.35f;
        _audiosSources[currentAudioSource].clip = cannonShot;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    public void PlayBestScore()
    {
        _audiosSources[currentAudioSource].volume = 0.7f;
        _audiosSources[currentAudioSource].clip = bestScore;
        _audiosSources[currentAudioSource].Play();
        AddCurrentSource();
    }

    /// <summary>
    /// Index is captured before the pool advances, so the stop after the wait hits the same source
    /// even if other calls advanced the pool meanwhile. It needs StartCoroutine to run, and a
    /// pending stop is dropped if its coroutine is stopped first.
    /// </summary>
    public IEnumerator PlayControlledAudio(float time, AudioClip a)
    {

        int index = currentAudioControlled;

        _audioControlled[currentAudioControlled].clip = a;

        _audioControlled[currentAudioControlled].Play();
        AddCurrentControlled();
        yield return new WaitForSeconds(time);

        _audioControlled[index].Stop();

    }

    /// <summary>
    /// Stops coroutines running on this component, including pending timed stops started here.
    /// </summary>
    public void StopAllCoroutinesFunc()
    {
        StopAllCoroutines();
    }

    /// <summary>
    /// Stops the walk loop only if it is playing.
    /// </summary>
    public void WalkOff()
    {
        if (walkSource.isPlaying)
        {
            walkSource.Stop();
        }
    }

    /// <summary>
    /// Starts the walk loop only if it is not already playing, so calling this every frame does not
    /// restart it.
    /// </summary>
    public void WalkOn()
    {
        if (!walkSource.isPlaying)
        {
            walkSource.Play();
        }
    }
}
