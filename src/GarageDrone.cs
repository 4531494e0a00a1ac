/*
 * Builds a preview ship in the garage. Update waits until NetworkPlayersManager holds a hull and
 * two weapon holders whose data are all non-null, then calls LoadDrone once. LoadDrone destroys
 * any earlier parts, instantiates the hull under this object, and mounts the left and right weapon
 * prefabs at the hull's Body/WeaponLeft and Body/WeaponRight points. The hull is muted and its
 * forcefield and trails are switched off. LoadDrone is public and reachable through the static
 * instance set in Start, so it can be called again to rebuild the preview.
 */
using WelteVia;
using UnityEngine;

public class GarageDrone : MonoBehaviour
{
    public static GarageDrone instance;
    public bool loadedDrone;
    private GameObject hullObject;
    private GameObject leftWeapon;
    private GameObject rightWeapon;

    public void LoadDrone()
    {
        // Set first so Update stops polling. A direct call still rebuilds regardless of this flag.
        this.loadedDrone = true;
        if (this.hullObject != null)
        {
            Destroy(this.hullObject);
        }
        if (this.leftWeapon != null)
        {
            Destroy(this.leftWeapon);
        }
        if (this.rightWeapon != null)
        {
            Destroy(this.rightWeapon);
        }
        // Explicit casts throw InvalidCastException if a holder carries a different item type.
        ItemHullModel data = (ItemHullModel) NetworkPlayersManager.hullHolder.data;
        ItemWeaponModel leftWeaponModel = (ItemWeaponModel) NetworkPlayersManager.weapon1Holder.data;
        ItemWeaponModel rightWeaponModel = (ItemWeaponModel) NetworkPlayersManager.weapon2Holder.data;
        this.hullObject = Instantiate(Resources.Load("Parts/Hulls/" + data.prefabName), base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
        // A volume of 0 silences the hull's AudioSource in the garage.
        this.hullObject.audio.volume = 0f;
        this.hullObject.transform.parent = base.gameObject.transform;
        // For a prefabName of X this loads Parts/Weapons/XLeft. The weapon is then moved and
        // rotated to the mount and parented to it, so it follows the hull.
        this.leftWeapon = Instantiate(Resources.Load("Parts/Weapons/" + leftWeaponModel.prefabName + "Left"), Vector3.zero, Quaternion.identity) as GameObject;
        this.leftWeapon.transform.position = this.hullObject.transform.Find("Body/WeaponLeft").position;
        this.leftWeapon.transform.parent = this.hullObject.transform.Find("Body/WeaponLeft");
        this.leftWeapon.transform.rotation = this.hullObject.transform.Find("Body/WeaponLeft").rotation;
        this.rightWeapon = Instantiate(Resources.Load("Parts/Weapons/" + rightWeaponModel.prefabName + "Right"), Vector3.zero, Quaternion.identity) as GameObject;
        this.rightWeapon.transform.position = this.hullObject.transform.Find("Body/WeaponRight").position;
        this.rightWeapon.transform.parent = this.hullObject.transform.Find("Body/WeaponRight");
        this.rightWeapon.transform.rotation = this.hullObject.transform.Find("Body/WeaponRight").rotation;
        this.hullObject.GetComponent<Forcefield>().enabled = false;
        // Disable runs while the component is still enabled. The component is then switched off so
        // Unity no longer calls its updates.
        this.hullObject.GetComponent<TrailControl>().Disable();
        this.hullObject.GetComponent<TrailControl>().enabled = false;
    }

    private void Start()
    {
        instance = this;
    }

    private void Update()
    {
        if (((!this.loadedDrone && (NetworkPlayersManager.hullHolder != null)) && (NetworkPlayersManager.weapon1Holder != null)) && (NetworkPlayersManager.weapon2Holder != null))
        {
            ItemHullModel data = (ItemHullModel) NetworkPlayersManager.hullHolder.data;
            ItemWeaponModel leftWeaponModel = (ItemWeaponModel) NetworkPlayersManager.weapon1Holder.data;
            ItemWeaponModel rightWeaponModel = (ItemWeaponModel) NetworkPlayersManager.weapon2Holder.data;
            if (((data != null) && (leftWeaponModel != null)) && (rightWeaponModel != null))
            {
                this.LoadDrone();
            }
        }
    }
}
