/*
 * Tracks the local ship's condition (hull points, shield charge, reactor capacitor energy, a
 * performance value and a special-resource counter) and turns hits into damage, death and scoring.
 * Init must run first: it registers the static instance, copies stats from the equipped hull,
 * engine, shield and reactor items, and finds the child camera. Each frame the owning peer
 * recharges the capacitor, spends capacitor energy to regrow the shield after its delay, and
 * drives camera shake, glare and static effects. Damage arrives either directly from collisions or
 * as a chain of RPCs that set type, source and point before DamageValue applies it, shield first
 * and hull second. On death it broadcasts scores and the kill message, moves the camera to a level
 * viewpoint and resets movement and weapons. Hit points, shields and performance are streamed from
 * the owner to other peers.
 */
using UnityEngine;

public class ShipStatusController : MonoBehaviour
{
    #region Variables

    /// <summary>
    /// Set by Init, not Start, so other controllers and the resource setter can reach this ship
    /// only after Init has run.
    /// </summary>
    static public ShipStatusController instance;

    public GameObject ship;
    public Forcefield forceField;

    public WelteVia.ItemHullModel hull;
    public WelteVia.ItemEngineModel engine;
    public WelteVia.ItemReactorModel reactor;
    public WelteVia.ItemShieldModel shield;

    public DistributionCurve powerDistributionCurve;

    /// <summary>
    /// These defaults are replaced in Init by the hull's hit points, the shield's capacity and the
    /// reactor's capacity, so all three start full.
    /// </summary>
    public float hitPoints = 100.0f;
    public float shieldValue = 100.0f;
    public float capacitorCapacity = 100.0f;

    /// <summary>
    /// Raised by 1 on each weapon activation and on death, then decayed back to 1 at one unit per
    /// second by the owner's Update; it is also streamed to other peers.
    /// </summary>
    public float performance = 1.0f;

    private int _resource = 0;
    public int maxResource = 3;

    /// <summary>
    /// A write made while the stored count is still 0 stamps the ship's SpecialController.lastUsed
    /// with the current time before the new value is stored; writes from a non-zero count do not.
    /// </summary>
    public int resource
    {
        get { return _resource; }
        set
        {
            if(_resource == 0)
            {
                ShipStatusController.instance.ship.GetComponent<SpecialController>().lastUsed = Time.time;
            }
            _resource = value;
        }
    }

    public enum TypeOfDamage
    {
        Impact,
        Projectile,
        Beam,
        Explosive
    }
    /// <summary>
    /// These damage context fields are filled by the DamageType, DamageFrom and DamagePoint RPCs
    /// (or directly by OnCollisionEnter) before DamageValue reads them; DeathMessage also reads
    /// these fields rather than Damage's parameters.
    /// </summary>
    private TypeOfDamage damageType;
    string damageFrom;
    Vector3 damagePoint;

    /// <summary>
    /// Time of the last shield hit; recharge waits until shield.delay seconds after it.
    /// </summary>
    public float lastShieldDamageTime = 0.0f;

    public bool exploded = true;
    /// <summary>
    /// Set to ten seconds after the moment of death in Damage.
    /// </summary>
    public float respawnTime;
    public bool dead = false;

    public Vector3 camPos;
    public Vector3 deathCamPos;
    public bool deathCamActive;

    /// <summary>
    /// Camera local pose captured in Start, used as the rest pose that shake jitters around and
    /// returns to.
    /// </summary>
    private Vector3 originPosition;
    private Quaternion originRotation;
    private float shake_decay;
    private float shake_intensity;
    static public Texture2D targeter;
    #endregion

    public GameObject cam;

    public void Start()
    {
        // Loaded into a static field, so all instances share one crosshair texture and the last
        // Start to run sets it.
        targeter = Resources.Load("GUI/HUD/Crosshair/crosshair") as Texture2D;

        // remember starting point for camera
        originPosition = Camera.main.transform.localPosition;
        originRotation = Camera.main.transform.localRotation;
    }

    public void Init()
    {
        instance = this;

        // NetworkPlayersManager's four holders and ShipMovementController.instance must be filled
        // before this runs, since both are read here without checks.
        hull = NetworkPlayersManager.hullHolder.data as WelteVia.ItemHullModel;
        engine = NetworkPlayersManager.engineHolder.data as WelteVia.ItemEngineModel;
        shield = NetworkPlayersManager.shieldHolder.data as WelteVia.ItemShieldModel;
        reactor = NetworkPlayersManager.reactorHolder.data as WelteVia.ItemReactorModel;

        hitPoints = hull.hitPoints;
        shieldValue = shield.capacity;
        capacitorCapacity = reactor.capacity;

        // The reactor curve gives the capacitor recharge rate as a function of fill fraction in
        // Update; the engine curves go to the movement controller, impulse over 0 to 1 and thrust
        // over -1 to 1.
        powerDistributionCurve = new DistributionCurve(reactor.powerGeneration);
        ShipMovementController.instance.impulseDistributionCurve = new DistributionCurve(engine.impulsePower, 0.0f, 1.0f);
        ShipMovementController.instance.thrustDistributionCurve = new DistributionCurve(engine.thrust, -1.0f, 1.0f);

        ship = gameObject;
        forceField = gameObject.GetComponent<Forcefield>();

        // Scans direct children for a Camera component; if several have one, the last one found
        // wins, and its local position is kept as camPos.
        for (int i = 0; i < gameObject.transform.childCount; ++i)
        {
            if (gameObject.transform.GetChild(i).GetComponent<Camera>())
            {
                cam = gameObject.transform.GetChild(i).gameObject;
                camPos = gameObject.transform.GetChild(i).transform.localPosition;
            }
        }
    }

    /// <summary>
    /// True only for the owning peer's ship while it is alive, with no menu open and chat inactive;
    /// Shake uses it so remote copies and dead or menu-bound players get no camera shake.
    /// </summary>
    private bool IsControllable()
    {
        if (networkView.isMine && instance.hitPoints > 0.0f && MenuStateController.instance.currentMenuState == MenuStateController.MenuState.None && !NetworkChatManager.instance.chatActive)
            return true;
        else
            return false;
    }

    void Update()
    {
        // Only the owning peer simulates energy and effects; other peers receive hit points,
        // shields and performance through uLink_OnSerializeNetworkView.
        if (networkView.isMine)
        {
            // Performance falls by 1 per second toward a floor of 1; for example, 3 reaches 1
            // after two seconds, and values at or below 1 are left alone.
            if (performance > 1.0f)
            {
                performance -= 1.0f * Time.deltaTime;
                if (performance < 1.0f)
                    performance = 1.0f;
            }

            if (hitPoints > 0.0f)
            {
                if (capacitorCapacity < reactor.capacity && hitPoints > 0.0f)
                {
                    // The recharge rate is read from the reactor curve at the current fill
                    // fraction (40 of 100 samples the curve at 0.4), and the result is then
                    // clamped to capacity.
                    capacitorCapacity += Time.deltaTime * powerDistributionCurve.GetPoint(capacitorCapacity / reactor.capacity);
                    if (capacitorCapacity > reactor.capacity)
                        capacitorCapacity = reactor.capacity;
                }

                // Shield energy cost is proportional to the share of a full charge gained this
                // frame. Capacity 100 at charge 20 takes 5 s, so a 0.02 s frame is 0.004 of a full
                // charge, costing 0.2 when fullChargePowerCost is 50.
                float fullChargeTime = (shield.capacity / shield.charge);
                float percentRatio = Time.deltaTime / fullChargeTime;
                float shieldCost = percentRatio * shield.fullChargePowerCost;

                //Charge Shield
                if (shieldValue < shield.capacity && capacitorCapacity > shieldCost && Time.time > lastShieldDamageTime + shield.delay)
                {

                    // Recharge runs only when the capacitor holds more than this frame's cost and
                    // shield.delay seconds have passed since the last shield hit. Restarting from
                    // empty tells other peers to show the shield again, pairing with the
                    // DeactivateShield sent when it dropped to zero.
                    if (shieldValue <= 0.0f)
                    {
                        networkView.RPC("ActivateShield", RPCMode.Others);
                    }

                    // Gain is charge per second, and any overshoot is clamped back to capacity.
                    shieldValue += shield.charge * Time.deltaTime;
                    capacitorCapacity -= shieldCost;
                    if (shieldValue > shield.capacity)
                        shieldValue = shield.capacity;
                }
            }

            if (!dead)
            {
                // Shake is counted per frame: intensity drops by shake_decay (0.05) every frame,
                // so Shake(0.05) or Shake(0.01) jitters for a single frame before the else branch
                // restores the rest pose.
                if (shake_intensity > 0)
                {
                    cam.transform.localPosition = originPosition + Random.insideUnitSphere * shake_intensity;
                    // Adds a random offset of up to 0.2 × intensity to each raw quaternion
                    // component.
                    cam.transform.localRotation = new Quaternion(
                    originRotation.x + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.y + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.z + Random.Range(-shake_intensity, shake_intensity) * .2f,
                    originRotation.w + Random.Range(-shake_intensity, shake_intensity) * .2f);
                    shake_intensity -= shake_decay;
                }
                else
                {
                    cam.transform.localPosition = originPosition;
                    cam.transform.localRotation = originRotation;
                }

                // Glare grows with hull loss: 25 of 100 hit points left gives an intensity of
                // 0.75.
                float ratio = 1.0f - (hitPoints / hull.hitPoints);
                cam.GetComponent<glareFxClassic>().intensity = ratio;
            }

            //Fade Static
            if (cam.GetComponent<NoiseEffect>().enabled)
            {
                // Static decays by 0.1 per frame per value, so a StaticBurst (0.8 to 1.0) clears
                // in about ten frames. A value that reaches or passes zero is set to exactly 0 on
                // the next frame, which lets the all-zero check turn the effect off.
                NoiseEffect noiseFXcomp = cam.GetComponent<NoiseEffect>();

                if (noiseFXcomp.grainIntensityMin > 0.0f)
                    noiseFXcomp.grainIntensityMin -= 0.1f;
                else
                    noiseFXcomp.grainIntensityMin = 0.0f;
                if (noiseFXcomp.grainIntensityMax > 0.0f)
                    noiseFXcomp.grainIntensityMax -= 0.1f;
                else
                    noiseFXcomp.grainIntensityMax = 0.0f;

                if (noiseFXcomp.scratchIntensityMin > 0.0f)
                    noiseFXcomp.scratchIntensityMin -= 0.1f;
                else
                    noiseFXcomp.scratchIntensityMin = 0.0f;
                if (noiseFXcomp.scratchIntensityMax > 0.0f)
                    noiseFXcomp.scratchIntensityMax -= 0.1f;
                else
                    noiseFXcomp.scratchIntensityMax = 0.0f;

                if (noiseFXcomp.grainIntensityMin == 0.0f && noiseFXcomp.grainIntensityMax == 0.0f && noiseFXcomp.scratchIntensityMin == 0.0f && noiseFXcomp.scratchIntensityMax == 0.0f)
                    noiseFXcomp.enabled = false;
            }
        }
    }

    /// <summary>
    /// Takes effect only when IsControllable; the decay is fixed at 0.05 per frame whatever the
    /// intensity.
    /// </summary>
    public void Shake(float intensity)
    {
        if (IsControllable())
        {
            // make my camera shake
            shake_intensity = intensity;
            shake_decay = 0.05f;
        }
    }

    /// <summary>
    /// Turns on the camera noise effect at near-full grain and scratch, which Update then fades
    /// out; Damage calls this on every hull hit.
    /// </summary>
    public void StaticBurst()
    {
        NoiseEffect noiseFXcomp = cam.GetComponent<NoiseEffect>();
        noiseFXcomp.enabled = true;
        noiseFXcomp.grainIntensityMin = 0.8f;
        noiseFXcomp.grainIntensityMax = 1.0f;

        noiseFXcomp.scratchIntensityMin = 0.8f;
        noiseFXcomp.scratchIntensityMax = 1.0f;
    }
    #region Damage

    /// <summary>
    /// Remote damage arrives as separate RPCs: the type, source and point calls set fields that the
    /// final DamageValue call consumes, so senders must send DamageValue last.
    /// </summary>
    [RPC]
    public void DamageType(TypeOfDamage damageType)
    {
        this.damageType = damageType;
    }

    [RPC]
    public void DamageFrom(string damageFrom)
    {
        this.damageFrom = damageFrom;
    }

    [RPC]
    public void DamagePoint(Vector3 damagePoint)
    {
        this.damagePoint = damagePoint;
    }

    [RPC]
    public void DamageValue(float damage)
    {
        // Uses the source and type stored by the earlier RPCs.
        Damage(damage, damageFrom, damageType);
    }

    public void Damage(float damage, string damageFrom, TypeOfDamage damageType)
    {
        if (networkView.isMine)
        {
            // Any hit on the owner breaks an active cloak by telling other peers the cloak action
            // ended.
            if (gameObject.GetComponent<CloakSpecial>() && gameObject.GetComponent<CloakSpecial>().active == true)
            {
                gameObject.GetComponent<CloakSpecial>().networkView.RPC("ActionEnd", RPCMode.Others, NetworkPlayersManager.playerHandle);
            }
            Debug.Log("Damage from :" + damageFrom + ":");
            if (networkView.isMine)
            {
                // The shield absorbs first and shieldDamage becomes the overflow. With shield 30
                // and damage 50, the overflow is 20, the shield goes to -20 and is clamped to 0,
                // and the hull loses 20. With shield 80, the overflow is -30, the shield stays
                // above 0 and the hull is untouched. With the shield already empty, the whole
                // damage goes to the hull.
                float shieldDamage = damage;

                if (shieldValue > 0.0f)
                {
                    instance.Shake(0.01f);
                    shieldDamage = damage - shieldValue;
                    shieldValue -= damage;
                    lastShieldDamageTime = Time.time;

                    if (shieldValue <= 0.0f)
                    {
                        // Other peers hide the shield once it is emptied.
                        networkView.RPC("DeactivateShield", RPCMode.Others);
                        shieldValue = 0.0f;
                    }
                }

                // The hull branch runs in the same call that emptied the shield, so overflow
                // carries through; a hit exactly equal to the shield still triggers static and
                // shake with zero hull loss.
                if (shieldValue == 0.0f && hitPoints > 0.0f)
                {
                    StaticBurst();
                    instance.Shake(0.05f);
                    hitPoints -= shieldDamage;
                    if (hitPoints <= 0.0f)
                    {
                        // The kill message is built first, from the damageFrom and damageType
                        // fields, before any death state changes.
                        string message = DeathMessage();
                        hitPoints = 0.0f;
                        dead = true;
                        // Respawn becomes possible ten seconds later; setting dead also stops
                        // shake and glare updates in Update.
                        respawnTime = Time.time + 10.0f;
                        NetworkPlayersManager.instance.playerDeaths += 1;
                        SetDeath();
                        // Other peers run Die with the message, and scores are then broadcast to
                        // all. Unless the kill was self-inflicted, judged by this method's
                        // damageFrom parameter, the killer's ship owner receives Score.
                        networkView.RPC("Die", RPCMode.Others, message);
                        NetworkPlayersManager.instance.networkView.RPC("UpdateScores", RPCMode.All, NetworkPlayersManager.playerHandle, NetworkPlayersManager.instance.playerKills, NetworkPlayersManager.instance.playerDeaths);
                        if (damageFrom != NetworkPlayersManager.playerHandle)
                        {
                            uLink.NetworkView.Get(NetworkPlayersManager.instance.GetPlayerDetails(damageFrom).ship).RPC("Score", uLink.RPCMode.Owner);
                        }
                        // Tells other peers to stop this ship's trails, then reloads both weapon
                        // controllers.
                        NetworkPlayersManager.instance.GetPlayerDetails(NetworkPlayersManager.playerHandle).ship.GetComponent<NetworkView>().RPC("StopTrails", RPCMode.Others);

                        ShipWeaponsController.instance.ReloadWeapons();
                    }
                }
            }
        }
    }

    public void Hit(float damage, string damageFrom, int damageType, Vector3 damagePoint)
    {

    }

    [RPC]
    public void Score()
    {
        // Runs on the killer's own peer: it counts the kill, reports it to the lobby with the
        // tournament ID (or an empty string when none is set), and broadcasts the new totals.
        NetworkPlayersManager.instance.playerKills += 1;
        uLobby.Lobby.RPC("IKilledSomeone", uLobby.Lobby.lobby, NetworkGameManager.instance.tournamentID == null ? "" : NetworkGameManager.instance.tournamentID);
        NetworkPlayersManager.instance.networkView.RPC("UpdateScores", RPCMode.All, NetworkPlayersManager.playerHandle, NetworkPlayersManager.instance.playerKills, NetworkPlayersManager.instance.playerDeaths);
    }

    [RPC]
    public void Die(string message)
    {
        // Runs on peers receiving the death: it logs the message to the combat chat, asks that
        // peer's others to spawn an explosion, and parks this copy at (1000, 1000, 1000).
        NetworkChatManager.instance.AddChatNetwork("combat", message);
        networkView.RPC("Explode", RPCMode.Others);
        gameObject.transform.position = new Vector3(1000, 1000, 1000);
    }
	
    [RPC]
    public void Explode()
    {
        // Spawns the Explosion prefab at this copy's current pose.
        Instantiate(Resources.Load("Explosion"), transform.position, transform.rotation);
    }

    void SetDeath()
    {
        // Death adds 1 to performance, reports the death to the lobby, records the death point and
        // moves the detached camera to a level viewpoint.
        instance.performance += 1f;
        uLobby.Lobby.RPC("IWasKilled", uLobby.Lobby.lobby, NetworkGameManager.instance.tournamentID == null ? "" : NetworkGameManager.instance.tournamentID);

        deathCamActive = true;
        deathCamPos = gameObject.transform.position;

        // Picks a level camera position by its distance to the death point. The first entry is
        // only a starting pick and its distance is never recorded, so with two or more entries the
        // nearest of the later ones wins; with a single entry, that one is used.
        Transform furthest = null;
        float furthestDistance = int.MaxValue;

        for (int i = 0; i < LevelCameras.instance.positions.Count; ++i)
        {
            if (furthest == null)
            {
                furthest = LevelCameras.instance.positions[i];
            }
            else
            {
                if (Vector3.Distance(LevelCameras.instance.positions[i].position, deathCamPos) < furthestDistance)
                {
                    furthestDistance = Vector3.Distance(LevelCameras.instance.positions[i].position, deathCamPos);
                    furthest = LevelCameras.instance.positions[i];
                }
            }
        }

        cam.transform.position = furthest.position;
        cam.transform.rotation = furthest.rotation;
        // Unparenting leaves the camera at the viewpoint instead of moving with the ship.
        cam.transform.parent = null;

        // Clearing weapon state here also stops both weapons firing.
        ShipMovementController.instance.ResetAll();
        ShipWeaponsController.instance.ResetAll();
    }

    void SetDeathCamPos()
    {
    }

    string DeathMessage()
    {
        // A self-kill is detected by damageFrom matching this player's handle; both names are
        // wrapped in rich-text color tags built from their player colors.
        string deadGuy = NetworkPlayersManager.playerHandle;
        string killedByGuy = NetworkPlayersManager.instance.GetPlayerDetails(damageFrom).name;

        string cOpen = string.Empty;
        string cClose = string.Empty;
        string cOpen2 = string.Empty;
        string cClose2 = string.Empty;

        Color color = NetworkPlayersManager.instance.networkPlayers[deadGuy].color;

        // Each channel maps 0..1 to 127..255 so names stay bright: 0 gives 127 (7F), 0.5 gives 191
        // (BF) and 1 gives 255 (FF), written as two hex digits in RGBA order.
        int r = (int)(color.r * 128) + 127;
        int g = (int)(color.g * 128) + 127;
        int b = (int)(color.b * 128) + 127;
        int a = (int)(color.a * 128) + 127;

        cOpen = "<color=#" + r.ToString("X2") + g.ToString("X2") + b.ToString("X2") + a.ToString("X2") + ">";
        cClose = "</color>";

        Color color2 = NetworkPlayersManager.instance.networkPlayers[killedByGuy].color;

        int r2 = (int)(color2.r * 128) + 127;
        int g2 = (int)(color2.g * 128) + 127;
        int b2 = (int)(color2.b * 128) + 127;
        int a2 = (int)(color2.a * 128) + 127;

        cOpen2 = "<color=#" + r2.ToString("X2") + g2.ToString("X2") + b2.ToString("X2") + a2.ToString("X2") + ">";
        cClose2 = "</color>";

        if (damageFrom == NetworkPlayersManager.playerHandle)
        {
            switch (damageType)
            {
                case TypeOfDamage.Impact:
                    return cOpen + deadGuy + cClose + " ran into something hard";
                case TypeOfDamage.Projectile:
                    return cOpen + deadGuy + cClose + " died with no honor";
                case TypeOfDamage.Beam:
                    return cOpen + deadGuy + cClose + " died with no honor";
                case TypeOfDamage.Explosive:
                    return cOpen + deadGuy + cClose + " didn't follow the safety instructions";
            }
        }
        else
        {
            switch (damageType)
            {
                case TypeOfDamage.Impact:
                    return cOpen2 + killedByGuy + cClose2 + " gave " + cOpen + deadGuy + cClose + " a bump";
                case TypeOfDamage.Projectile:
                    return cOpen2 + killedByGuy + cClose2 + " filled " + cOpen + deadGuy + cClose + " with holes";
                case TypeOfDamage.Beam:
                    return cOpen2 + killedByGuy + cClose2 + " melted " + cOpen + deadGuy + cClose + "'s face";
                case TypeOfDamage.Explosive:
                    return cOpen2 + killedByGuy + cClose2 + " gave " + cOpen + deadGuy + cClose + " a explosive exit";
            }
        }
        // Reached only if damageType falls outside the four cases; this text carries no color
        // tags.
        return deadGuy + " died, we don't know how.";
    }

    void DeathCam()
    {
        // Aims the camera along the direction from the death point to the ship's current position,
        // then backs it away along its view axis while a 1-unit ray behind it hits nothing.
        cam.transform.rotation = Quaternion.LookRotation(gameObject.transform.position - deathCamPos);
        Ray ray = new Ray(cam.transform.position, -cam.transform.forward);
        RaycastHit hitter = new RaycastHit();
        if (!Physics.Raycast(ray, out hitter, 1f))
        {
            cam.transform.Translate(-cam.transform.forward * Time.deltaTime);
        }
    }
    #endregion

    [RPC]
    public void AddResource(int amount)
    {
        // Adds one unit at a time up to maxResource through the property. For example, 2 + 5 with
        // a max of 3 ends at 3, and a start from 0 stamps lastUsed once, on the first increment.
        for (int i = 0; i < amount; ++i)
        {
            if (resource < maxResource)
                resource++;
        }
    }

    void OnCollisionEnter(Collision col)
    {
        if (networkView.isMine)
        {
            // Impact is the relative velocity along the first contact normal times the body's
            // mass. Only the part above 1.25 hurts, scaled by 50, so an impact of 2.25 deals 50
            // damage.
            float crashImpact = Vector3.Dot(col.contacts[0].normal, col.relativeVelocity) * rigidbody.mass;

            if (crashImpact > 1.25f)
            {
                // Calls the damage RPC handlers locally in the required order, naming this player
                // as the source, so a fatal crash uses the self-kill Impact message.
                DamagePoint(col.contacts[0].point);
                DamageType(ShipStatusController.TypeOfDamage.Impact);
                DamageFrom(NetworkPlayersManager.playerHandle);
                DamageValue((crashImpact - 1.25f) * 50f);
            }
        }
    }

    private void uLink_OnSerializeNetworkView(uLink.BitStream stream, uLink.NetworkMessageInfo info)
    {
        float currentHitPoints = 0.0f;
        float currentShields = 0.0f;
        float currentPerformance = 0.0f;
        // The owner writes hit points, shields and performance in that order; readers must read in
        // the same order and overwrite their local copies.
        if (stream.isWriting)
        {
            currentHitPoints = hitPoints;
            stream.Serialize(ref currentHitPoints);
            currentShields = shieldValue;
            stream.Serialize(ref currentShields);
            currentPerformance = performance;
            stream.Serialize(ref currentPerformance);
        }
        else
        {
            stream.Serialize(ref currentHitPoints);
            if (hitPoints != currentHitPoints)
            {
                hitPoints = currentHitPoints;
            }
            stream.Serialize(ref currentShields);
            if (shieldValue != currentShields)
            {
                shieldValue = currentShields;
            }
            stream.Serialize(ref currentPerformance);
            if (performance != currentPerformance)
            {
                performance = currentPerformance;
            }
        }
    }
}
