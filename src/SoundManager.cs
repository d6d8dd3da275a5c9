/*
 * Plays sounds on four AudioSources: music on this object, the engine, one-shot effects, and a
 * looping horn. GameManager.ChangeState(SoundState) reaches Play; crash, horn and wiper are called
 * directly. isSound is checked only when a sound starts, so clearing it leaves sounds already
 * playing.
 */
using UnityEngine;

/// <summary>
/// The AudioSource on this object is the music; effects and the engine have their own sources.
/// Nothing plays while UserPrefs.isSound is off.
/// </summary>
public class SoundManager : SingeltonBase<SoundManager>
{
	public AudioSource vehicleEngineSoundSource;
	public AudioSource gamePlayEffectsSource;
	public AudioClip buttonClickSound, vehicleStartSound, levelSuccessSound, levelFailSound, applauseSound;
	public AudioClip carCrashSound, carHornSound, wiperSound;
	AudioSource music, horn;

	/// <summary>
	/// Sources set in the Inspector are kept and missing ones are added, so every later call finds
	/// all four sources non-null.
	/// </summary>
	protected override void Awake ()
	{
		base.Awake ();
		music = GetComponent<AudioSource> ();
		if (!music) {
			music = gameObject.AddComponent<AudioSource> ();
		}
		if (!vehicleEngineSoundSource) {
			vehicleEngineSoundSource = gameObject.AddComponent<AudioSource> ();
		}
		if (!gamePlayEffectsSource) {
			gamePlayEffectsSource = gameObject.AddComponent<AudioSource> ();
		}
		horn = gameObject.AddComponent<AudioSource> ();
		horn.loop = true;
	}

	public void Play (GameManager.SoundState sound)
	{
		switch (sound) {
		case GameManager.SoundState.MUTESOUND:
		case GameManager.SoundState.UNMUTESOUND:
			// A single assignment chain: MUTESOUND sets mute true on all four sources, UNMUTESOUND
			// sets it false.
			music.mute = horn.mute = vehicleEngineSoundSource.mute = gamePlayEffectsSource.mute = sound == GameManager.SoundState.MUTESOUND;
			break;
		case GameManager.SoundState.BUTTONCLICKSOUND:
			PlayEffect (buttonClickSound);
			break;
		case GameManager.SoundState.VEHICLESTARTSOUND:
			PlayEffect (vehicleStartSound);
			// The start clip plays as an effect while the engine source starts its own clip at
			// full volume.
			PlayVehicleSound ();
			break;
		case GameManager.SoundState.LEVELSUCCESSSOUND:
			PlayEffect (levelSuccessSound);
			break;
		case GameManager.SoundState.LEVELFAILSOUND:
			PlayEffect (levelFailSound);
			break;
		case GameManager.SoundState.APPLAUSESOUND:
			PlayEffect (applauseSound);
			break;
		}
	}

	void PlayEffect (AudioClip clip)
	{
		if (UserPrefs.isSound) {
			gamePlayEffectsSource.PlayOneShot (clip);
		}
	}

	public void PlayVehicleSound ()
	{
		if (UserPrefs.isSound) {
			vehicleEngineSoundSource.volume = 1f;
			vehicleEngineSoundSource.Play ();
		}
	}

	public void CarCrash ()
	{
		PlayEffect (carCrashSound);
	}

	/// <summary>
	/// The horn sounds from the press until the release.
	/// </summary>
	public void CarHorn (bool pressed)
	{
		// Stopping first lets a release, or a second press, end the current horn before any new
		// one starts.
		horn.Stop ();
		if (pressed && UserPrefs.isSound) {
			horn.clip = carHornSound;
			horn.Play ();
		}
	}

	public void Wiper ()
	{
		PlayEffect (wiperSound);
	}

	public void StopLevelCompleteSound ()
	{
		// Stop ends every clip on the effects source, not only the level-complete one, since all
		// effects share it.
		gamePlayEffectsSource.Stop ();
	}
}
