/*
 * Plays the cosmetic side of a shot. It plays the barrel animation in Full mode when it isn't
 * already playing. It spawns a flare at the Emitter child and an ejection at the Eject child, each
 * parented to the weapon, and plays the fire sound.
 */
using UnityEngine;

public class WeaponParticleController : MonoBehaviour {
	public enum AnimType {
		Full,
		Charged,
		Partial,
		None
	}

	public GameObject flare;
	public GameObject ejection;
	public AudioClip fire;
	public AnimationClip animClip;
	private int animPartAt = 0;
	public int animSplitParts = 0;
	public AnimationClip[] animParts;
	public AnimType animType = AnimType.None;

	public void Fire() {
		if (animType == AnimType.Full && !transform.Find("Gun/Mount/Barrel").gameObject.animation.isPlaying) {
			transform.Find("Gun/Mount/Barrel").gameObject.animation.Play();
		}

		if (flare && transform.Find("Emitter")) {
			GameObject t = Instantiate(flare, transform.Find("Emitter").position, transform.Find("Emitter").rotation) as GameObject;
			t.transform.parent = this.gameObject.transform;
		}

		if (ejection && transform.Find("Eject")) {
			GameObject t = Instantiate(ejection, transform.Find("Eject").position, transform.Find("Eject").rotation) as GameObject;
			t.transform.parent = this.gameObject.transform;
		}

		if (fire) { 
			if (!audio) {
				// Adds an AudioSource on first use, then sets it up for one non-looping play.
				gameObject.AddComponent<AudioSource>();
			}
			audio.playOnAwake = false;
			audio.loop = false;
			// Master times effect volume, e.g. 0.8 × 0.5 = 0.4.
			audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
			audio.clip = fire;
			audio.Play();
		}
	}
}
