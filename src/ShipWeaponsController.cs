/*
 * Equips the ship with a left and a right weapon and relays their firing effects over the network.
 * CreateWeapons must be called before Init: it spawns the two weapon prefabs onto body mount
 * points, and Init then adds a controller matching each weapon's type and hands it its model. Each
 * frame the owning player gets an aim point from a camera ray. The Fire, FireInstant,
 * StartBeam/EndBeam and StartCharge/EndCharge RPCs spawn projectiles and channelled effects on
 * receiving peers, with beams and charges kept in activeChannels until ended. Starting fire also
 * raises ShipStatusController's performance value.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShipWeaponsController : MonoBehaviour
{
    /// <summary>
    /// Set in Init; ShipStatusController reaches the weapons through it on death.
    /// </summary>
    static public ShipWeaponsController instance;

    public WelteVia.ItemWeaponModel leftWeaponModel;
    public GameObject leftWeapon;
    public WeaponController leftWeaponController;

    public WelteVia.ItemWeaponModel rightWeaponModel;
    public GameObject rightWeapon;
    public WeaponController rightWeaponController;

    /// <summary>
    /// Beam and charge effects currently spawned on this peer; EndBeam removes entries by model and
    /// EndCharge by the name Charge.
    /// </summary>
    public List<GameObject> activeChannels = new List<GameObject>();

    /// <summary>
    /// World point the weapons aim at, refreshed each frame by Update while the ship is
    /// controllable.
    /// </summary>
    public Vector3 aimPoint = new Vector3(0, 0, 0);

    public void CreateWeapons(WelteVia.ItemWeaponModel weaponLeft, WelteVia.ItemWeaponModel weaponRight)
    {
        // The prefab path is Parts/Weapons/ plus the model's prefabName plus Left or Right; each
        // instance is placed, parented and rotated to match its mount under Body.
        leftWeapon = Instantiate(Resources.Load("Parts/Weapons/" + weaponLeft.prefabName + "Left"), Vector3.zero, Quaternion.identity) as GameObject;
        leftWeapon.transform.position = transform.Find("Body/WeaponLeft").position;
        leftWeapon.transform.parent = transform.Find("Body/WeaponLeft");
        leftWeapon.transform.rotation = transform.Find("Body/WeaponLeft").rotation;

        rightWeapon = Instantiate(Resources.Load("Parts/Weapons/" + weaponRight.prefabName + "Right"), Vector3.zero, Quaternion.identity) as GameObject;
        rightWeapon.transform.position = transform.Find("Body/WeaponRight").position;
        rightWeapon.transform.parent = transform.Find("Body/WeaponRight");
        rightWeapon.transform.rotation = transform.Find("Body/WeaponRight").rotation;
    }

    public void Init()
    {
        instance = this;

        // Must run after CreateWeapons, because the controllers are added to the spawned weapon
        // objects; the models come from NetworkPlayersManager's first and second weapon holders.
        leftWeaponModel = NetworkPlayersManager.weapon1Holder.data as WelteVia.ItemWeaponModel;
        rightWeaponModel = NetworkPlayersManager.weapon2Holder.data as WelteVia.ItemWeaponModel;

        // Regular and Scatter both use ProjectileWeaponController; the chosen controller is given
        // its side and model right after.
        switch (leftWeaponModel.weaponType)
        {
            case WelteVia.ItemWeaponModel.WeaponType.Regular:
                leftWeaponController = leftWeapon.AddComponent<ProjectileWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Beam:
                leftWeaponController = leftWeapon.AddComponent<BeamWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Charge:
                leftWeaponController = leftWeapon.AddComponent<ChargeWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Instant:
                leftWeaponController = leftWeapon.AddComponent<InstantWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Scatter:
                leftWeaponController = leftWeapon.AddComponent<ProjectileWeaponController>();
                break;
        }
        leftWeaponController.side = "left";
        leftWeaponController.SetModel(leftWeaponModel);

        switch (rightWeaponModel.weaponType)
        {
            case WelteVia.ItemWeaponModel.WeaponType.Regular:
                rightWeaponController = rightWeapon.AddComponent<ProjectileWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Beam:
                rightWeaponController = rightWeapon.AddComponent<BeamWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Charge:
                rightWeaponController = rightWeapon.AddComponent<ChargeWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Instant:
                rightWeaponController = rightWeapon.AddComponent<InstantWeaponController>();
                break;
            case WelteVia.ItemWeaponModel.WeaponType.Scatter:
                rightWeaponController = rightWeapon.AddComponent<ProjectileWeaponController>();
                break;
        }
        rightWeaponController.side = "right";
        rightWeaponController.SetModel(rightWeaponModel);
    }

    private bool IsControllable()
    {
        if (networkView.isMine && ShipStatusController.instance.hitPoints > 0.0f && MenuStateController.instance.currentMenuState == MenuStateController.MenuState.None && !NetworkChatManager.instance.chatActive)
            return true;
        else
            return false;
    }

    void Update()
    {
        // The aim point comes from a ray along the camera's forward axis. Hits nearer than 5 units
        // are pushed out to 5 units ahead, so a hit at 3 units aims at the 5-unit point; with no
        // hit, it falls back to 100 units ahead.
        if (IsControllable())
        {
            RaycastHit hit;
            if (Physics.Raycast(ShipStatusController.instance.cam.transform.position, ShipStatusController.instance.cam.transform.forward, out hit))
            {
                if (Vector3.Distance(hit.point, ShipStatusController.instance.cam.transform.position) < 5)
                {
                    aimPoint = ShipStatusController.instance.cam.transform.position + ShipStatusController.instance.cam.transform.forward * 5f;
                }
                else
                {
                    aimPoint = hit.point;
                }
            }
            else
            {
                aimPoint = ShipStatusController.instance.cam.transform.position + ShipStatusController.instance.cam.transform.forward * 100f;
            }
        }
    }

    [RPC]
    public void Fire(Vector3 pos, Vector3 rot, WelteVia.ItemWeaponModel weaponModel, string side)
    {
        // The projectile prefab is loaded from Weapons/ by the model's projectilePrefabName, and
        // its sound volume is master times effect volume, for example 0.8 × 0.5 = 0.4.
        GameObject tempBullet = Instantiate(Resources.Load("Weapons/" + weaponModel.projectilePrefabName), pos, Quaternion.Euler(rot)) as GameObject;
        tempBullet.audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
        tempBullet.AddComponent<ProjectileController>();
        // Muzzle particles play on the named side; any side other than left plays on the right
        // weapon.
        if(side == "left")
        {
            leftWeapon.GetComponent<WeaponParticleController>().Fire();
        }
        else
        {
            rightWeapon.GetComponent<WeaponParticleController>().Fire();
        }
        tempBullet.layer = 11;
        // The bullet takes the ship's name and owner and gets the weapon stats through
        // SendMessage, which passes silently if no component handles it.
        tempBullet.name = gameObject.name;
        tempBullet.SendMessage("SetOwner", gameObject, SendMessageOptions.DontRequireReceiver);
        tempBullet.SendMessage("SetStats", weaponModel, SendMessageOptions.DontRequireReceiver);
        // Models whose name contains Cannon or Rocket get an area-of-effect range of 0.5.
        if (weaponModel.name.Contains("Cannon") || weaponModel.name.Contains("Rocket"))
        {
            tempBullet.GetComponent<ProjectileController>().AOErange = 0.5f;
        }
    }

    [RPC]
    public void FireInstant(Vector3 pos, Vector3 rot, WelteVia.ItemWeaponModel weaponModel, string side)
    {
        GameObject tempBullet = Instantiate(Resources.Load("Weapons/" + weaponModel.projectilePrefabName), pos, Quaternion.Euler(rot)) as GameObject;
        // Instant shots are parented to the ship so they move with it; unlike Fire, no volume or
        // muzzle particles are set.
        tempBullet.transform.parent = gameObject.transform;
        tempBullet.AddComponent<InstantController>();
        tempBullet.layer = 11;
        tempBullet.name = gameObject.name;
        tempBullet.SendMessage("SetOwner", gameObject, SendMessageOptions.DontRequireReceiver);
        tempBullet.SendMessage("SetStats", weaponModel, SendMessageOptions.DontRequireReceiver);
    }

    [RPC]
    public void StartBeam(Vector3 location, WelteVia.ItemWeaponModel weaponModel)
    {
        // Beams spawn with the ship's rotation, follow it as a child, and are tracked in
        // activeChannels until EndBeam.
        GameObject tempBeam = Instantiate(Resources.Load("Weapons/" + weaponModel.projectilePrefabName), location, gameObject.transform.rotation) as GameObject;
        tempBeam.AddComponent<BeamController>();
        tempBeam.name = gameObject.name;
        tempBeam.SendMessage("SetOwner", gameObject, SendMessageOptions.DontRequireReceiver);
        tempBeam.SendMessage("SetStats", weaponModel, SendMessageOptions.DontRequireReceiver);
        tempBeam.transform.parent = gameObject.transform;
        activeChannels.Add(tempBeam);
    }

    [RPC]
    public void EndBeam(WelteVia.ItemWeaponModel weaponModel)
    {
        // Removes every tracked beam whose model's string form matches; the i-- after RemoveAt
        // keeps the next element from being skipped.
        for (int i = 0; i < activeChannels.Count; ++i)
        {
            if (weaponModel.ToString() == activeChannels[i].GetComponent<BeamController>().model.ToString())
            {
                GameObject temp = activeChannels[i];
                activeChannels.RemoveAt(i--);
                Destroy(temp);
            }
        }
    }

    [RPC]
    public void StartCharge(Vector3 location)
    {
        // Charge effects use the TestCharge prefab and are marked by the name Charge so EndCharge
        // can find them.
        GameObject tempCharge = Instantiate(Resources.Load("Weapons/TestCharge"), location, gameObject.transform.rotation) as GameObject;
        tempCharge.audio.volume = MenuStateController.masterVolume * MenuStateController.effectVolume;
        tempCharge.name = "Charge";
        tempCharge.transform.parent = gameObject.transform;
        activeChannels.Add(tempCharge);
    }

    [RPC]
    public void EndCharge()
    {
        // Destroys every tracked entry named Charge, with the same index step-back as EndBeam.
        for (int i = 0; i < activeChannels.Count; ++i)
        {
            if (activeChannels[i].name == "Charge")
            {
                GameObject temp = activeChannels[i];
                activeChannels.RemoveAt(i--);
                Destroy(temp);
            }
        }
    }

    public void SetLeftWeaponActive(bool value)
    {
        if (value)
        {
            // Starting fire adds 1 to ShipStatusController.performance, which then decays back at
            // one per second; stopping leaves it alone.
            leftWeaponController.FireStart();
            ShipStatusController.instance.performance += 1.0f;
        }
        else
        {
            leftWeaponController.FireStop();
        }
    }

    public void SetRightWeaponActive(bool value)
    {
        if (value)
        {
            rightWeaponController.FireStart();
            ShipStatusController.instance.performance += 1.0f;
        }
        else
        {
            rightWeaponController.FireStop();
        }
    }

    /// <summary>
    /// Called from ShipStatusController on death and from ResetAll.
    /// </summary>
    public void ReloadWeapons()
    {
        leftWeaponController.Reload();
        rightWeaponController.Reload();
    }

    public void ResetAll()
    {
        // Reloads first, then stops both weapons firing.
        ReloadWeapons();
        leftWeaponController.FireStop();
        rightWeaponController.FireStop();
    }
}
