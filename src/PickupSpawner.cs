/*
 * Resource pickup that hides when collected and later reappears. When a Player ship with fewer
 * than 3 resources enters the trigger, its owning client broadcasts SetAvailability(false) and a
 * sound, then adds one resource locally. SetAvailability toggles the renderer and collider on each
 * peer and records the pickup time. Only the server checks respawnTime in Update and broadcasts
 * the restore and the respawn sound. The pickup spins while available.
 */
using UnityEngine;

public class PickupSpawner : uLink.MonoBehaviour
{
    private float timePickedup;
    public AudioClip pickupSound;
    public AudioClip respawnSound;
    public float respawnTime = 5f;
    public bool availableForCollection = true;

    public PickupSpawner()
    {
    }

    private void Start()
    {
    }

    private void Update()
    {
        // Example: picked up at 40 s with respawnTime 5, the pickup is restored by the server on
        // the first frame after 45 s.
        if (uLink.Network.isServer && !this.availableForCollection && (Time.time > (this.timePickedup + this.respawnTime)))
        {
            // AllBuffered stores the availability change so later joiners replay it and see the
            // current state. The sound uses All because it only matters at that moment.
            uLink.NetworkView.Get(this).RPC<bool>("SetAvailability", uLink.RPCMode.AllBuffered, true);
            uLink.NetworkView.Get(this).RPC("PlayRespawnSoundOnNetwork", uLink.RPCMode.All, new object[0]);
        }
        if (this.availableForCollection)
        {
            // Rotates 75 degrees per second about the local Y axis, independent of frame rate.
            base.gameObject.transform.Rotate(new Vector3(0f, 75f * Time.deltaTime, 0f));
        }
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.tag == "Player")
        {
            // Only the owning client reacts, so one collision is not reported by every peer that
            // simulates the ship.
            if (collider.gameObject.uLinkNetworkView().isMine)
            {
                ShipStatusController shipStatus = collider.gameObject.GetComponent<ShipStatusController>();
                // A ship already holding 3 resources passes through without taking the pickup.
                if (shipStatus.resource < 3)
                {
                    uLink.NetworkView.Get(this).RPC<bool>("SetAvailability", uLink.RPCMode.AllBuffered, false);
                    uLink.NetworkView.Get(this).RPC("PlayPickupSoundOnNetwork", uLink.RPCMode.All, new object[0]);
                    shipStatus.AddResource(1);
                }
            }
        }
    }

    [RPC]
    public void PlayPickupSoundOnNetwork()
    {
        if (this.pickupSound != null)
        {
            AudioSource.PlayClipAtPoint(this.pickupSound, base.gameObject.transform.position, MenuStateController.masterVolume * MenuStateController.effectVolume);
        }
    }

    [RPC]
    public void PlayRespawnSoundOnNetwork()
    {
        if (this.respawnSound != null)
        {
            AudioSource.PlayClipAtPoint(this.respawnSound, base.gameObject.transform.position, MenuStateController.masterVolume * MenuStateController.effectVolume);
        }
    }

    [RPC]
    public void SetAvailability(bool isAvailable)
    {
        if (isAvailable)
        {
            this.availableForCollection = true;
            if (base.gameObject.GetComponent<Renderer>() != null)
            {
                base.gameObject.GetComponent<Renderer>().enabled = true;
            }
            base.GetComponent<Collider>().enabled = true;
        }
        else
        {
            this.timePickedup = Time.time;
            this.availableForCollection = false;
            if (base.gameObject.GetComponent<Renderer>() != null)
            {
                base.gameObject.GetComponent<Renderer>().enabled = false;
            }
            base.GetComponent<Collider>().enabled = false;
        }
    }
}
