/*
 * Draws the radial action menu of an InteractiveObject with Unity's immediate-mode GUI. OpenMenu
 * places a 512 by 504 rectangle around the cursor, enables the component and runs AnimMenu, which
 * moves currentMenuAnim toward 1 in about 0.2 seconds; CloseMenu runs it back toward 0 and then
 * disables the component. While the menu is open or animating, OnGUI picks a frame from
 * currentMenuAnim and places one button per possible discrete interaction on a ring. It shows the
 * hovered action and the object name, and on mouse or key input either runs the hovered
 * interaction or sends OnMenuExit.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class InteractiveObjectMenu : MonoBehaviour
{
    private Texture[] menuAnimTextures;
	
	/// <summary>
	/// The skin used to draw the menu.
	/// </summary>
	[HideInInspector]
	public GUISkin skin;
	
	/// <summary>
	/// The menu animation texture.
	/// </summary>
	[HideInInspector]
	public Material animTexturesMaterial;

	private Rect menuRect;
	
	private Rect TitleRect = new Rect(128, 20, 256, 95);
	
	private float currentMenuAnim = 0;
	private bool openMenu = false;
	private bool closeMenu = false;
	
	private Interaction hoveredInteraction;
	
	private InteractiveObject interactiveObject;

	void Awake ()
	{
		interactiveObject = GetComponent<InteractiveObject> ();
		
		int texturesNumber = (int)(animTexturesMaterial.GetFloat ("_NoOfTex"));
		menuAnimTextures = new Texture [texturesNumber];
		
		for (int i = 0; i < texturesNumber; i++) {
			menuAnimTextures [i] = animTexturesMaterial.GetTexture ("_Tex" + i);
		}
		
		// Disabled until OpenMenu, so OnGUI doesn't run while the menu is closed.
		this.enabled = false;
	}

	public void OpenMenu ()
	{
		Vector3 mousePosition = Input.mousePosition;
		// GUI coordinates have y growing downward, so the screen y is flipped.
		Vector2 topleft_referenceishscreenspace = new Vector2 (mousePosition.x, Screen.height - mousePosition.y);
		
		
		// Centred horizontally on the cursor with its top 254 pixels above it, then clamped on
		// screen. On a 1920 by 1080 screen, a cursor at GUI (100, 180) gives x = max(0, 100 - 256)
		// = 0 and y = max(0, 180 - 254) = 0.
		menuRect = new Rect (Mathf.Clamp (topleft_referenceishscreenspace.x - 512 / 2, 0, Screen.width - 512), 
				Mathf.Clamp (topleft_referenceishscreenspace.y - 254, 0, Screen.height - 504), 512, 504);
		
		openMenu = true;
		closeMenu = false;
		
		this.enabled = true;
		// Stopping by name first keeps a single AnimMenu running; a reopen during closing
		// continues from the current currentMenuAnim instead of starting at 0.
		StopCoroutine ("AnimMenu");
		StartCoroutine ("AnimMenu");
	}
	
	public void CloseMenu ()
	{
		closeMenu = true;
		openMenu = false;
		
		StopCoroutine ("AnimMenu");
		StartCoroutine ("AnimMenu");
	}
	
	IEnumerator AnimMenu ()
	{
		if (openMenu) {
			while (currentMenuAnim < 1.0f) {
				yield return null;
				// At 5 per second, a full open takes 0.2 seconds.
				currentMenuAnim += Time.deltaTime * 5;
				currentMenuAnim = Mathf.Min (currentMenuAnim, 1.0f);
			}
			openMenu = false;
		}
		if (closeMenu) {
			while (currentMenuAnim > 0) {
				yield return null;
				currentMenuAnim -= Time.deltaTime * 5;
				currentMenuAnim = Mathf.Max (currentMenuAnim, 0.0f);
			}
			closeMenu = false;
			// Only a finished close disables the component; if OpenMenu restarts the coroutine
			// first, closeMenu is cleared and the component stays enabled.
			this.enabled = false;
		}
	}

    void OnGUI()
    {
		if(openMenu || closeMenu || interactiveObject.CurrentState == InteractiveObject.State.Menu)
		{
			GUI.skin = skin;
			// The frame index is floor((count - 1) * currentMenuAnim), so 0 shows the first
			// texture and 1 the last.
			GUI.DrawTexture(menuRect, menuAnimTextures[Mathf.FloorToInt((menuAnimTextures.Length-1)*currentMenuAnim)]);
			GUILayout.BeginArea(menuRect);
			float boxWidth = 256;
			float boxHeight = 252;
			float ringsRadius = 190;
			
			// The circle is split into count + 1 slots and buttons take slots 1 to count, leaving
			// the slot at 0°, the top, empty.
			float angle = 360f / (interactiveObject.PossibleDiscreteInteractions.Length+1);
			Vector2 mousePosition = Input.mousePosition;
			Vector2 gui_mouse_pos = GUIUtility.ScreenToGUIPoint(new Vector2(mousePosition.x, Screen.height - mousePosition.y));
			hoveredInteraction = null;
			for (int i=0;i<interactiveObject.PossibleDiscreteInteractions.Length;i++)
			{
				float iangle = (i+1)*angle;
				// Buttons appear as the animation grows, nearest the top first. With three
				// interactions at 90°, 180° and 270°, the side ones show from 0.5 and the bottom
				// one only at 1.
				if(1 - Mathf.Abs(180 - iangle)/180f <= currentMenuAnim)
				{
				// Sine for x and negative cosine for y around the centre (256, 252), with radius
				// 190, put 0° at the top and increase clockwise on screen.
				Vector2 position_gui = new Vector2 (ringsRadius* Mathf.Sin (iangle*Mathf.PI/180) + boxWidth, ringsRadius * -Mathf.Cos (((i+1)%(interactiveObject.PossibleDiscreteInteractions.Length+2))*angle*Mathf.PI/180) + boxHeight);
				Rect buttonPosition = new Rect (position_gui.x - 64, position_gui.y-64, 128, 128);
				
				
				// A button counts as hovered within 53 pixels of its centre; the last hovered one
				// drives the title text and the click.
				if(Vector2.Distance(position_gui,gui_mouse_pos) < 53)
				{
					hoveredInteraction = interactiveObject.PossibleDiscreteInteractions[i];
					GUI.DrawTexture (buttonPosition, interactiveObject.PossibleDiscreteInteractions[i].icon_Highlighted);
				}else{
					GUI.DrawTexture (buttonPosition, interactiveObject.PossibleDiscreteInteractions[i].icon);	
				}
				}
			}
			
			// TitleRect is relative to menuRect: the action sits just above its middle line and
			// the object name just below.
			GUILayout.BeginArea(TitleRect);
			GUIContent actionText = new GUIContent (hoveredInteraction == null?string.Empty:(string.Empty+(string)hoveredInteraction.action));
			Rect actionRect = GUILayoutUtility.GetRect (actionText, "label");
			GUI.Label (new Rect (TitleRect.width / 2 - actionRect.width / 2, TitleRect.height / 2 - actionRect.height, actionRect.width, actionRect.height), actionText);
			
			GUIContent objectNameText = new GUIContent ((string)interactiveObject.ObjectName);
			Rect objectNameRect = GUILayoutUtility.GetRect (objectNameText, "label");
			GUI.Label (new Rect (TitleRect.width / 2 - objectNameRect.width / 2, TitleRect.height / 2 , objectNameRect.width, objectNameRect.height), objectNameText);
			GUILayout.EndArea();
	
			GUILayout.EndArea();
	
			// Any mouse or key event away from every button sends OnMenuExit, which Process
			// ignores unless the object is in Menu state, so events during the closing animation
			// do nothing. Over a button, only a left-button release in Menu state acts.
			if(Event.current.isMouse || Event.current.isKey)
	        {
	            if(hoveredInteraction != null)
	            {
	                if(Event.current.button == 0 && Event.current.type == EventType.MouseUp
	                    && interactiveObject.CurrentState == InteractiveObject.State.Menu)
	                {
	                    // Runs the chosen interaction before the menu exit, while the object is
	                    // still in Menu state; not again while the menu closes.
	                    hoveredInteraction.OnInteraction();
	                    Event.current.Use();
	                    interactiveObject.Process(InteractiveObject.Transition.OnMenuExit);
	                }
	            }
	            else
	            {
	                Event.current.Use();
	                interactiveObject.Process(InteractiveObject.Transition.OnMenuExit);
	            }
	        }
	    }
    }
}
