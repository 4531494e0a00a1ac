/*
 * Switches the spectator view between level cameras found as children of this object. DefaultCam
 * hides the current level camera, sets index 0 and turns on the local ship's camera. Keypad keys
 * step through cameras, rebuild the list, return to the default or toggle smart mode. Every 5
 * seconds, smart mode picks the camera that sees the highest sum of player performance. While a
 * non-zero index is selected, that camera is also rendered by hand at the end of each frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelCameras : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start; a later instance overwrites it.
	/// </summary>
	public static LevelCameras instance;
	
	public int camIndex;
	public List<GameObject> cams = new List<GameObject>();
	/// <summary>
	/// Filled from the same children as cams, once in Start; SetupLevelCams does not refill it.
	/// </summary>
	public List<Transform> positions = new List<Transform>();
	public bool smartCamActive = false;
	public float lastSmartCamSwitchTime;
	
	void Start() {
		instance = this;
		
		SetupLevelCams();
		
		for (int i=0; i < gameObject.transform.childCount; i++) {
			positions.Add(gameObject.transform.GetChild(i).gameObject.transform);
		}
	}
	
	void DefaultCam() {
		if (cams[camIndex] != null)
			cams[camIndex].SetActive(false);
		camIndex = 0;
		ShipStatusController.instance.cam.SetActive(true);
	}
			
	void SetupLevelCams() {
		cams.Clear();
		camIndex = 0;
		for (int i=0; i < gameObject.transform.childCount; i++) {
			cams.Add(gameObject.transform.GetChild(i).gameObject);
		}
	}
	
	void Update() {
		if (camIndex != 0) {
			// Starts one coroutine per frame; each waits for the end of the frame and then renders
			// the selected camera.
			StartCoroutine(RenderCam());
		}
		// A destroyed child compares equal to null in Unity, which sends the view back to the
		// default.
		if (cams[camIndex] == null) {
			DefaultCam();
		}
		if (smartCamActive && Time.time > lastSmartCamSwitchTime + 5.0F) {
			lastSmartCamSwitchTime = Time.time;
			this.SmartSpectatorSwitch();
		}
	}

	public void NextCam() {
		cams[camIndex].SetActive(false);
		camIndex++;
		// Wraps past the last camera to index 0, e.g. with 3 cameras, 2 goes to 0.
		if (camIndex == cams.Count) {
			camIndex = 0;
		}
		cams[camIndex].SetActive(true);
	}

	public void LastCam() {
		cams[camIndex].SetActive(false);
		camIndex--;
		// Wraps below 0 to the last index.
		if (camIndex < 0) {
			camIndex = cams.Count - 1;
		}
		cams[camIndex].SetActive(true);
	}
	
	public bool IsVisibleFrom(Renderer renderer, Camera camera){
		bool rendererIsVisible = false;
		RaycastHit hit;
		// The mask covers every layer except MyShip, Cloak and PlayerShip, so only other geometry
		// can block the line.
		if (Physics.Linecast(camera.transform.position, renderer.gameObject.transform.position, out hit, ~(1<<LayerMask.NameToLayer("MyShip") | 1<<LayerMask.NameToLayer("Cloak") | 1<<LayerMask.NameToLayer("PlayerShip")))) {
			Debug.Log("line hit something " + hit.collider.name);
		} else {
			Debug.Log("line clear");
			// A clear line is not enough; the renderer's bounds must also lie inside the camera's
			// frustum.
			Plane[] planes = GeometryUtility.CalculateFrustumPlanes(camera);
			rendererIsVisible = GeometryUtility.TestPlanesAABB(planes, renderer.bounds);
		}
		return rendererIsVisible;
	}
	
	public void SmartSpectatorSwitch() {
		if (cams != null) {
			cams[camIndex].SetActive(false);
		}
		// Rebuilds cams from the current children and resets camIndex before scoring.
		SetupLevelCams();
		
		List<GameObject> best = new List<GameObject>();
		// Starts at 0, so cameras that see nobody all tie and stay in best until some camera
		// scores higher.
		float bestPerf = 0;
		for (int i=0; i < cams.Count; i++) { 
			float perfOfPlayers = 0;
			
			for (int j=0; j < NetworkPlayersManager.instance.playerGUIDs.Count; j++) {
				GameObject playerShip = NetworkPlayersManager.instance.networkPlayers[NetworkPlayersManager.instance.playerGUIDs[j]].ship;
				// Each ship is judged by its Shield child's renderer; a visible ship adds its
				// performance, which the weapon controllers raise by 1 per shot.
				if (IsVisibleFrom(playerShip.transform.Find("Shield").renderer, cams[i].camera)) {
					perfOfPlayers += playerShip.GetComponent<ShipStatusController>().performance;
				}
			}
			
			if (perfOfPlayers > bestPerf) {
				bestPerf = perfOfPlayers;
				best.Clear();
				best.Add(cams[i]);
			} else if (perfOfPlayers == bestPerf) {
				best.Add(cams[i]);
			}
		}
		
		GameObject final = null;
		float lastDist = int.MaxValue;
		// Tie-break: the first candidate is taken, then a later one replaces it when it is closer
		// to the current pick than the last recorded distance, which starts at int.MaxValue.
		for (int i=0; i < best.Count; i++) {
			if (final == null) {
				final = best[i];
			} else if (Vector3.Distance(final.transform.position, best[i].transform.position) < lastDist) {
				lastDist = Vector3.Distance(final.transform.position, best[i].transform.position);
				final = best[i];
			}
		}
		camIndex = cams.IndexOf(final);
		cams[camIndex].SetActive(true);
	}

	void OnGUI() {
		// Keys act on release, and each key is checked on its own.
		if (Event.current.type == EventType.KeyUp) {
			if (Event.current.keyCode == KeyCode.KeypadPlus) {
				if (instance != null) {
					instance.NextCam();
				}
			}
			if (Event.current.keyCode == KeyCode.KeypadMinus) {
				if (instance != null) {
					instance.LastCam();
				}
			}
			if (Event.current.keyCode == KeyCode.KeypadDivide) {
				if (instance != null) {
					instance.SetupLevelCams();
				}
			}
			if (Event.current.keyCode == KeyCode.KeypadPeriod) {
				if (instance != null) {
					instance.DefaultCam();
				}
			}
			if (Event.current.keyCode == KeyCode.Keypad0) {
				if (instance != null) {
					// Turns smart mode on; a second press goes back to the default camera and
					// turns it off.
					if (instance.smartCamActive == false) {
						instance.smartCamActive = true;
					} else {
						instance.DefaultCam();
						instance.smartCamActive = false;
					}
				}
			}
		}
	}
	
	IEnumerator RenderCam() {
		yield return new WaitForEndOfFrame();
		cams[camIndex].camera.Render();
	}
}
