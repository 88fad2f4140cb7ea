/*
 * Drives the player and camera control scripts through scripted frames and checks what they do.
 * Every test builds its scene inside Play.Scene, then advances time with Host.Frame or Host.Run
 * while feeding mouse, key, button and axis input through Host. It then asserts on transforms,
 * component state and the draw record. Play.Point aims the mouse at an object and Play.Click
 * clicks there. MouseOverGUI.isOverGUI and DisplayScore.score are static and outlive a test, so
 * the tests that depend on them set them first.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Player and camera controls.
public class ControlsTests
{
	/// Notes the mouse messages that reach its object.
	class Log : MonoBehaviour
	{
		/// <summary>
		/// Entries are added in call order, so tests can compare the whole sequence of mouse
		/// messages and not only which ones arrived.
		/// </summary>
		public List<string> seen = new List<string>();
		void OnMouseEnter() { seen.Add("Enter"); }
		void OnMouseOver() { seen.Add("Over"); }
		void OnMouseExit() { seen.Add("Exit"); }
		void OnMouseDown() { seen.Add("Down"); }
	}

	/// <summary>
	/// Tagged MainCamera so Camera.main finds it. The pitch is a world Euler x, so 45 looks down at
	/// 45 degrees.
	/// </summary>
	static GameObject MainCamera(Vector3 at, float pitch)
	{
		GameObject cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = at;
		cam.transform.eulerAngles = new Vector3(pitch, 0, 0);
		cam.AddComponent<Camera>();
		return cam;
	}

	/// <summary>
	/// The size is the collider's full extent, so a size of 4 reaches 2 to either side of the
	/// centre.
	/// </summary>
	static GameObject Box(string name, Vector3 at, Vector3 size)
	{
		GameObject box = new GameObject(name);
		box.transform.position = at;
		box.AddComponent<BoxCollider>().size = size;
		return box;
	}

	/// <summary>
	/// Allows 0.01 of drift. An angle of 359.999 would still fail against 0, so expected angles are
	/// written in their 0 to 360 form.
	/// </summary>
	static void Near(Vector3 expected, Vector3 actual) { Assert.True(Vector3.Distance(expected, actual) < 0.01f, expected + " != " + actual); }

	[Fact]
	public void MouseLookTurnsWithMouseWhileItsButtonIsHeldAndWithKeyboardAxes()
	{
		Transform head = null;
		Play.Scene(() => {
			head = new GameObject("Head").transform;
			head.gameObject.AddComponent<Rigidbody>();
			MouseLook look = head.gameObject.AddComponent<MouseLook>();
			look.sensitivityY = 2;
			look.buttonToClick = "Fire2";
		});
		// Adding MouseLook is expected to freeze the rigidbody's rotation so physics cannot turn
		// the head.
		Assert.True(head.rigidbody.freezeRotation);
		Host.Axis("Mouse X", 1);
		Host.Axis("Mouse Y", 10);
		// Fire2 is not held yet, so this frame's mouse input must leave the head unturned.
		Host.Frame();
		Near(Vector3.zero, head.localEulerAngles);
		Host.Button("Fire2", true);
		// Mouse Y of 10 at sensitivity 2 drives the pitch past its limit within 0.1 s. An x of 300
		// is that limit of -60 written as 360 - 60.
		Host.Run(0.1f);
		Near(new Vector3(300, 25, 0), head.localEulerAngles); // pitch clamped at 60
		Host.Button("Fire2", false);
		Host.Axis("Horizontal2", -1);
		Host.Axis("Vertical2", -100);
		Host.Frame();
		// With the button released, the keyboard axes still turn the head. Yaw goes from 25 to 20,
		// and the large Vertical2 pushes the pitch to the opposite limit, +60.
		Near(new Vector3(60, 20, 0), head.localEulerAngles);
		Host.Mouse(-1, 0); // off the window: nothing turns
		Host.Frame();
		Near(new Vector3(60, 20, 0), head.localEulerAngles);
	}

	[Fact]
	public void BorderLookTurnsNearTheEdgesAndDragLookFollowsTheDrag()
	{
		// The static flag may be left true by another test, and both looks are expected to stand
		// still while it is set.
		MouseOverGUI.isOverGUI = false;
		Transform border = null, drag = null;
		Play.Scene(() => {
			MainCamera(Vector3.zero, 0);
			MouseLookBorder edge = new GameObject("Border").AddComponent<MouseLookBorder>();
			edge.xThreshold = edge.yThreshold = 0.2f;
			border = edge.transform;
			drag = new GameObject("Drag").AddComponent<GoogleLikeMouseLook>().transform;
		});
		// The first frame had the mouse in the bottom left corner: one degree left and down.
		Near(new Vector3(1, 359, 0), border.localEulerAngles);
		Host.Mouse(512, 384);
		Host.MouseButton(0, true);
		Host.Frame();
		Host.Mouse(608, 432); // within the threshold around the centre
		Host.Frame();
		Host.MouseButton(0, false);
		// 60 degrees of view per 768 pixels: 96 px right turns 7.5 left, 48 px up 3.75 down.
		Near(new Vector3(3.75f, 352.5f, 0), drag.localEulerAngles);
		// At the right edge the yaw goes from 359 (-1) to 9 over 0.2 s, while the pitch stays at
		// 1.
		Host.Mouse(1024, 384);
		Host.Run(0.2f);
		Near(new Vector3(1, 9, 0), border.localEulerAngles);
		Host.Mouse(1100, 384); // off the window
		Host.Frame();
		// At the top edge for 1.5 s, the pitch goes up to x 300 (-60) and the yaw stays at 9.
		Host.Mouse(512, 768);
		Host.Run(1.5f);
		Near(new Vector3(300, 9, 0), border.localEulerAngles);
		// Over the GUI, a corner mouse must not turn the border look and a 100 px drag must not
		// turn the drag look, so both angles stay as they were.
		MouseOverGUI.isOverGUI = true;
		Host.Mouse(0, 0);
		Host.MouseButton(0, true);
		Host.Frame();
		Host.Mouse(100, 100);
		Host.Frame();
		MouseOverGUI.isOverGUI = false;
		Near(new Vector3(300, 9, 0), border.localEulerAngles);
		Near(new Vector3(3.75f, 352.5f, 0), drag.localEulerAngles);
	}

	[Fact]
	public void CameraSettlesAtEyeHeightCrouchesAndLowersUnderACeiling()
	{
		Transform eyes = null;
		Play.Scene(() => {
			GameObject player = new GameObject("Player");
			player.transform.position = Vector3.up; // height 2: the feet at 0
			AjustableHeightCamera height = player.AddComponent<AjustableHeightCamera>();
			height.characterController = player.AddComponent<CharacterController>();
			GameObject cam = new GameObject("Eyes");
			cam.transform.parent = player.transform;
			cam.transform.localPosition = Vector3.zero;
			height.ajustableCamera = cam.AddComponent<Camera>();
			height.VerticalDistanceToCollider = 0.5f;
			height.VerticalSmoothInSeconds = 0.1f;
			eyes = cam.transform;
		});
		Host.Run(1);
		// The eyes settle from their start at the player's centre (y 1) to a standing height of
		// 1.65.
		Assert.Equal(1.65f, eyes.position.y, 2);
		Host.Key(KeyCode.RightControl, true);
		Host.Run(1);
		Assert.Equal(1.1f, eyes.position.y, 2);
		Host.Key(KeyCode.RightControl, false);
		GameObject ceiling = Box("Ceiling", new Vector3(0, 2.55f, 0), new Vector3(4, 1, 4)); // its underside at 2.05
		Host.Run(1);
		// 1.55 is the ceiling's underside, 2.05, less VerticalDistanceToCollider, 0.5. This is
		// below the standing 1.65.
		Assert.Equal(1.55f, eyes.position.y, 2);

		// Walking at 1.5 m/s toward its edge, now at x 2, the eyes dip 0.3 s before the head is under it.
		ceiling.transform.position = new Vector3(4, 2.55f, 0);
		// A second of settling brings the eyes back to 1.65 before the walk, so the loop's 1.64
		// threshold catches the first dip.
		Host.Run(1);
		Transform player = eyes.parent;
		while (eyes.position.y > 1.64f) {
			// The player moves 0.03 a frame, and the loop stops on the first frame the eyes fall
			// below 1.64.
			player.position += Vector3.right * 0.03f;
			Host.Frame();
		}
		// Passes only if the dip starts while the player is still more than 0.7 short of the edge
		// at x 2, that is before x 1.3.
		Assert.True(2 - player.position.x > 0.7f, player.position.x.ToString());
	}

	[Fact]
	public void ClickGoToWalksWhereTheFloorIsClickedAndFadesItsCursors()
	{
		// Reset because the static flag may still be true from another test, and a true flag would
		// stop clicks from walking.
		MouseOverGUI.isOverGUI = false;
		GameObject a = null, b = null, hazard = null, cursor = null;
		NavMeshAgent agent = null;
		Material tint = null;
		Projector projector = null, lamp = null;
		Play.Scene(() => {
			MainCamera(new Vector3(0, 6, -6), 45);
			Box("Floor", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40));
			hazard = Box("Socket", new Vector3(-2, 0.5f, 0), Vector3.one);
			hazard.AddComponent<Highlight>().HighlightMaterial = new Material(Shader.Find("Highlight"));
			hazard.AddComponent<DangerousObject>();
			GameObject bar = new GameObject("Toolbar");
			// In viewport units the toolbar covers x 0 to 1 and y 0 to 0.1. On the 1024 by 768
			// screen that is the bottom 76.8 pixels, so Mouse(512, 20) later falls on it.
			bar.transform.position = new Vector3(0.5f, 0.05f, 0);
			bar.transform.localScale = new Vector3(1, 0.1f, 1);
			bar.AddComponent<GUITexture>();
			bar.AddComponent<MouseOverGUI>();
			a = new GameObject("A");
			a.transform.position = new Vector3(2, 0, 1);
			b = new GameObject("B");
			b.transform.position = new Vector3(-1, 0, 3);
			ClickGoTo go = new GameObject("Player").AddComponent<ClickGoTo>();
			agent = go.GetComponent<NavMeshAgent>();
			go.cursor = cursor = new GameObject("Cursor");
			go.pickCursor = new GameObject("Pick");
			ColorFader fader = go.pickCursor.AddComponent<ColorFader>();
			fader.MaterialToFade = tint = new Material(Shader.Find("Projector"));
			fader.ColorProperty = "_TintColor";
			tint.SetColor("_TintColor", new Color(1, 1, 1, 0.8f));
			go.gotoCursor = new GameObject("Goto");
			go.gotoCursor.AddComponent<ProjectorFader>().maxNearClipPlane = 5;
			projector = go.gotoCursor.GetComponent<Projector>();
			lamp = new GameObject("Lamp").AddComponent<ProjectorFader>().GetComponent<Projector>();
		});
		Play.Point(a);
		Host.Run(0.5f);
		Near(a.transform.position, cursor.transform.position);
		Assert.Equal(0.8f, tint.GetColor("_TintColor").a, 2); // over the floor: the pick cursor shows
		Assert.Equal(5, projector.nearClipPlane, 2); // the goto cursor only while pressed
		Assert.Equal(0.1f, lamp.nearClipPlane, 2); // no message yet: it keeps its near plane
		Host.MouseButton(0, true);
		Host.Run(0.5f);
		Assert.Equal(0.1f, projector.nearClipPlane, 2);
		Host.MouseButton(0, false);
		// Releasing the press sets the walk target, and 1.5 s lets the agent reach A.
		Host.Run(1.5f);
		Near(a.transform.position, agent.destination);
		Near(a.transform.position, agent.transform.position);
		Play.Point(b); // a drag of 10 px
		Host.MouseButton(0, true);
		Host.Frame();
		// A 10 px move between press and release is a drag, which must not set a new destination.
		Host.Mouse(Input.mousePosition.x + 10, Input.mousePosition.y);
		Host.MouseButton(0, false);
		Host.Frame();
		Host.Mouse(512, 20); // over the toolbar
		// The toolbar carries MouseOverGUI, so this click is expected to be ignored.
		Play.Click();
		Play.Point(hazard);
		Play.Click();
		DisplayScore.score = 0; // the hazard took the click: undo its point
		// Still A: the drag, the toolbar click and the hazard click all left the destination
		// unchanged.
		Near(a.transform.position, agent.destination);
		Play.Point(b); // off the GUI again, a click walks
		Play.Click();
		Near(b.transform.position, agent.destination);
		// With the mouse off the window, the pick cursor is expected to fade to zero alpha.
		Host.Mouse(-10, -10);
		Host.Run(0.5f);
		Assert.Equal(0, tint.GetColor("_TintColor").a, 2);
	}

	[Fact]
	public void CatWandersBetweenItsPositionsAndDodgesOnATrigger()
	{
		GameObject cat = null, dog = null;
		Vector3[] spots = { new Vector3(2, 0, 0), new Vector3(0, 0, 2), new Vector3(-2, 0, 0), new Vector3(0, 0, -2), new Vector3(1.5f, 0, 1.5f) };
		Play.Scene(() => {
			cat = Box("Cat", Vector3.zero, Vector3.one);
			cat.AddComponent<NavMeshAgent>();
			cat.AddComponent<CatBehaviour>().positions = spots.Select(p => { GameObject s = new GameObject("Spot"); s.transform.position = p; return s; }).ToArray();
			// The dog waits 50 units up, away from the cat, until it is moved onto it.
			dog = Box("Dog", Vector3.up * 50, Vector3.one);
			dog.collider.isTrigger = true;
		});
		NavMeshAgent agent = cat.GetComponent<NavMeshAgent>();
		List<Vector3> arrivals = new List<Vector3>();
		// Capped at 30 s of game time, so a cat that stops arriving ends the loop and fails the
		// count below.
		while (arrivals.Count < 8 && Time.time < 30) {
			Host.Frame();
			// A frame counts as an arrival when the agent is within 0.1 of its destination.
			// Consecutive entries must differ, so the cat has to pick another spot on the very
			// frame it arrives.
			if (agent.remainingDistance < 0.1f)
				arrivals.Add(agent.destination);
		}
		Assert.Equal(8, arrivals.Count);
		Assert.All(arrivals, p => Assert.Contains(p, spots));
		for (int i = 1; i < arrivals.Count; i++)
			Assert.NotEqual(arrivals[i - 1], arrivals[i]);
		Vector3 before = agent.destination;
		dog.transform.position = cat.transform.position;
		Host.Frame();
		// Deactivated right after one frame, so the trigger overlap lasts only that frame.
		dog.SetActive(false);
		Assert.NotEqual(before, agent.destination);
		Assert.False(cat.collider.enabled);
		// The collider is expected to stay off for about a second: still off at 0.9 s and back on
		// by 1.1 s.
		Host.Run(0.9f);
		Assert.False(cat.collider.enabled);
		Host.Run(0.2f);
		Assert.True(cat.collider.enabled);
	}

	[Fact]
	public void ControllerModeHoversTheCentreAndSwitchesTheMouseLooks()
	{
		GameObject target = null, wall = null, player = null;
		Play.Scene(() => {
			MainCamera(Vector3.zero, 0).AddComponent<XBoxControllerClick>().mCrosshair = new Texture2D(64, 64) { name = "crosshair" };
			target = Box("Target", new Vector3(0, 0, 5), Vector3.one);
			target.AddComponent<Log>();
			wall = Box("Wall", new Vector3(0, 0, 10), new Vector3(4, 4, 1));
			wall.AddComponent<Log>();
			player = new GameObject("First Person Controller");
			player.AddComponent<MouseLook>();
			GameObject head = new GameObject("Head");
			head.transform.parent = player.transform;
			head.AddComponent<MouseLook>();
		});
		// Before any controller input, mouse mode holds and no crosshair is drawn.
		Assert.False(XBoxControllerClick.UsingController());
		Assert.DoesNotContain(Host.Record, d => d.Texture == "crosshair");
		// A non-zero Horizontal2 axis with Fire1 held is expected to switch to controller mode
		// within one frame.
		Host.Axis("Horizontal2", 0.5f);
		Host.Button("Fire1", true);
		Host.Frame();
		Assert.True(XBoxControllerClick.UsingController());
		Assert.True(Screen.lockCursor);
		// A 64 by 64 crosshair is centred on the 1024 by 768 screen: (1024 - 64) / 2 = 480 and
		// (768 - 64) / 2 = 352.
		Assert.Contains(Host.Record, d => d.Texture == "crosshair" && d.Rect.x == 480 && d.Rect.y == 352);
		// Moving the target off the centre ray ends its hover. The wall behind it at z 10 is hit
		// next, and moving the wall away ends that hover too.
		target.transform.position = Vector3.up * 50;
		Host.Frame();
		wall.transform.position = Vector3.up * 50;
		Host.Frame();
		// Down comes from Fire1 being held while the target was at the centre.
		Assert.Equal(new[] { "Enter", "Over", "Down", "Exit" }, target.GetComponent<Log>().seen);
		Assert.Equal(new[] { "Enter", "Exit" }, wall.GetComponent<Log>().seen);
		XBoxControllerClick.DisableControls();
		// Both MouseLooks are checked, the player's own and the child Head's, because
		// GetComponentsInChildren includes the root.
		Assert.All(player.GetComponentsInChildren<MouseLook>(), l => Assert.False(l.enabled));
		Assert.False(Camera.main.GetComponent<XBoxControllerClick>().enabled);
		XBoxControllerClick.EnableControls();
		Assert.All(player.GetComponentsInChildren<MouseLook>(), l => Assert.True(l.enabled));
		Assert.True(Camera.main.GetComponent<XBoxControllerClick>().enabled);
	}

	[Fact]
	public void CursorFollowsLockAndHideAndMouseOverGUIFollowsTheMouse()
	{
		MouseOverGUI.isOverGUI = false;
		LockCursor lockCursor = null;
		HideCursor hide = null;
		GameObject gui = null;
		Play.Scene(() => {
			GameObject cursor = new GameObject("Cursor");
			lockCursor = cursor.AddComponent<LockCursor>();
			hide = cursor.AddComponent<HideCursor>();
			gui = new GameObject("Menu");
			gui.transform.position = new Vector3(0.5f, 0.5f, 0);
			gui.transform.localScale = new Vector3(0.2f, 0.2f, 1);
			gui.AddComponent<GUITexture>();
			gui.AddComponent<MouseOverGUI>();
		});
		Assert.True(Screen.lockCursor);
		Assert.False(Screen.showCursor);
		Screen.lockCursor = false; // the player releases it
		Host.Frame();
		// After the player releases the cursor, the next frame is expected to lock it again.
		Assert.True(Screen.lockCursor);
		lockCursor.enabled = hide.enabled = false;
		// Disabling the two behaviours unlocks and shows the cursor at once, with no frame in
		// between. Enabling them reapplies both at once as well.
		Assert.False(Screen.lockCursor);
		Assert.True(Screen.showCursor);
		lockCursor.enabled = hide.enabled = true;
		Assert.True(Screen.lockCursor);
		Assert.False(Screen.showCursor);
		// The menu covers 204.8 by 153.6 pixels around the screen centre, so pointing at it sets
		// the flag, and (10, 10) lies outside it.
		Play.Point(gui);
		Host.Frame();
		Assert.True(MouseOverGUI.isOverGUI);
		Host.Mouse(10, 10);
		Host.Frame();
		Assert.False(MouseOverGUI.isOverGUI);
	}

	[Fact]
	public void MinimapPlacesTheMarkerKeepsToTheRightEdgeAndScrolls()
	{
		GameObject player = null, marker = null, map = null, scroll = null;
		Play.Scene(() => {
			// An imported floor plan: its mesh in local x,y, turned to lie on the ground.
			GameObject zone = new GameObject("Zone");
			zone.transform.eulerAngles = new Vector3(-90, 0, 0);
			GameObject plan = new GameObject("Plan");
			plan.transform.parent = zone.transform;
			plan.transform.localRotation = Quaternion.identity;
			// This scale makes the mapped area 20 by 10 world units.
			plan.transform.localScale = new Vector3(20, 10, 1);
			plan.AddComponent<MeshRenderer>();
			player = new GameObject("Player");
			marker = new GameObject("Marker");
			marker.transform.localPosition = Vector3.forward;
			MovePlayerPos move = new GameObject("Minimap").AddComponent<MovePlayerPos>();
			move.mappedZone = zone;
			move.playerPositionInWorld = player;
			move.playerPositionOnMap = marker;
			map = new GameObject("Map");
			map.AddComponent<MinimapPosition>();
			scroll = new GameObject("Scroll");
			scroll.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
			scroll.AddComponent<mapScroll>();
		});
		// Traced: x 5 / 20 = 0.25 and z 2.5 / 10 = 0.25. Later, -10 / 20 and -5 / 10 both give
		// -0.5.
		player.transform.position = new Vector3(5, 0, 2.5f);
		Host.Frame();
		// The marker keeps its local z of 1 from its start, and only x and y follow the player.
		Near(new Vector3(0.25f, 0.25f, 1), marker.transform.localPosition);
		player.transform.position = new Vector3(-10, 0, -5);
		Host.Frame();
		Near(new Vector3(-0.5f, -0.5f, 1), marker.transform.localPosition);
		// Both expected map positions are 2 * (width - height / 4) / height. Here 192 is 768 / 4,
		// and after the resize 180 is 720 / 4.
		Near(new Vector3(2 * (1024 - 192) / 768f, -1.5f, 10), map.transform.localPosition);
		Host.ScreenSize(1280, 720);
		Host.Run(0.44f); // to 0.5 s of game time
		Near(new Vector3(2 * (1280 - 180) / 720f, -1.5f, 10), map.transform.localPosition);
		Assert.Equal(-0.5f, scroll.renderer.material.mainTextureOffset.x, 3); // -3 per second, modulo 1
	}

	[Fact]
	public void ActivateOnTriggerEnablesWhileTheGivenColliderIsInside()
	{
		GameObject player = null, other = null;
		Light lamp = null;
		Play.Scene(() => {
			GameObject zone = Box("Zone", Vector3.zero, Vector3.one * 2);
			zone.collider.isTrigger = true;
			player = Box("Player", Vector3.right * 10, Vector3.one);
			other = Box("Ball", Vector3.left * 10, Vector3.one);
			lamp = new GameObject("Lamp").AddComponent<Light>();
			lamp.enabled = false;
			ActivateOnTrigger activate = zone.AddComponent<ActivateOnTrigger>();
			activate.BehaviourToActivate = lamp;
			activate.ActivatingCollider = player.collider;
		});
		// Only ActivatingCollider counts, so the ball entering the 2-unit trigger zone leaves the
		// lamp off.
		other.transform.position = Vector3.zero;
		Host.Frame();
		Assert.False(lamp.enabled);
		player.transform.position = Vector3.zero;
		Host.Frame();
		Assert.True(lamp.enabled);
		// The lamp stays on while the player remains inside, even as another collider leaves.
		other.transform.position = Vector3.left * 10;
		Host.Frame();
		Assert.True(lamp.enabled);
		// The player leaving is what turns the lamp off again.
		player.transform.position = Vector3.right * 10;
		Host.Frame();
		Assert.False(lamp.enabled);
	}
}
