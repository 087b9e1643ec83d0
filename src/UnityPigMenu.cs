#define UNITY_5_3_OR_NEWER
using System.Collections.Generic;

#if UNITY_5_3_OR_NEWER
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.EventSystems;	// PointerEventData.
using Rewired;
using Rewired.UI;
#endif

#if UNITY_5_3_OR_NEWER
using CoroutineFloat = System.Collections.IEnumerator;
using CoroutineVoid = System.Collections.IEnumerator;
#endif

public class UnityPigMenu : PigMenu
{
	protected GameObject uiObj;  // The main canvas of this UI obj.
	protected Transform cursor;
		
		
	protected GraphicRaycaster raycaster;  // For mouse
	protected Rewired.Integration.UnityUI.RewiredStandaloneInputModule inputModule; // For mouse
	
	protected UnitySolnoroButton backButton;
	
	protected string uiName = "ErrorUI";
	
	public UnityPigMenu()
	{

	}

	
	override public void resetMenu()
	{
		acceptsInput = true;
		setSubMenu(null);
		waitingSubMenu = null;
	} // end resetMenu

    override public System.Collections.IEnumerator PreLoadContent()
    {
		yield return base.PreLoadContent();

		var loadObj = GLTexture.AssetBundle.LoadAssetAsync<GameObject>(uiName);
		yield return loadObj;
		
		uiObj = GameObject.Instantiate(loadObj.asset as GameObject);
		
		uiObj.SetActive(false);
    }



	override public void LoadContent()
	{
		base.LoadContent();

		cursor = uiObj.transform.Find("Canvas").Find("Cursor");
		
		raycaster = uiObj.transform.Find("Canvas").GetComponent<GraphicRaycaster>();
		
		inputModule = EventSystem.current.GetComponent<Rewired.Integration.UnityUI.RewiredStandaloneInputModule>();  // For mouse
	}
	
	
	
	private Queue<ButtonActioner> waitingActioners = new Queue<ButtonActioner>();
	
	public void QueueActioner(ButtonActioner actioner) { waitingActioners.Enqueue(actioner); }
	
	
	
	
	override public void MenuUpdate(FrameTime frameTime)
	{
		base.MenuUpdate (frameTime);
		
			while (waitingActioners.Count > 0)
			{
				waitingActioners.Dequeue().activate();
			}
		
		
		if (MidGame.controlTypePlayer[0] == 0)
		{
			inputModule.allowMouseInput = true;
			raycaster.enabled = true;
		}
		else
		{
			if (inputModule.allowMouseInput == true)
			{
				inputModule.allowMouseInput = false;
				raycaster.enabled = false;
				
				
				// Process OnPointerExit events, or else buttons will stay blue when we switch from mouse back to keyboard/controller after starting game
				if (EventSystem.current.currentSelectedGameObject != null)
				{
					var lists = EventSystem.current.currentSelectedGameObject.GetComponents<IPointerExitHandler>();

					for (int i = 0; i < lists.Length; ++i)
					{
						lists[i].OnPointerExit(null);
					}
				}
			}
		}
		
		
		
		// Slow mode back button
		if (MidGame.staticMidGame.ButtonBackupWasPressed())
		{
			if (backButton != null && backButton.gameObject.activeSelf)
			{
				backButton.OnActionNow();
			}
		}
		
	} // end MenuUpdate
	


	override public bool IsButtonFocus()
	{
		return (EventSystem.current.currentSelectedGameObject != null && EventSystem.current.currentSelectedGameObject.activeInHierarchy);
	}



	override public void setTempSubMenu(MenuBase subMenu)
	{
		SetState(STATE_OFF);
		
		base.setTempSubMenu(subMenu);
	}

	
	
	override public void returnFromSubMenu()
	{
		base.returnFromSubMenu();
		SetState(STATE_ACTIVE);
	}
	


} // end class
