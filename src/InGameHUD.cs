/*
 * Draws the in-game heads-up display for the local ship with Unity's immediate-mode GUI, in a
 * virtual screen 1920 units wide whose height follows the real aspect ratio. Each OnGUI rebuilds
 * that scale and lists every networked player with kills and deaths. While the ship has hit points
 * it calls the Draw* helpers for the horizon, status bars, throttle and weapons, then draws the
 * crosshair. Once the ship is dead it shows a countdown bar and then a Respawn button. Ship state
 * is read from the static instance fields of the ship and network controllers, so these parts draw
 * only once those fields are set.
 */
using System.Collections.Generic;
using UnityEngine;

public class InGameHUD : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so it stays null until this component has started.
	/// </summary>
	public static InGameHUD instance;
	private NetworkPlayersManager playerManager;
	private List<Texture2D> healthbar = new List<Texture2D>();
	private List<Texture2D> shieldbar= new List<Texture2D>();
	private Texture2D crosshair;
	/// <summary>
	/// Set to 1 by CrosshairFlash and lowered by 0.1 per frame in Update, so a flash lasts about
	/// ten frames whatever the frame rate.
	/// </summary>
	private float crosshairFlashTime;

	/// <summary>
	/// Virtual GUI size. The height comes from the real aspect ratio using integer arithmetic, so a
	/// 1280x720 screen gives 1920*720/1280 = 1080; OnGUI recomputes it every frame.
	/// </summary>
	protected float nativeWidth = 1920;
    protected float nativeHeight = 1920*Screen.height/Screen.width;

	private GUISkin skin;
	private GUIStyle labelStyle;
	private GUIStyle panelStyle;

    private Texture2D lockOnIndicator;

    /// <summary>
    /// Position of the lock-on marker in virtual units; it starts at the centre and DrawLockOn
    /// eases it toward a target.
    /// </summary>
    private Vector2 lockPos = new Vector2(0, 0);
    public GameObject target = null;

    /// <summary>
    /// True once the marker has settled within 10 units of its goal, either the target or the
    /// centre; while true, DrawLockOn snaps the marker straight to a target's position each call.
    /// </summary>
    public bool locked = false;
    /// <summary>
    /// Degrees the lock marker has spun, growing by 1 per second while it is locked on a target.
    /// </summary>
    private float rotation;

	// Use this for initialization
	void Start ()
	{
		instance = this;
		
		// Loads frames 27 down to 1, so index 0 holds frame 27 and the last index holds frame 1.
		for(int i = 26; i > -1; i--)
		{
			Texture2D tmp = Resources.Load("GUI/HUD/Health_Bar/Health_"+(i+1)) as Texture2D;
			healthbar.Add(tmp);
		}
		
		for(int i = 26; i > -1; i--)
		{
			Texture2D tmp = Resources.Load("GUI/HUD/Energy_Bar/Energy_"+(i+1)) as Texture2D;
			shieldbar.Add(tmp);
		}
		
		crosshair = Resources.Load("GUI/HUD/Crosshairs/Crosshairs/1") as Texture2D;

		playerManager = gameObject.GetComponent<NetworkPlayersManager>();
		
		
		skin = Resources.Load<GUISkin>("GUI/GUI");
		labelStyle = skin.FindStyle("ChatLabel");
		panelStyle = skin.FindStyle("Panel");

	    lockOnIndicator = Resources.Load("GUI/NewHUD/1920/LockOn") as Texture2D;

	    // The marker starts centred, which is the same resting point DrawLockOn eases back to when
	    // there is no target.
	    lockPos = new Vector2(nativeWidth/2, nativeHeight/2);
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Clamped so the timer never goes below zero; OnGUI tints the crosshair only while the
		// timer is above zero.
		if(crosshairFlashTime > 0)
		{
			crosshairFlashTime-= 0.1f;
			if(crosshairFlashTime < 0)
				crosshairFlashTime = 0;
		}
	}
	
	void OnGUI()
	{
	    // Recomputed every frame so a resized window changes the layout; rx and ry convert virtual
	    // units to pixels, for example a 1280-wide screen gives rx = 0.667.
	    nativeWidth = 1920;
	    nativeHeight = 1920 * Screen.height/Screen.width;

        float rx = Screen.width / nativeWidth;
        float ry = Screen.height / nativeHeight;
        GUI.matrix = Matrix4x4.TRS(new Vector3(rx, ry, 0), Quaternion.identity, new Vector3(rx, ry, 1));

		GUI.skin = skin;

		// The combat HUD needs both the weapon and status controllers; without them only the death
		// section further down can run.
		if(ShipWeaponsController.instance != null && ShipStatusController.instance != null)
		{
			// Returning here also skips the death and respawn section, so with an empty player
			// list nothing is drawn after the scaling.
			if(playerManager.playerGUIDs.Count == 0)
			{
				Debug.Log("no players");
				return;
			}
			
			// The player list uses the left half of the virtual screen.
			GUILayout.BeginArea(new Rect(0, 0, nativeWidth/2, nativeHeight));
			GUILayout.Label(string.Concat(new object[]
			{
				"<color=#ffffffa0>Players: (Kills: ",
				NetworkGameManager.instance.winKills,
				")</color>"
			}), labelStyle, new GUILayoutOption[]{});
			for(int i = 0; i < playerManager.playerGUIDs.Count; i++)
			{
				string startTag;
				string endTag;
				if(NetworkPlayersManager.instance.networkPlayers[playerManager.playerGUIDs[i]].connected)
				{
					Color myColor = NetworkPlayersManager.instance.networkPlayers[playerManager.playerGUIDs[i]].color;
					
					// Maps each channel from 0..1 onto 127..255 so names stay light enough to
					// read; r = 0.5 gives 64 + 127 = 191, written BF, and the A0 suffix sets
					// partial alpha. Disconnected players are shown in grey instead.
					int rIndex = (int)(myColor.r * 128) + 127;
					int gIndex = (int)(myColor.g * 128) + 127;
					int bIndex = (int)(myColor.b * 128) + 127;
					
					startTag = "<color=#"+rIndex.ToString("X2")+gIndex.ToString("X2")+bIndex.ToString("X2")+"A0>";
					endTag = "</color>";
				}
				else
				{
					startTag = "<color=#808080A0>";
					endTag = "</color>";
				}
				
				GUILayout.Label(string.Concat(new object[]
				{
					startTag,
					playerManager.networkPlayers[playerManager.playerGUIDs[i]].name,
					endTag,
					" - K",
					playerManager.networkPlayers[playerManager.playerGUIDs[i]].kills,
					"/D",
					playerManager.networkPlayers[playerManager.playerGUIDs[i]].deaths
				}), labelStyle, new GUILayoutOption[]
				{
					GUILayout.ExpandWidth(true)
				});
			}
			GUILayout.EndArea();
			
			// The gauges are hidden once hit points reach zero, but the crosshair below is still
			// drawn.
			if(ShipMovementController.instance != null && ShipStatusController.instance.hitPoints > 0 )
			{
				DrawBase();
				DrawCenter();
				DrawBars();
				DrawSpeed();
				DrawWeapons();
			}
			
			// GUI.color is global GUI state, so it is saved and restored to keep the yellow tint
			// on the crosshair alone.
			Color tmpColor = GUI.color;
			
			if(crosshairFlashTime > 0)
				GUI.color = Color.yellow;
			
			GUI.DrawTexture(new Rect(nativeWidth/2- crosshair.width/2, nativeHeight/2- crosshair.height/2, crosshair.width, crosshair.height), crosshair);
			
			GUI.color = tmpColor;
		}
		
		if(ShipStatusController.instance != null)
		{
			if(ShipStatusController.instance.dead)
			{
			    // Before respawnTime the countdown bar is shown; after that the Respawn button
			    // replaces it.
			    if (ShipStatusController.instance.respawnTime < Time.time)
			    {
			        float width = 512;
			        float height = 96;
			        if (GUI.Button(new Rect((nativeWidth - width)/2, (nativeHeight - height)/2, width, height), "Respawn"))
			        {
                        // Respawning refills hit points, shield and capacitor to the full values
                        // of the fitted hull, shield and reactor, and closes the chat.
                        ShipStatusController.instance.dead = false;
                        NetworkGameManager.instance.RespawnShip();
                        ShipStatusController.instance.hitPoints = ShipStatusController.instance.hull.hitPoints;
                        ShipStatusController.instance.shieldValue = ShipStatusController.instance.shield.capacity;
                        ShipStatusController.instance.capacitorCapacity = ShipStatusController.instance.reactor.capacity;

                        NetworkChatManager.instance.chatActive = false;
			        }
			    }else
			    {
			        Vector2 size = skin.label.CalcSize(new GUIContent("You died, but dont worry soon you will be able to get sweet vengence!"));

			        // Fraction of a 10-second window still left. The bar is centred and value *
			        // nativeWidth wide, so 5 seconds left gives barX = 480 and a width of 960, and
			        // the bar shrinks to nothing as time runs out.
			        float value = (ShipStatusController.instance.respawnTime - Time.time)/10.0f;

			        Rect panel = new Rect(0, nativeHeight / 2 - size.y / 2, nativeWidth, size.y);

			        float barX = nativeWidth/2 - value*nativeWidth/2;
			        Rect bar = new Rect(barX, nativeHeight / 2 - size.y / 2, nativeWidth - barX*2, size.y);

			        GUI.Label(panel, string.Empty, "Panel");
			        GUI.Label(bar, string.Empty, "RespawnBarFill");

			        GUI.Label(new Rect((nativeWidth - size.x) / 2, nativeHeight / 2 - size.y / 2 - 5, size.x, size.y), "You died, but dont worry soon you will be able to get sweet vengence!", skin.label);

			    }
			}
		}
	}
	
	/// <summary>
	/// Sizes the outer frame as a 16:9 box that covers the whole virtual screen and is never
	/// smaller than it, then centres it so any overflow is split evenly. On a 16:10 screen
	/// nativeHeight is 1200, so width = 2133.3, height rises from 1080 to 1200, and x = -106.7.
	/// </summary>
	public void DrawBase()
	{
	    float width = 1920*nativeHeight/1080;
	    float height = 1080*nativeWidth/1920;

	    if (width < nativeWidth)
	        width = nativeWidth;
        if (height < nativeHeight)
            height = nativeHeight;

        float x = (nativeWidth - width) / 2;
		float y = (nativeHeight - height) / 2;
	    
        GUI.Label(new Rect(x, y, width, height), "", "OuterCircle");
	}
	
	/// <summary>
	/// Draws the attitude display. The ladder texture is turned by the ship's roll (euler z) and
	/// scrolled by its pitch, then the opposite rotation is applied so the inner circle is drawn
	/// upright. The two RotateAroundPivot calls must stay paired, or every later GUI call inherits
	/// the roll.
	/// </summary>
	public void DrawCenter()
	{
		GUIUtility.RotateAroundPivot(ShipMovementController.instance.gameObject.transform.rotation.eulerAngles.z, new Vector2(Screen.width/2, Screen.height/2));
		Texture2D circle = skin.FindStyle("InnerLines").normal.background;
		// Repeat wrapping lets the scroll offset run past the texture's edge without clamping.
		circle.wrapMode = TextureWrapMode.Repeat;
		// Unity reports euler pitch as 0 to 360 degrees; each degree shifts the V offset by
		// -1/180, so 90 degrees scrolls the texture by -0.5.
		float scroll = -ShipMovementController.instance.gameObject.transform.rotation.eulerAngles.x/180.0f;
		// The V span is larger than 1, so the texture repeats several times down the 3840-unit
		// strip.
		GUI.DrawTextureWithTexCoords(new Rect((nativeWidth-1500)/2, (nativeHeight-3840)/2, 1500, 3840), circle, new Rect(0.0f, scroll, 1.0f, 5.4857144f), true);
		GUI.Label(new Rect((nativeWidth-695)/2, (nativeHeight-695)/2, 695, 695), string.Empty, "InnerCircleMarkers");
		GUIUtility.RotateAroundPivot(-ShipMovementController.instance.gameObject.transform.rotation.eulerAngles.z, new Vector2(Screen.width/2, Screen.height/2));
		GUI.Label(new Rect((nativeWidth-915)/2, (nativeHeight-950)/2, 915, 844), string.Empty, "InnerCircle");
	}
	
	/// <summary>
	/// Draws the bottom band and three percentage readouts, centred at x offsets 129 (shield), 304
	/// (power) and 479 (hull) inside the 581-wide band. Each value is truncated to a whole percent
	/// and turns red at 10 or below and yellow at 25 or below; 24.9 of 100 shows a yellow 24%.
	/// </summary>
	public void DrawBars()
	{
		Rect barBottom = new Rect((nativeWidth-581)/2, nativeHeight-75, 581, 75);
		GUI.Label(barBottom, string.Empty, "BarBand");
		
		float shieldPerc = (int)(ShipStatusController.instance.shieldValue/ShipStatusController.instance.shield.capacity*100);
		string shieldPercString = shieldPerc+"%";
		if(shieldPerc <= 10)
		    shieldPercString = "<color=#ff0000ff>"+shieldPercString+"</color>";
		else if(shieldPerc <= 25)
		    shieldPercString = "<color=#ffff00ff>"+shieldPercString+"</color>";
		
		Vector2 shieldPercSize = skin.FindStyle("HealthLabels").CalcSize(new GUIContent(shieldPercString));
		
		float shieldPercX = 129 - shieldPercSize.x/2 + barBottom.xMin;
		float shieldPercY = 45 - shieldPercSize.y/2 + barBottom.yMin;
		GUI.Label(new Rect(shieldPercX, shieldPercY, shieldPercSize.x, shieldPercSize.y), shieldPercString, "HealthLabels");
		
		
		float healthPerc = (int)(ShipStatusController.instance.hitPoints/ShipStatusController.instance.hull.hitPoints*100);
		string healthPercString = healthPerc+"%";
		if(healthPerc <= 10)
		    healthPercString = "<color=#ff0000ff>"+healthPercString+"</color>";
		else if(healthPerc <= 25)
		    healthPercString = "<color=#ffff00ff>"+healthPercString+"</color>";
		
		Vector2 healthPercSize = skin.FindStyle("HealthLabels").CalcSize(new GUIContent(healthPercString));
		
		float healthPercX = 479 - healthPercSize.x/2 + barBottom.xMin;
		float healthPercY = 45 - healthPercSize.y/2 + barBottom.yMin;
		

		GUI.Label(new Rect(healthPercX, healthPercY, healthPercSize.x, healthPercSize.y), healthPercString, "HealthLabels");
		
		float powerPerc = (int)(ShipStatusController.instance.capacitorCapacity/ShipStatusController.instance.reactor.capacity*100);
		string powerPercString = powerPerc+"%";
		if(powerPerc <= 10)
		    powerPercString = "<color=#ff0000ff>"+powerPercString+"</color>";
		else if(powerPerc <= 25)
		    powerPercString = "<color=#ffff00ff>"+powerPercString+"</color>";
		
		Vector2 powerPercSize = skin.FindStyle("PowerLabel").CalcSize(new GUIContent(powerPercString));
		
		float powerPercX = 304 - powerPercSize.x/2 + barBottom.xMin;
		float powerPercY = 40 - powerPercSize.y/2 + barBottom.yMin;
		
		GUI.Label(new Rect(powerPercX, powerPercY, powerPercSize.x, powerPercSize.y), powerPercString, "PowerLabel");
	}
	
	/// <summary>
	/// Places the throttle pointer on a 162-unit scale. A throttle of 1 gives speedPercent 0 (top),
	/// 0 gives the middle and -1 the bottom, and subtracting 9.5 centres the 19-tall pointer on
	/// that point. The number above the scale is the rigidbody's speed to one decimal place.
	/// </summary>
	public void DrawSpeed()
	{
		float speedLinesTop = (nativeHeight-162)/2;
		float speedLinesLeft = 50;
		float speedLinesHeight = 162;
		
		float speedPercent = 1.0f - (ShipMovementController.instance.throttle + 1)/2;
		float tmp = speedLinesHeight*speedPercent - 9.5f;
		
		GUI.Label(new Rect(speedLinesLeft-20, speedLinesTop + tmp, 16, 19), string.Empty, "SpeedPointer");
		GUI.Label(new Rect(speedLinesLeft, speedLinesTop, 51, 162), string.Empty, "SpeedLines");
		
		float speed = ShipMovementController.instance.rigidbody.velocity.magnitude;
		
		GUILayout.BeginArea(new Rect(speedLinesLeft, speedLinesTop-45, 100, 45));
		GUILayout.BeginHorizontal();
		GUILayout.Label(speed.ToString("F1"), "SpeedValue");
		GUILayout.Label("m/s", "SpeedMeasure");
		GUILayout.EndHorizontal();
		GUILayout.EndArea();
	}
	
	/// <summary>
	/// Stacks three 115-tall slots down the right edge, starting 173 units above the centre and 168
	/// wide: the left weapon, the right weapon, then the hull's special ability.
	/// </summary>
	public void DrawWeapons()
	{
		float weaponWidth = nativeWidth - 24;
		float weaponLeft = nativeWidth - 192;
		float weaponHeight = 115;
		float yPos = (nativeHeight)/2-173;

        GUILayout.BeginArea(new Rect(weaponLeft, yPos, weaponWidth - weaponLeft, weaponHeight));
		GUILayout.BeginVertical(new GUILayoutOption[]
		{
			GUILayout.ExpandWidth(true)
		});
		ShipWeaponsController.instance.leftWeaponController.DrawWeaponHUD();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		yPos+=weaponHeight;
		
		GUILayout.BeginArea(new Rect(weaponLeft, yPos, weaponWidth-weaponLeft, weaponHeight));
		GUILayout.BeginVertical(new GUILayoutOption[]
		{
			GUILayout.ExpandWidth(true)
		});
		ShipWeaponsController.instance.rightWeaponController.DrawWeaponHUD();
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		yPos+=weaponHeight;


        GUILayout.BeginArea(new Rect(weaponLeft, yPos, weaponWidth - weaponLeft, weaponHeight));
		GUILayout.BeginVertical(new GUILayoutOption[]
		{
			GUILayout.ExpandWidth(true)
		});
		SpecialController specialController = ShipStatusController.instance.ship.GetComponent<SpecialController>();
		GUIStyle nameStyle = GUI.skin.FindStyle("WeaponName");
		GUIStyle statusStyle = GUI.skin.FindStyle("WeaponStatus");
		// The ability name is the hull's specialScript with the text Special removed.
		GUILayout.Label(ShipStatusController.instance.hull.specialScript.Replace("Special", string.Empty), nameStyle, new GUILayoutOption[]
		{
			GUILayout.ExpandWidth(true)
		});

		// Depletion is checked first, so an empty resource reads Depleted even after the cooldown
		// ends; otherwise the ability is Ready once lastUsed + cooldownTime has passed, and
		// Charging before that.
		if (ShipStatusController.instance.resource == 0)
		{
		    GUILayout.Label("<color=#ff0000ff>Depleted</color>", statusStyle, new GUILayoutOption[]
		                                                                          {
		                                                                              GUILayout.ExpandWidth(true)
		                                                                          });
		}
		else if (Time.time > specialController.lastUsed + specialController.cooldownTime)
		{
		    GUILayout.Label("<color=#00ff00ff>Ready</color>", statusStyle, new GUILayoutOption[]
		                                                                       {
		                                                                           GUILayout.ExpandWidth(true)
		                                                                       });
		}else
		{
		    GUILayout.Label("<color=#ffff00ff>Charging</color>", statusStyle, new GUILayoutOption[]
		                                                                          {
		                                                                              GUILayout.ExpandWidth(true)
		                                                                          });
		}
		GUILayout.EndVertical();
		GUILayout.EndArea();
		
		GUIStyle amoStyle = GUI.skin.FindStyle("WeaponMissileAmo");
		GUIStyle weaponStyle = GUI.skin.FindStyle("WeaponMissile");
		
		Rect missileBackgroundLocation = new Rect(weaponWidth - weaponStyle.normal.background.width-16, yPos + 48, weaponStyle.normal.background.width, weaponStyle.normal.background.height);
		
		Rect missileLocation = new Rect(weaponLeft, missileBackgroundLocation.yMax-25, weaponWidth - weaponLeft, 25);

		// Fraction of the cooldown still remaining, clamped to 0..1 and forced to 1 while
		// depleted. The active texture covers the lower (1 - fraction) of the icon with matching
		// texture coordinates, so it fills upward as the cooldown runs; a 10 s cooldown used 4 s
		// ago gives 0.6 and covers the bottom 40%.
		float chargePercentage = (specialController.lastUsed + specialController.cooldownTime - Time.time)/specialController.cooldownTime;
	    if (chargePercentage > 1.0f || ShipStatusController.instance.resource == 0)
	        chargePercentage = 1.0f;
	    if(chargePercentage < 0.0f)
	        chargePercentage = 0.0f;

        Rect missileBlackBackgroundLocation = new Rect(weaponWidth - weaponStyle.normal.background.width - 16, yPos + 48 + chargePercentage * weaponStyle.normal.background.height, weaponStyle.normal.background.width, (1-chargePercentage) * weaponStyle.normal.background.height);

		GUI.DrawTexture(missileBackgroundLocation, weaponStyle.normal.background);
        GUI.DrawTextureWithTexCoords(missileBlackBackgroundLocation, weaponStyle.active.background, new Rect(0.0f, 0.0f, 1.0f, 1-chargePercentage), true);

        // The remaining special resource count is shown under the icon.
        GUI.Label(missileLocation, string.Empty+ShipStatusController.instance.resource, amoStyle);
	}

    /// <summary>
    /// Moves a lock-on marker toward a nearby enemy ship and draws it, red and spinning once
    /// locked. Positions are projected with the main camera and passed through GUI.matrix before
    /// being compared with the virtual screen centre.
    /// </summary>
    public void DrawLockOn()
    {
        if (target != null)
        {
            Vector3 targetPos = Camera.main.WorldToScreenPoint(target.transform.position);
            targetPos = GUI.matrix.MultiplyPoint(targetPos);
            // A target more than 500 units from the centre is dropped, and a marker more than 10
            // units from its target loses its lock.
            if (Vector2.Distance(new Vector2(nativeWidth/2, nativeHeight/2), targetPos) > 500)
            {
                target = null;
            }
            if (Vector2.Distance(targetPos, lockPos) > 10)
            {
                locked = false;
            }

            if (!locked)
            {
                // Eases the marker towards the target by a framerate-scaled fraction each call; it
                // counts as locked only once it comes within 10 units of the target.
                lockPos.x = Mathf.Lerp(lockPos.x, targetPos.x, 1f * Time.deltaTime);
                lockPos.y = Mathf.Lerp(lockPos.y, targetPos.y, 1f * Time.deltaTime);

                if (Vector2.Distance(targetPos, lockPos) < 10)
                {
                    locked = true;
                    lockPos = targetPos;
                }
            }
            else
            {
                lockPos = targetPos;
            }
        }
        else if (!locked)
        {
            lockPos.x = Mathf.Lerp(lockPos.x, nativeWidth/2, 1f * Time.deltaTime);
            lockPos.y = Mathf.Lerp(lockPos.y, nativeHeight/2, 1f * Time.deltaTime);

            if (Vector2.Distance(new Vector2(nativeWidth / 2, nativeHeight / 2), lockPos) < 10)
            {
                locked = true;
                lockPos = new Vector2(nativeWidth / 2, nativeHeight / 2);
            }
        }

	    // Chooses a target from other players' ships. A ship within 10 units of the centre always
	    // takes over, while one within 500 is taken only when nothing is targeted, so in that case
	    // the first ship in list order wins.
	    for (int i = 0; i < NetworkPlayersManager.instance.playerGUIDs.Count; i++)
	    {
	        if (NetworkPlayersManager.instance.playerGUIDs[i] == NetworkPlayersManager.playerHandle) continue;

	        GameObject player = NetworkPlayersManager.instance.networkPlayers[NetworkPlayersManager.instance.playerGUIDs[i]].ship;

	        if (player == null) continue;

	        Vector3 playerPos = Camera.main.WorldToScreenPoint(player.transform.position);
	        playerPos = GUI.matrix.MultiplyPoint(playerPos);
	        if (Vector2.Distance(new Vector2(nativeWidth / 2, nativeHeight / 2), playerPos) < 10)
	        {
                target = player;
	        }else if (Vector2.Distance(new Vector2(nativeWidth/2, nativeHeight/2), playerPos) < 500 && target == null)
	        {
                target = player;
	        }
	    }

        // The spin is applied only to this one draw; colour and matrix are restored afterwards so
        // later GUI calls are unaffected.
        Color tmpColor = GUI.color;
        Matrix4x4 tmpMatrix = GUI.matrix;

        Rect location = new Rect(lockPos.x - lockOnIndicator.width/2, lockPos.y - lockOnIndicator.height/2, lockOnIndicator.width, lockOnIndicator.height);

        if (locked && target != null)
        {
            GUI.color = Color.red;
	        rotation += 1.0f * Time.deltaTime;
            Vector3 playerPos = Camera.main.WorldToScreenPoint(target.transform.position);
            GUIUtility.RotateAroundPivot(rotation, new Vector2(playerPos.x, playerPos.y));
        }

        GUI.DrawTexture(location, lockOnIndicator);


        GUI.color = tmpColor;
        GUI.matrix = tmpMatrix;
    }

    /// <summary>
    /// Places a small marker around the centre for each other player's ship, pointing toward that
    /// ship. It uses only the x and y of the normalized world offset, scaled by nativeWidth/5.5 and
    /// nativeHeight/5.5, so a ship straight along +x appears about 349 units right of the centre.
    /// </summary>
    public void DrawIndicators()
    {
        for (int i = 0; i < NetworkPlayersManager.instance.playerGUIDs.Count; i++)
        {
            if (NetworkPlayersManager.instance.playerGUIDs[i] == NetworkPlayersManager.playerHandle ||
                NetworkPlayersManager.instance.networkPlayers[
                    NetworkPlayersManager.instance.playerGUIDs[i]].ship == null) continue;

            Vector3 offset = (NetworkPlayersManager.instance.networkPlayers[
                                   NetworkPlayersManager.instance.playerGUIDs[i]].ship.transform.position -
                               ShipStatusController.instance.gameObject.transform.position).normalized;

            Vector2 offsetVect = new Vector2(offset.x*nativeWidth/5.5f, offset.y*nativeHeight/5.5f);

            float dist = Vector3.Distance(ShipStatusController.instance.gameObject.transform.position,
                NetworkPlayersManager.instance.networkPlayers[
                    NetworkPlayersManager.instance.playerGUIDs[i]].ship.transform.position);
            Color tmp = GUI.color;
            Color color = NetworkPlayersManager.instance.networkPlayers[NetworkPlayersManager.instance.playerGUIDs[i]].color;

            // Opacity fades linearly with distance, from 1 up close to 0 at 100 or more; a
            // distance of 25 gives alpha 0.75.
            if (dist > 100)
                color.a = 0;
            else
                color.a = 1 - dist/100;

            GUI.color = color;

            GUI.Label(new Rect(nativeWidth/2 + offsetVect.x, nativeHeight/2 + offsetVect.y, 16, 19), string.Empty,
                "Indicator");

            GUI.color = tmp;
        }
    }
	
	/// <summary>
	/// Starts the yellow crosshair tint that Update counts down.
	/// </summary>
	public void CrosshairFlash()
	{
		crosshairFlashTime = 1f;
	}
}
