using UnityEngine;

public class ParticleLifetime : MonoBehaviour {

	public float lifetime;
	public float starttime;
	// Use this for initialization
	void Start()
	{
		// A lifetime of 0 means the particle system's duration is used. Without a particle system,
		// the object is destroyed on the first later frame.
		if (particleSystem && lifetime == 0)
		{
			lifetime = particleSystem.duration;
		}

		starttime = Time.time;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (Time.time > starttime + lifetime)
		{
			Destroy(gameObject);
		}
	}
}
