/*
 * Plays sound effects and switches background music on or off according to saved settings, where 0
 * in "Music" or "Sound" means on. Each effect method sets a fixed index from Audioclips, 0 to 8,
 * on the Sounds object and plays it, so Audioclips needs at least nine entries.
 */
using UnityEngine;
using UnityEngine.UIElements;

public class SoundManager : MonoBehaviour
{
    public static SoundManager _soundManager;
    public AudioClip[] Audioclips;
    public AudioSource Sounds;
    public AudioSource BgMusic;
    void Awake()
    {
        _soundManager = this;
    }

    // Update is called once per frame
    void Update()
    {
        // This is checked every frame, so a change to the saved setting takes effect on the next
        // frame.
        if(PlayerSaveManager.GetInt("Music")==0)
        BgMusic.enabled=true;
        else
        BgMusic.enabled=false;
    }
    public void ButtonClick()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            // The clip is set on the first AudioSource found on the Sounds object, and then Sounds
            // is played.
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[0];
            // Play restarts the source, which cuts off any effect it was already playing.
            Sounds.Play();
        }
    }
    public void RichToNextTarget()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            // Index 1 is the clip for reaching the next target.
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[1];
            Sounds.Play();
        }
    }
    public void RichToNextLevel()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("Player Rich next Level");
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[2];
            Sounds.Play();
        }
    }
    public void CollectSI()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("Player CollectSI");
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[3];
            Sounds.Play();
        }
    }
    public void TimerAndSpeedup()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("Player TimerAndSpeedup");
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[4];
            Sounds.Play();
        }
    }
    public void TimerAndSpeedupUsed()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[5];
            Sounds.Play();
        }
    }
    public void Hit()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("Player Hit");
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[6];
            Sounds.Play();
        }
    }
    public void CoinCollectINEndOFLevel()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("CoinCollectINEndOFLevel");
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[7];
            Sounds.Play();
        }
    }
    public void LevelWin()
    {
        if (PlayerSaveManager.GetInt("Sound") == 0)
        {
            Debug.Log("LevelWin");
            // Index 8 is the highest index used, so LevelWin sets the size Audioclips must reach.
            Sounds.gameObject.GetComponent<AudioSource>().clip = Audioclips[8];
            Sounds.Play();
        }
    }

}
