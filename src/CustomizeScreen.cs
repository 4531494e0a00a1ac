/*
 * Garage menu drawn in immediate-mode GUI each frame. It shows the player's credits and the
 * current drone hull, left weapon and right weapon, read from NetworkPlayersManager's holders.
 * Clicking a slot opens a third column listing either the player's bays (owned ones to equip,
 * unowned ones to buy) or the shared inventory for a weapon slot. Choosing an entry writes back
 * into NetworkPlayersManager and clears loadedDrone on the scene's GarageDrone component. Bay
 * purchases go out as a lobby RPC and are tracked in processing while they are pending.
 */
using UnityEngine;
using System.Collections.Generic;

public class CustomizeScreen : MenuBase {
	
	/// <summary>
	/// At most one of the three selection flags is true, because each slot button sets its own flag
	/// and clears the other two. Whichever flag is set decides what the third column lists.
	/// </summary>
	private bool hullSelection = false;
	private bool leftSelection = false;
	private bool rightSelection = false;
	
	/// <summary>
	/// Holds keys of the form "bay" plus the bay index for bays whose purchase RPC has been sent,
	/// so their button shows Processing instead of a second Buy.
	/// </summary>
	private List<string> processing = new List<string>();	
	
	
	void Start()
	{
		menuItems.Add(new MenuButton(new GUIContent("Back"), CancelButton, new Rect(20, nativeHeight - buttonHeight - 20, buttonWidth, buttonHeight)));		
	}
	
	void Update()
	{
			   
	}
	
    void OnGUI()
    {
		base.OnGUI();
		
		GUI.Label(new Rect(20, (buttonHeight+20) * 1, buttonWidth, buttonHeight), "Credits: "+NetworkPlayersManager.playerModel.credits);
		
		GUI.Label(new Rect(20, (buttonHeight+20) * 2, buttonWidth, buttonHeight), "Drone:");
		
			if(NetworkPlayersManager.hullHolder.data != null)
			{
				// The slot button takes the deactivated style while another slot is being chosen,
				// but it still responds to clicks.
				if(GUI.Button(new Rect(20+buttonWidth, (buttonHeight+20) * 2, buttonWidth, buttonHeight), NetworkPlayersManager.hullHolder.data.name, (!leftSelection && !rightSelection)?"SmallerTextButton":"SmallerTextButtonDeactivated"))
				{
					leftSelection = false;
					hullSelection = true;
					rightSelection = false;
				}
			}
				
		GUI.Label(new Rect(20, (buttonHeight+20)*3, buttonWidth, buttonHeight), "Left Weapon:");
		
			if(NetworkPlayersManager.weapon1Holder.data != null)
			{
				if(GUI.Button(new Rect(20+buttonWidth, (buttonHeight+20)*3, buttonWidth, buttonHeight), NetworkPlayersManager.weapon1Holder.data.name, (!hullSelection && !rightSelection)?"SmallerTextButton":"SmallerTextButtonDeactivated"))
				{
					leftSelection = true;
					hullSelection = false;
					rightSelection = false;
				}
			}
		
		GUI.Label(new Rect(20, (buttonHeight+20)*4, buttonWidth, buttonHeight), "Right Weapon:");
		
		     if(NetworkPlayersManager.weapon2Holder.data != null)
		     {
				if(GUI.Button(new Rect(20+buttonWidth, (buttonHeight+20)*4, buttonWidth, buttonHeight), NetworkPlayersManager.weapon2Holder.data.name, (!leftSelection && !hullSelection)?"SmallerTextButton":"SmallerTextButtonDeactivated"))
				{											
					leftSelection = false;
					hullSelection = false;
					rightSelection = true;
				}
			}		
		
		var button = GUI.skin.GetStyle("LongBasicButton");
		var buttonNot = GUI.skin.GetStyle("LongBasicButtonDeactivated");
		
		if(hullSelection)
		{
			// Bay buttons sit in the third column at row i+1, using the same buttonHeight+20
			// spacing as the slot rows.
			for(int i = 0; i < NetworkPlayersManager.playerModel.bays.Length; i++)
			{
				if(NetworkPlayersManager.playerModel.bays[i].owned)
				{
					if(GUI.Button(new Rect(20+buttonWidth*2, (buttonHeight+20)*(1*(i+1)), buttonWidth, buttonHeight), NetworkPlayersManager.playerModel.bays[i].hull.Replace("hull.", string.Empty), button))
					{	
						NetworkPlayersManager.instance.SetActiveBay(NetworkPlayersManager.playerModel.bays[i]);	
						hullSelection = false;
						
						GameObject go = GameObject.Find("GarageDrone");
						go.GetComponent<GarageDrone>().loadedDrone = false;
						
						// Leaving the loop after a click stops drawing the remaining bays for this
						// frame; they are drawn again on the next OnGUI pass.
						break;
					}
				}
				
				else
				{
					if(!processing.Contains("bay"+i))
					{
						// The sale price is price*(1-discount): a price of 1000 with a discount of
						// 0.25 shows "now 750". The button looks deactivated whenever credits are
						// below that figure.
						if(GUI.Button(new Rect(20+buttonWidth*2, (buttonHeight+20)*(1*(i+1)), buttonWidth, buttonHeight), "Buy "+NetworkPlayersManager.playerModel.bays[i].hull.Replace("hull.", string.Empty)+" was "+NetworkPlayersManager.playerModel.bays[i].price+" now "+NetworkPlayersManager.playerModel.bays[i].price*(1-NetworkPlayersManager.playerModel.bays[i].discount), (NetworkPlayersManager.playerModel.credits >= (NetworkPlayersManager.playerModel.bays[i].price * (1-NetworkPlayersManager.playerModel.bays[i].discount)))?button:buttonNot))
						{
							// The button stays clickable when unaffordable, so credits are checked
							// again here and a short purchase sends nothing.
							if(NetworkPlayersManager.playerModel.credits >= (NetworkPlayersManager.playerModel.bays[i].price * (1-NetworkPlayersManager.playerModel.bays[i].discount)))
							{
								// The purchase is requested from the lobby by bay index, and the
								// key is recorded so the same bay is not requested again while
								// waiting.
								uLobby.Lobby.RPC("PurchaseBay", uLobby.Lobby.lobby, i);
								processing.Add("bay"+i);
							}
							break;
						}
					}

					else
					{
						GUI.Button(new Rect(20+buttonWidth*2, (buttonHeight+20)*(1*(i+1)), buttonWidth, buttonHeight), "Processing", buttonNot);
						
						if(NetworkPlayersManager.playerModel.bays[i].owned)
							processing.Remove("bay"+i);
					}					
				}
			}
		}		
		
		if(leftSelection)
		{
			for(int i = 0; i < NetworkPlayersManager.inventroy.Count; i++)
			{
				// Inventory entries at indices 3, 4 and 6 are drawn deactivated and their clicks
				// do nothing; any other entry replaces the left weapon holder.
				if(GUI.Button(new Rect(20+buttonWidth*2, (buttonHeight+20)*(1*(i+1)), buttonWidth, buttonHeight), NetworkPlayersManager.inventroy[i].data.name, ((i == 3)||(i == 4)||(i == 6))?buttonNot:button))
				{
					if((i==3)||(i==4)||(i==6))
					{}
					
					else
					{
						NetworkPlayersManager.weapon1Holder = NetworkPlayersManager.inventroy[i];
						leftSelection = false;
						
						// Every hull or weapon change here clears loadedDrone on the object named
						// GarageDrone, which must exist in the scene for this lookup to succeed.
						GameObject go = GameObject.Find("GarageDrone");
						go.GetComponent<GarageDrone>().loadedDrone = false;
					}
				}
			}
		}
		
		if(rightSelection)
		{
			for(int i = 0; i < NetworkPlayersManager.inventroy.Count; i++)
			{
				if(GUI.Button(new Rect(20+buttonWidth*2, (buttonHeight+20)*(1*(i+1)), buttonWidth, buttonHeight), NetworkPlayersManager.inventroy[i].data.name, ((i == 3)||(i == 4)||(i == 6))?buttonNot:button))
				{
					if((i==3)||(i==4)||(i==6))
					{}
					
					else
					{
						NetworkPlayersManager.weapon2Holder = NetworkPlayersManager.inventroy[i];	
						rightSelection = false;
						
						GameObject go = GameObject.Find("GarageDrone");
						go.GetComponent<GarageDrone>().loadedDrone = false;
					}
				}
			}
		}
		
    }
		
	void CancelButton()
	{
		gameObject.GetComponent<MenuStateController>().ChangeStateBack();
	}
}
