/*
 * Plays one-shot clips through a growing pool of AudioSources on one object, so sounds can
 * overlap. Other scripts call PlayAudio through the SM singleton, passing one of the clips held
 * here.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager SM;
    public AudioClip W1;
    public AudioClip W2;
    public AudioClip W3;
    public AudioClip W4;
    public AudioClip W5;
    public AudioClip W6;
    public AudioClip W7;
    public AudioClip W9;
    public AudioClip W10;
    public AudioClip Reload1;
    public AudioClip Reload2;
    public AudioClip Impact;
    public AudioClip Dead;
    public AudioClip Bullet_dirt;
    public AudioClip GetPoint;
    public AudioClip GetCoin;
    public AudioClip GetSpeed;
    public AudioClip GetMedi;
    public AudioClip Change;
    public AudioClip Levelup;
    public AudioClip Grenade;
    public AudioClip sword;
    public AudioClip Ammo;
	// Use this for initialization
	void Start () {
        // Set in Start, so SM is usable only after this object has started.
        SM = this;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// Uses the first idle AudioSource. When all are busy it adds a new one, which stays for reuse,
    /// so the pool grows to the largest number of sounds played at once.
    /// </summary>
    public void PlayAudio(AudioClip ac, float vol)
    {
        bool isOver = false;
        AudioSource[] ads = GetComponents<AudioSource>();
        for (int i = 0; i < ads.Length; i++)
        {
            if (ads[i].isPlaying)
                continue;

            isOver = true;
            PlaySource(ads[i], ac, vol);
            break;
        }

        if (isOver)
            return;
        PlaySource(gameObject.AddComponent<AudioSource>(), ac, vol);
    }

    void PlaySource(AudioSource ads, AudioClip ac, float volume)
    {
        ads.playOnAwake = false;
        ads.clip = ac;
        ads.volume = volume;
        ads.Play();
    }
}
