/*
 * Plays the skater's sounds. Looping roll and grind sources follow the weight of their animations
 * in volume and the speed in pitch, while one-shot clips fire on move-state changes. Start creates
 * the three AudioSources and subscribes to the move machine. Update adjusts the loops each frame
 * and also advances the timer that throttles the one-shots.
 */
using System;
using System.Linq;
using UnityEngine;

public class SkaterSoundBehaviour : MonoBehaviour
{

	private GameObject skaterModel;
	private ASkater a_skater;

	// Use this for initialization
	private void Start()
	{
		a_skater = GetComponent<ASkater>();
		skaterModel = a_skater.skaterModel;


		GetComponent<ASkater>().Moves.StateChange += OnStateChange;

		// Both loops play continuously, and Update controls how loud they are.
		audio = gameObject.AddComponent<AudioSource>();
		roll_audio_source = gameObject.AddComponent<AudioSource>();
		roll_audio_source.clip = roll_audio_clip;
		roll_audio_source.loop = true;
		roll_audio_source.Play();

		grind_audio_source = gameObject.AddComponent<AudioSource>();
		grind_audio_source.clip = grind_audio_clip;
		grind_audio_source.loop = true;
		grind_audio_source.Play();
	}

	public AudioClip grind_in_clip;
	public AudioClip grind_jump_clip;
	public AudioClip roll_audio_clip;
	public AudioClip grind_audio_clip;
	private AudioSource audio;
	private AudioSource roll_audio_source;
	private AudioSource grind_audio_source;
	private float last_sound_fired = 0;

	private void OnStateChange(object sender, EventArgs e)
	{
		// Changes within 0.1 s of the last handled one are ignored; because the timer starts at 0,
		// changes in the first 0.1 s are ignored too.
		if (last_sound_fired < 0.1f) return;
		last_sound_fired = 0;

		AMove move = (e as FSMStateChangeEventArgs<IFSMState<ASkater>>).next as AMove;

		// The grind entry sound plays in addition to any clip the move itself has.
		if (move is GrindMove)
		{
			audio.PlayOneShot(grind_in_clip, Singleton<GlobalSettings>.Instance.sfx_volume);
		}

		if (move.audioClip != null && !move.loop_audio)
		{
			// A jump made while the grind loop is louder than the roll loop plays grind_jump_clip
			// instead of the jump's own clip.
			if (move is JumpMove && grind_audio_source.volume > roll_audio_source.volume)
			{
				audio.PlayOneShot(grind_jump_clip, Singleton<GlobalSettings>.Instance.sfx_volume);
			}
			else
			{
				audio.PlayOneShot(move.audioClip, Singleton<GlobalSettings>.Instance.sfx_volume);
			}
			
		}
	}

	private void OnDisable()
	{
		if (roll_audio_source)
		{
			roll_audio_source.Stop();
		}

		if (grind_audio_source)
		{
			grind_audio_source.Stop();
		}
	}

	/// <summary>
	/// OnEnable also runs before Start, when the sources do not exist yet, hence the checks.
	/// </summary>
	private void OnEnable()
	{
		if (roll_audio_source)
		{
			roll_audio_source.Play();
		}

		if (grind_audio_source)
		{
			grind_audio_source.Play();
		}
	}

	// Update is called once per frame
	private void Update()
	{
		last_sound_fired += Time.deltaTime;

		float max_grind_weight = 0.0f;
		float max_roll_weight = 0.0f;
		foreach (AnimationState anim in skaterModel.animation)
		{
			if (anim.name.Contains("grind."))
			{
				max_grind_weight = Mathf.Max(max_grind_weight, anim.weight);
			}
			if (anim.name.Contains("rolling."))
			{
				max_roll_weight = Mathf.Max(max_roll_weight, anim.weight);
			}
		}

		roll_audio_source.volume = max_roll_weight * Singleton<GlobalSettings>.Instance.sfx_volume;
		// Pitch is 0.5 at rest and 1 at maxSpeed, capped at 2; half of maxSpeed gives 0.75.
		roll_audio_source.pitch = Mathf.Clamp((0.5f * a_skater.Speed / a_skater.maxSpeed) + 0.5f, 0.5f, 2);

		grind_audio_source.volume = max_grind_weight * Singleton<GlobalSettings>.Instance.sfx_volume;
		grind_audio_source.pitch = Mathf.Clamp((0.5f * a_skater.Speed / a_skater.maxSpeed) + 0.5f, 0.5f, 2);
	}
}
