/*
 * Plays a looping soundtrack and four one-shot effects from audio sources created on this object,
 * each bound to an entry of clips by index; the static methods find the object named
 * "SoundManager" and forward the call to it.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	AudioSource Soundtrack, Click, Completed, Connect, Locked;
	public AudioClip[] clips;
	bool isSoundPlayable;
	// Use this for initialization
	void Awake () {
	    for (int a = 0; a < 5; a++)
		{
			gameObject.AddComponent<AudioSource>();
		}
		
		// Sources are taken in the order returned, which can include ones already on this object
		// or its children, so clips needs at least as many entries as there are sources.
		AudioSource[] s = gameObject.GetComponentsInChildren<AudioSource>();
		
		for (int a = 0; a < s.Length; a++)
		{
			s[a].playOnAwake = false;
			s[a].clip = clips[a];
		}

		Soundtrack = s[0];
		Soundtrack.loop = true;

		Click = s[1];
		Completed = s[2];
		Connect = s[3];
		Locked = s[4];

        // PlayerPrefs.GetInt gives 0 for a missing key, so music and effects are on unless the
        // stored value is negative.
        if (PlayerPrefs.GetInt("Music") >= 0)
        {
            Soundtrack.Play();
        }

        isSoundPlayable = PlayerPrefs.GetInt("Sound") >= 0;
	}

	void PlaySoundTrack(bool isPlay)
	{
		if(isPlay)
		{
			Soundtrack.Play();
		}
		else
		{
			Soundtrack.Stop();
		}
	}

	void PlaySoundEffect(string name)
	{
		if(isSoundPlayable)
		{
			// The requested name is compared with each source's clip name, so an effect plays only
			// when its clip asset carries that name.
			if(name==Click.clip.name)
			{
				Click.Play();
			}

			if(name==Connect.clip.name)
			{
				Connect.Play();
			}

			if(name==Locked.clip.name)
			{
				Locked.Play();
			}

			if(name==Completed.clip.name)
			{
				Completed.Play();
			}
		}
	}

	public static void PlayMusic(bool isplay)
	{
	    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySoundTrack(isplay);
	}

	public static void PlayClickSound()
	{
        GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySoundEffect("Click");
	}

	public static void PlayCompletedSound()
	{
	    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySoundEffect("Completed");
	}

	public static void PlayConnectSound()
	{
	    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySoundEffect("Connect");
	}

	public static void PlayLockedSound()
	{
	    GameObject.Find("SoundManager").GetComponent<SoundManager>().PlaySoundEffect("Locked");
	}

	public static void SetSoundEffectPlayable(bool isPlayable)
	{
	    GameObject.Find("SoundManager").GetComponent<SoundManager>().isSoundPlayable = isPlayable;
	}
}
