using UnityEngine;

public class ProjectileManager : MonoBehaviour {

	public AudioClip activeSound;
	public AudioClip destroySound;
	public GameObject death;
	// Use this for initialization
	void Start ()
	{
		if (audio)
		{
			// Effect volume is master times effect. For example, 0.8 × 0.5 gives 0.4.
			audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
		}
	}
	
	public void Destruction()
	{
		if (gameObject.audio) 
		{
			if (destroySound != null)
			{
				// The projectile is destroyed right after this, so the sound plays from a point.
				AudioSource.PlayClipAtPoint(destroySound, gameObject.transform.position, gameObject.audio.volume);
			}
		}

		RaycastHit hit;
		// The ray starts one unit behind the projectile, so a surface it has already reached or
		// entered is still hit. The effect faces along the surface normal.
		if (death != null && Physics.Raycast(gameObject.transform.position - gameObject.transform.forward, gameObject.transform.forward, out hit))
		{
			Instantiate(death, hit.point, Quaternion.LookRotation(hit.normal));
		}
	}
}
