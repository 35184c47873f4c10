/*
 * Finds child SFX and Music AudioSources, loads the chop, bush-hit and music clips from Resources,
 * and starts the music. Player then calls it for a random chop sound or, on a hit, to stop the
 * music and play the bush sound.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
	
	AudioSource _sfx;
	AudioSource _music;
	
	AudioClip _chop1;
	AudioClip _chop2;
	AudioClip _chop3;
	AudioClip _chop4;
	
	AudioClip _bushHit;
	
	AudioClip _music1;
	
	
	static SoundManager _INSTANCE;
	public static SoundManager INSTANCE{
         get{
             if (_INSTANCE == null)
             {
                 _INSTANCE = FindObjectOfType<SoundManager>();
             }
             return _INSTANCE;
         }         
     }
	
	
	
	// Use this for initialization
	void Awake () {
		// Done in Awake so sources and clips are ready before any Start, such as Player's, can
		// request a sound.
		_sfx = transform.FindChild("SFX").GetComponent<AudioSource>();
		_music = transform.FindChild("Music").GetComponent<AudioSource>();
		
		_chop1 			= Resources.Load ("Sounds/Chop 1") as AudioClip;
		_chop2 			= Resources.Load ("Sounds/Chop 2") as AudioClip;
		_chop3 			= Resources.Load ("Sounds/Chop 3") as AudioClip;
		_chop4 			= Resources.Load ("Sounds/Chop 4") as AudioClip;
		
		_bushHit 		= Resources.Load ("Sounds/BushHit") as AudioClip;
		
		_music1 		= Resources.Load ("Sounds/HeavenOrHell") as AudioClip;
		
		
		_music.clip 	= _music1;
		_music.Play();
	}
	
	public void PlayChopSound(){
		
		// The int overload excludes the upper bound, so values run 1 to 4 with each clip equally
		// likely; the default case is never reached.
		int randomSoundInt 		= Random.Range(1, 5);
		switch (randomSoundInt) {
			case 1: _sfx.PlayOneShot(_chop1); break;
			case 2: _sfx.PlayOneShot(_chop2); break;
			case 3: _sfx.PlayOneShot(_chop3); break;
			case 4: _sfx.PlayOneShot(_chop4); break;
			default: break;
		}
		
	}
	
	
	public void PlayBushHitSound(){
		_music.Stop();
		_sfx.PlayOneShot(_bushHit);

	}
}
