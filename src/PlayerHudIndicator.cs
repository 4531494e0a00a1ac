using UnityEngine;

public class PlayerHudIndicator : MonoBehaviour {

	private GameObject target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if (target == null) return;
		Vector3 targetPos = (target.transform.position - gameObject.transform.position).normalized;
		// The direction is scaled to a quarter of the screen. For example, x = 1 on a 1920-wide
		// screen gives 480.
		Vector2 newPos = new Vector2(targetPos.x * Screen.width/4, targetPos.y * Screen.height / 4);

	}
}
