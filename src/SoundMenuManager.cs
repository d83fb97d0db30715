using UnityEngine;

public class SoundMenuManager : MonoBehaviour
{

	private float musicTime;
    public static SoundMenuManager instance = null;	//Allows other scripts to call functions from SoundManager.
	public AudioSource exfSource;					//Drag a reference to the audio source 
	public AudioSource musicSource;					//Drag a reference to the audio source which will play the music.															
	public float lowPitchRange = .95f;				//The lowest a sound effect will be randomly pitched.		
	public float highPitchRange = 1.05f;			//The highest a sound effect will be randomly pitched.
	public AudioClip menuClickSound;
	public AudioClip cashSound;	
	public AudioClip menuMusic;

	void Awake ()
	{
		musicTime = 0;

        //Check if there is already an instance of SoundManager
        if (instance == null) {
            //if not, set it to this.
            instance = this;
        } else if (instance != this) {
            // A second copy that reaches here is destroyed, so the first one loaded keeps playing
            // across scene loads.
            Destroy(gameObject);
        }

        //Sets this to not be destroyed when reloading scene
        DontDestroyOnLoad(gameObject);
    }

    public void PlayMenuMusic()
    {
        // Calling this again while music is already playing is ignored, so the track is never
        // restarted mid-play.
        if (!musicSource.isPlaying)
        {
            if (PlayerPrefsManager.instance.music == 1)
            {
                musicSource.clip = menuMusic;
                Debug.Log("musicTime1: " + musicTime);
                musicSource.time = musicTime;
                musicSource.Play();
            }
        }
    }

    public void StopMenuMusic()
    {
        if (musicSource.isPlaying)
        {
            // The play position is kept so the next PlayMenuMusic resumes where the music stopped
            // instead of restarting the clip.
            musicTime = musicSource.time;
                Debug.Log("musicTime2: " + musicTime);
            musicSource.Stop();
        }
    }

    //Used to play single sound clips.
    public void PlayClick()
	{
        // A sound setting of 1 means effects are on; any other value skips the clip entirely.
        if (PlayerPrefsManager.instance.sound == 1)
        {
            exfSource.clip = menuClickSound;
            exfSource.Play();
        }
	}

    public void PlayCash()
    {
        if (PlayerPrefsManager.instance.sound == 1)
        {
            exfSource.clip = cashSound;
            exfSource.Play();
        }
    }

    public void PlaySingle(AudioClip clip)
	{
        if (PlayerPrefsManager.instance.sound == 1)
        {
            exfSource.clip = clip;
            exfSource.Play();
        }
	}
		
	public void RandomizeSfx (params AudioClip[] clips)
	{
        if (PlayerPrefsManager.instance.sound == 1)
        {
            // The upper bound is exclusive for ints, so every index 0..Length-1 can be drawn; an
            // empty array leaves no valid index.
            int randomIndex = Random.Range(0, clips.Length);
            float randomPitch = Random.Range(lowPitchRange, highPitchRange);
            // The random pitch stays on the source and also applies to later PlayClick, PlayCash
            // and PlaySingle calls.
            exfSource.pitch = randomPitch;
            exfSource.clip = clips[randomIndex];
            exfSource.Play();
        }
	}
}
