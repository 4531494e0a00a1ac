/*
 * Holds the owner, damage, area radius and hit-tracking fields shared by InstantController and
 * ProjectileController.
 */
using UnityEngine;

public class ShotController : MonoBehaviour {
	public GameObject owner;
	public float AOErange;
	public float damage = 0;
	
	public Vector3 lastPos;
	public bool collided = false;
	public Vector3 collisionPoint;
	public float creationTime;

	private void Start () {
	}
	
	private void Update () {	
	}
}
