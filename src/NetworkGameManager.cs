using UnityEngine;
using System.Collections;

/// <summary>
/// The match on this peer: the map and kill limit, loading the map and spawning the local ship.
/// Lives on the Menu object, which is kept across level loads.
/// </summary>
public class NetworkGameManager : MonoBehaviour
{
	public static NetworkGameManager instance;

	public string wantedMapName;

	/// <summary>Kills that win the match; 0 means no limit.</summary>
	public int winKills;

	/// <summary>Null outside tournaments.</summary>
	public string tournamentID;

	void Start()
	{
		instance = this;
	}

	[RPC]
	void SetWinKills(int kills)
	{
		winKills = kills;
	}

	/// <summary>
	/// Loads the map before the first yield: callers start this on a screen that is destroyed at
	/// the end of the frame. The spawn then waits on this kept manager, in place of an earlier wait.
	/// </summary>
	public IEnumerator LoadLevel(string mapName)
	{
		Application.LoadLevel(mapName);
		StopAllCoroutines();
		StartCoroutine(SpawnWhenLoaded());
		yield break;
	}

	/// <summary>Looks for the level from the frame after the load, when the old one is gone.</summary>
	IEnumerator SpawnWhenLoaded()
	{
		yield return null;
		while (!GameObject.Find("Level"))
			yield return null;

		WelteVia.ItemHullModel hull = (WelteVia.ItemHullModel)NetworkPlayersManager.hullHolder.data;
		Object prefab = Resources.Load("Parts/Hulls/" + hull.prefabName);
		if (prefab == null)
		{
			Debug.Log("No hull prefab Parts/Hulls/" + hull.prefabName + ": the ship cannot spawn");
			yield break;
		}

		Transform at = FreeSpawnPoint();
		GameObject ship = (GameObject)uLink.Network.Instantiate(prefab, at.position, at.rotation, 0);
		// Projectiles copy the ship's name and damage is looked up by it: the name is the player key.
		ship.name = NetworkPlayersManager.playerHandle;
		NetworkPlayersManager.instance.GetPlayerDetails(ship.name).ship = ship;
		SpecialController special = (SpecialController)ship.AddComponent(System.Type.GetType(hull.specialScript));

		ship.GetComponent<ShipMovementController>().Init();
		ship.GetComponent<ShipStatusController>().Init();
		ShipWeaponsController weapons = ship.GetComponent<ShipWeaponsController>();
		weapons.CreateWeapons((WelteVia.ItemWeaponModel)NetworkPlayersManager.weapon1Holder.data, (WelteVia.ItemWeaponModel)NetworkPlayersManager.weapon2Holder.data);
		weapons.Init();
		special.Init();
	}

	/// <summary>Puts the dead ship back at a free spawn point with its camera and trails.</summary>
	public void RespawnShip()
	{
		ShipStatusController status = ShipStatusController.instance;
		Transform at = FreeSpawnPoint();
		status.ship.transform.position = at.position;
		status.ship.transform.rotation = at.rotation;
		status.cam.transform.parent = status.ship.transform;
		status.cam.transform.localPosition = status.camPos;
		status.cam.transform.localRotation = Quaternion.identity;
		status.deathCamActive = false;
		uLink.NetworkView.Get(status.ship).RPC("StartTrails", uLink.RPCMode.All);
	}

	Transform FreeSpawnPoint()
	{
		Object[] points = FindObjectsOfType(typeof(SpawnPoint));
		foreach (SpawnPoint point in points)
		{
			if (!point.IsOccupied())
				return point.transform;
		}
		return ((SpawnPoint)points[0]).transform;
	}
}
