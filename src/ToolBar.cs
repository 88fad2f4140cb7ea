/*
 * Draws a row of texture buttons in a bar that slides in from the left edge when the mouse is over
 * it and springs back when it is not, leaving a thin strip showing. Listeners get ButtonClicked
 * with the clicked button's name. They also get Repainted for each button just before it is drawn,
 * so they can change the parallel buttonTexture and buttonTooltip arrays, which must be at least
 * as long as buttonName. With a controller, the Start button holds the bar open, the horizontal
 * axis moves the highlighted choice, and Fire1 activates it.
 */
using UnityEngine;

public class ToolBar : MonoBehaviour {

	public delegate void ButtonClick(string buttoName);
	public event ButtonClick ButtonClicked;
	public delegate void Repaint(string buttoName);
	public event Repaint Repainted;
	public string[] buttonName;
	public string[] buttonTooltip;
	public Texture[] buttonTexture;
	public int buttonSize;
	public float damping;
	public float inertia;

	public GUISkin skin;

	float whiteSpaceForInertia = 100f;

	Rect bar;
	float barVelocity;
	float minPos;

	bool forcedopen;
	int currentchoice;

	float lastxaxis;
	Rect currentrect;
	
	void Start () {
		// The closed position hides every button plus the spacer. With buttonSize 40 and three
		// buttons, minPos = -45*3 - 100 = -235 and the bar is 255 wide, so 20 px stay on screen.
		minPos = -(buttonSize + 5) * buttonName.Length - whiteSpaceForInertia;

		bar = new Rect(minPos, 0f, -minPos + 20, buttonSize + 10);
	
	}
	void Update () {
		if(XBoxControllerClick.UsingController()) {
			if(Input.GetButtonDown("Start")) {
				forcedopen = !forcedopen;
				if(forcedopen) {
					XBoxControllerClick.DisableControls();
				} else {
					XBoxControllerClick.EnableControls();
				}
			}
			if(forcedopen) {
				
				if(Input.GetButtonUp("Fire1")) {
					ButtonClicked(buttonName[currentchoice]);
					forcedopen = false;
					XBoxControllerClick.EnableControls();
					
				}
			}
		}
		Vector2 mousePos = Input.mousePosition;
		// Input reports y from the bottom of the screen while GUI rects measure from the top, so y
		// is flipped before the hit test.
		mousePos.y = Screen.height - mousePos.y;
		if(bar.Contains(mousePos) || forcedopen) {
			// The open target is -100, which pushes the 100 px spacer off screen. The velocity
			// term added afterwards lets the bar overshoot, and the spacer keeps that overshoot
			// from exposing a gap.
			bar.x = Mathf.SmoothDamp(bar.x, -whiteSpaceForInertia, ref barVelocity, damping);
		} else {
			bar.x = Mathf.SmoothDamp(bar.x, minPos, ref barVelocity, damping);
		}
		bar.x += barVelocity * inertia;
	}
	void OnGUI () {

		GUI.skin = skin;
		GUILayout.BeginArea(bar);
		GUILayout.BeginHorizontal("box");

		GUILayout.Space(whiteSpaceForInertia);

		for(int i = 0; i<buttonName.Length; i++) {
			if(Repainted != null) {
				Repainted(buttonName[i]);
			}
			if(GUILayout.Button(new GUIContent(buttonTexture[i], buttonTooltip[i]), GUILayout.Width(buttonSize), GUILayout.Height(buttonSize))) {
				if(ButtonClicked != null) {
					ButtonClicked(buttonName[i]);
					forcedopen = false;
					XBoxControllerClick.EnableControls();
				}
			}
			// GetLastRect gives a valid rect only during repaint, so the highlighted button's rect
			// is stored then for drawing the crosshair.
			if(i == currentchoice && Event.current.type == EventType.Repaint) {
				currentrect = GUILayoutUtility.GetLastRect();
			}
		}
		if(XBoxControllerClick.UsingController() && forcedopen) {
			Texture t = XBoxControllerClick.Crosshair();
			GUI.DrawTexture(currentrect, t);

			float newxaxis = Input.GetAxis("Horizontal");
			// Acting only when the axis crosses the 0.2 threshold moves the choice one step per
			// push, and the choice is clamped to the ends of the array.
			if(lastxaxis < 0.2f && newxaxis >= 0.2f) {
				if(currentchoice < buttonName.Length - 1) {
					currentchoice++;
				}
			} else if(lastxaxis > -0.2f && newxaxis <= -0.2f) {
				if(currentchoice > 0) {
					currentchoice--;
				}
			}
			lastxaxis = newxaxis;
		}

		GUILayout.EndHorizontal();
		GUILayout.EndArea();

		if(!string.IsNullOrEmpty(GUI.tooltip)) {
			// The tooltip is drawn after EndArea so it uses screen coordinates, offset 12 px from
			// the pointer.
			Vector2 mP = Event.current.mousePosition;
			GUI.Label(new Rect(mP.x + 12, mP.y + 12, 300, 20), GUI.tooltip);
			
		}
	}
}
