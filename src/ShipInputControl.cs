/*
 * Reads the local player's input each frame and forwards it to the ship's movement and weapon
 * singletons. When the ship can't be controlled, it sends zeroed axes and releases both weapons
 * every frame instead. In Mode2 the pitch and yaw axes move a virtual cursor, its offset from
 * screen center becomes the steering value, and OnGUI draws a marker there.
 */
using UnityEngine;

public class ShipInputControl : MonoBehaviour {

	public enum ControlModes {Mode1, Mode2}
	public ControlModes mode = ControlModes.Mode1;
	/// <summary>
	/// Starts at screen center and in Mode2 accumulates axis input without clamping, so steering
	/// can exceed ±1 once the cursor passes the screen edge.
	/// </summary>
	private Vector2 cursor = new Vector2(Screen.width / 2, Screen.height / 2);
	private Vector2 mousePos;

	private bool IsControllable()
	{
		// Input is taken only for this client's own ship, while it has hit points, with no menu
		// open and chat closed.
		if (uLink.NetworkView.Get(this).isMine && ShipStatusController.instance.hitPoints > 0 && MenuStateController.instance.currentMenuState == MenuStateController.MenuState.None && !NetworkChatManager.instance.chatActive)
		{
			return true;
		}
		else
		{
			return false;
		}
	}

	void Update ()
	{
		if (IsControllable())
		{
			//Special
			if (cInput.GetButtonDown(InputManager.Special))
			{
				SpecialController.instance.DoSpecial();
			}

			//Moving
			ShipMovementController.instance.SetHorizontalAxis(cInput.GetAxis(InputManager.StrafeAxis));
			ShipMovementController.instance.SetVerticalAxis(cInput.GetAxis(InputManager.VerticalAxis));
			ShipMovementController.instance.SetRoll(cInput.GetAxis(InputManager.RollAxis));
			if (cInput.GetKey(InputManager.Boost))
			{
				ShipMovementController.instance.SetBoost(true);
			}
			else
			{
				ShipMovementController.instance.SetBoost(false);
			}
			ShipMovementController.instance.SetThrottle(cInput.GetAxis(InputManager.ThrottleAxis));

			//Shooting
			if (cInput.GetKeyDown(InputManager.FireLeft))
			{
				ShipWeaponsController.instance.SetLeftWeaponActive(true);
				// Firing while the cloak special is active ends the cloak on all clients, tagged
				// with this player's handle.
				if (gameObject.GetComponent<CloakSpecial>() && gameObject.GetComponent<CloakSpecial>().active)
				{
					uLink.NetworkView.Get(gameObject.GetComponent<CloakSpecial>()).RPC("ActionEnd", uLink.RPCMode.All, NetworkPlayersManager.playerHandle);
				}
			}
			if (cInput.GetKeyUp(InputManager.FireLeft))
			{
				ShipWeaponsController.instance.SetLeftWeaponActive(false);
			}
			if (cInput.GetKeyDown(InputManager.FireRight))
			{
				ShipWeaponsController.instance.SetRightWeaponActive(true);
				if (gameObject.GetComponent<CloakSpecial>() && gameObject.GetComponent<CloakSpecial>().active)
				{
					uLink.NetworkView.Get(gameObject.GetComponent<CloakSpecial>()).RPC("ActionEnd", uLink.RPCMode.All, NetworkPlayersManager.playerHandle);
				}
			}
			if (cInput.GetKeyUp(InputManager.FireRight))
			{
				ShipWeaponsController.instance.SetRightWeaponActive(false);
			}

			//Reload
			if (cInput.GetKeyDown(InputManager.Reload))
			{
				ShipWeaponsController.instance.ReloadWeapons();
			}

			//Turning
			if (mode == ControlModes.Mode1)
			{
				ShipMovementController.instance.SetPitch(cInput.GetAxis(InputManager.PitchAxis));
				ShipMovementController.instance.SetYaw(cInput.GetAxis(InputManager.YawAxis));
			}
			else
			{
				cursor.y += cInput.GetAxis(InputManager.PitchAxis);
				cursor.x += cInput.GetAxis(InputManager.YawAxis);

				mousePos = new Vector2(cursor.x, cursor.y);
				Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
				mousePos = mousePos - center;

				// Offset from center is divided by half the screen size. On 800x600, a cursor at
				// (500,450) gives offset (100,150), so pitch 0.5 and yaw 0.25.
				ShipMovementController.instance.SetPitch(mousePos.y / center.y);
				ShipMovementController.instance.SetYaw(mousePos.x / center.x);
			}
		}
		else
		{
			// Sent every frame while not controllable, so a ship whose player dies or opens a menu
			// or chat stops thrusting, turning and firing.
			ShipMovementController.instance.SetHorizontalAxis(0);
			ShipMovementController.instance.SetVerticalAxis(0);
			ShipMovementController.instance.SetRoll(0);
			ShipMovementController.instance.SetPitch(0);
			ShipMovementController.instance.SetYaw(0);
			ShipMovementController.instance.SetBoost(false);
			ShipMovementController.instance.SetThrottle(0);

			ShipWeaponsController.instance.SetLeftWeaponActive(false);
			ShipWeaponsController.instance.SetRightWeaponActive(false);
		}
	}

	void OnGUI () 
	{
		if (IsControllable() && mode == ControlModes.Mode2)
		{
			Vector2 center = new Vector2(Screen.width / 2, Screen.height / 2);
			// GUI rects measure y downward from the top, so the offset is flipped. On 800x600 an
			// offset y of 150 puts the marker's top-left corner 150 pixels from the top.
			GUI.Button(new Rect(mousePos.x + center.x, Screen.height - mousePos.y - center.y, 50, 50), string.Empty);
		}
	}
}
