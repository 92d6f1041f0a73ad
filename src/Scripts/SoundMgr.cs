/*
 * Plays sound effects and looping music from every clip loaded from the Resources folder "Sound",
 * one AudioSource per clip on a single persistent object, keyed by clip name. Instance finds or
 * creates that object, and creation runs Awake, which builds the table and loads the on/off
 * settings. Only one source is tracked as music, and the pause, resume, stop and volume calls act
 * on it alone.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class SoundMgr : MonoBehaviour
{


    static SoundMgr _instance;
    public static SoundMgr Instance
    {
        get
        {
            // The scene is searched only while nothing is cached; adding the component to a new
            // GameObject runs Awake immediately.
            if( _instance == null )
            {
                _instance = FindObjectOfType( typeof( SoundMgr ) ) as SoundMgr;
                if( _instance == null )
                {
                    _instance = new GameObject( "SoundMgr" , typeof( SoundMgr ) ).GetComponent<SoundMgr>();
                }
            }
            return _instance;
        }
    }

    void Awake()
    {
        transform.gameObject.AddComponent<AudioListener>();
        Object[] sounds = Resources.LoadAll( "Sound" );
        for( int i = 0 ; i < sounds.Length ; i++ )
        {
            AudioSource sound = new AudioSource();

            sound = transform.gameObject.AddComponent<AudioSource>();
            sound.clip = sounds[i] as AudioClip;
            sound.loop = false;
            sound.playOnAwake = false;
            sound.Stop();

            // Hashtable.Add throws on a duplicate key, so two clips sharing a name halt loading at
            // the second.
            soundTable.Add( sound.clip.name , sound );
        }

        DontDestroyOnLoad( this );

        // Going through the setters writes the loaded values back to PlayerPrefs; absent keys
        // default to 1, meaning on.
        EFT = PlayerPrefs.GetInt( "eft" , 1 );
        BGM = PlayerPrefs.GetInt( "bgm" , 1 );
    }

    int nEft = 1;
    public int EFT
    {
        set
        {
            PlayerPrefs.SetInt( "eft" , value );
            nEft = value;
        }
        get { return nEft; }
    }

    int nBgm = 1;
    public int BGM
    {
        set
        {
            PlayerPrefs.SetInt( "bgm" , value );
            nBgm = value;
        }
        get { return nBgm; }
    }

    public void PlayEFT( string name , float volume = 1.0f , bool loop = false )
    {
        // A value of 0 silences effects; any other value lets them play.
        if( EFT == 0 )
            return;

        AudioSource sound = soundTable[name] as AudioSource;
        sound.volume = volume;
        sound.Play();

        sound.loop = loop;
    }

    public void PlayEFT_OneShot( string name , float volume = 1.0f , bool loop = false )
    {
        if( EFT == 0 )
            return;

        AudioSource sound = soundTable[name] as AudioSource;
        sound.volume = volume;
        // PlayOneShot lets copies of the clip overlap on this source, whereas Play restarts it.
        sound.PlayOneShot( sound.clip );

        sound.loop = loop;
    }

    public void StopEFT( string name )
    {
        if( EFT == 0 )
            return;

        AudioSource sound = soundTable[name] as AudioSource;
        sound.Stop();
    }



    public void PlayBGM( string name )
    {
        if( bgm_Audio != null )
        {
            // Asking for the clip already playing returns early, so the track is not restarted.
            if( bgm_Audio.clip.name == name && bgm_Audio.isPlaying ) return;

            bgm_Audio.Stop();
        }

        AudioSource sound = soundTable[name] as AudioSource;

        sound.loop = true;

        // With music off the source still becomes current but stays paused, so ResumeBGM can start
        // it later.
        if( BGM == 0 )
        {
            sound.Pause();
        }
        else
        {
            sound.Play();
        }



        bgm_Audio = sound;
    }

    public void SetBGMVolume( float volume = 1.0f )
    {
        if( bgm_Audio != null )
            bgm_Audio.volume = volume;
    }

    public void PauseBGM()
    {
        if( bgm_Audio != null )
            bgm_Audio.Pause();
    }

    public void ResumeBGM()
    {
        if( bgm_Audio != null )
            bgm_Audio.Play();
    }

    public void StopBGM()
    {
        if( bgm_Audio != null )
            bgm_Audio.Stop();
    }

    AudioSource bgm_Audio;
    Hashtable soundTable = new Hashtable();
}
