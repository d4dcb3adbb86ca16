using UnityEngine;

/// <summary>
/// Plays the music (Sounds/music, looping) at the music volume and the effects (Sounds/ and the
/// id's name, e.g. Sounds/BUTTON_CLICK) at the effect volume, on an object kept across scenes.
/// </summary>
public class MusicPlayerBehaviour : MonoBehaviour {
	public enum eSFXId {
		BUTTON_CLICK,
		ITEM_BOOST,
		ITEM_BULLETTIME,
		ITEM_CAMFLIP,
		ITEM_GENERIC,
		ITEM_JETPACK,
		ITEM_LETTER,
		ITEM_NEW_BOARD,
		ITEM_RAIN,
		ITEM_SCORE_BONUS,
		ITEM_SCORE_MULTIPLIER,
		ITEM_SNOW,
		ITEM_SPEED_LIMIT,
		ITEM_SPRING,
		ITEM_TELEPORT,
		ITEM_TIME_BONUS,
		ITEM_ZOOM,
		SCORE_BONUS,
		WORD_SUCCESS
	}

	private static MusicPlayerBehaviour player;

	public static MusicPlayerBehaviour instance {
		get {
			if (player == null) {
				GameObject go = new GameObject("MusicPlayer");
				player = go.AddComponent<MusicPlayerBehaviour>();
			}
			return player;
		}
	}

	private AudioSource music;
	private AudioSource sfx;

	// A scene's player (the boot scene holds one) is the instance too, kept across scenes as a made one is.
	void Awake() {
		player = this;
		DontDestroyOnLoad(gameObject);
		music = gameObject.AddComponent<AudioSource>();
		music.clip = Resources.Load("Sounds/music") as AudioClip;
		music.loop = true;
		music.volume = Singleton<GlobalSettings>.Instance.music_volume;
		music.Play();
		sfx = gameObject.AddComponent<AudioSource>();
	}

	void Update() {
		music.volume = Singleton<GlobalSettings>.Instance.music_volume;
	}

	public void fireAndForget(eSFXId id) {
		sfx.PlayOneShot(Resources.Load("Sounds/" + id) as AudioClip, Singleton<GlobalSettings>.Instance.sfx_volume);
	}

	public static bool IsMusicPlaying() {
		return instance.music.isPlaying;
	}
}
