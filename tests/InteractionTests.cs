using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// Interactive objects driven by the host's mouse. The camera sits at the origin
/// looking along z; objects are small cubes 5 m in front, so the radial menu's items (190 px
/// around the click) lie off them.
public class InteractionTests
{
	/// Notes the gestures that MouseTripleInteraction sends.
	class Probe : MonoBehaviour
	{
		/// <summary>
		/// Gesture names in the order they arrived; tests compare the whole list, so both repeats
		/// and order count.
		/// </summary>
		public List<string> Got = new List<string>();
		void OnSimplePress() { Got.Add("Simple"); }
		void OnLongPress() { Got.Add("Long"); }
		void OnDragBegin() { Got.Add("Begin"); }
		void OnDrag() { Got.Add("Drag"); }
		void OnDragEnd() { Got.Add("End"); }
	}

	/// <summary>
	/// Tests read _HighlightColor back from an object's last shared material to tell which
	/// highlight is on.
	/// </summary>
	static Material Mat(Color c)
	{
		Material m = new Material(Shader.Find("Highlight"));
		m.SetColor("_HighlightColor", c);
		m.color = c;
		return m;
	}

	/// <summary>
	/// Named textures let Shown and Host.Record report what was drawn.
	/// </summary>
	static Texture Tex(string name)
	{
		Texture t = new Texture2D(128, 128);
		t.name = name;
		return t;
	}

	/// The main camera (with a MouseLook) and the scene's FocusManager.
	static FocusManager World()
	{
		GameObject cam = new GameObject("Camera");
		// The MainCamera tag makes Camera.main return this camera, which the focus test reads.
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<MouseLook>();
		FocusManager fm = new GameObject("Focus").AddComponent<FocusManager>();
		fm.backgroundMaterial = Mat(new Color(0, 0, 0, 0.8f));
		return fm;
	}

	static GameObject Cube(string name, float x)
	{
		GameObject go = GameObject.CreatePrimitive(PrimitiveType.Cube);
		go.name = name;
		// At z = 5 each cube is in front of the camera at the origin, and tests pass x values of
		// ±1 or ±1.5 to keep objects apart on screen.
		go.transform.position = new Vector3(x, 0, 5);
		go.transform.localScale = Vector3.one * 0.2f;
		return go;
	}

	/// An interactive cube with the hidden fields the editor sets.
	static GameObject Thing(string name, float x = 0)
	{
		GameObject go = Cube(name, x);
		InteractiveObject io = go.AddComponent<InteractiveObject>();
		io.ObjectName = name;
		io.InteractionHighlightMaterial = Mat(Color.green);
		io.ErrorHighlightMaterial = Mat(Color.red);
		// Highlight and InteractiveObjectMenu are fetched here, not added: the build relies on
		// InteractiveObject having brought them in, and would fail on a null otherwise.
		go.GetComponent<Highlight>().HighlightMaterial = Mat(Color.blue);
		InteractiveObjectMenu menu = go.GetComponent<InteractiveObjectMenu>();
		menu.skin = new GUISkin();
		menu.animTexturesMaterial = new Material(Shader.Find("AnimTextures"));
		// Two ring frames, ring0 and ring1; after Open's 0.3 s the menu is drawing ring1, which
		// the tests expect first in Shown.
		menu.animTexturesMaterial.SetFloat("_NoOfTex", 2);
		menu.animTexturesMaterial.SetTexture("_Tex0", Tex("ring0"));
		menu.animTexturesMaterial.SetTexture("_Tex1", Tex("ring1"));
		return go;
	}

	static T Add<T>(GameObject go, string action) where T : Interaction
	{
		T i = go.AddComponent<T>();
		// icon and icon_Highlighted are named action and action + "!", so a hovered item shows in
		// Shown as, for example, "Switch on!".
		i.action = action;
		i.icon = Tex(action);
		i.icon_Highlighted = Tex(action + "!");
		return i;
	}

	/// <summary>
	/// Only DrawTexture records count, leaving text to Play.Texts, and the order is the draw order:
	/// the ring first, then the icons.
	/// </summary>
	static string[] Shown() { return Host.Record.Where(d => d.Kind == "DrawTexture").Select(d => d.Texture).ToArray(); }

	/// Hovers go, clicks and lets the menu open.
	static void Open(GameObject go)
	{
		Play.Point(go);
		// The frame between pointing and clicking lets the hover register before the press, and
		// the 0.3 s run lets the menu finish opening.
		Host.Frame();
		Play.Click();
		Host.Run(0.3f);
	}

	/// Moves onto item i of the n in the open menu.
	static void Hover(int i, int n)
	{
		// Offsets are taken from the current pointer, so Hover must follow Open while the pointer
		// is still at the click point.
		Vector3 m = Input.mousePosition;
		// Items sit on a 190 px circle split into n + 1 equal steps, with the first step left
		// empty. For n = 2 and i = 0, a = 120°, giving about +165 px in x and −95 + 2 px in y; for
		// n = 1, a = 180°, which is 188 px straight below.
		double a = (i + 1) * 2 * Math.PI / (n + 1);
		Host.Mouse(m.x + 190 * (float)Math.Sin(a), m.y + 2 + 190 * (float)Math.Cos(a));
		Host.Frame();
	}

	/// Runs go's item i of n from its menu, and lets the menu close.
	static void Choose(GameObject go, int i = 0, int n = 1)
	{
		Open(go);
		Hover(i, n);
		// The click on the hovered item runs it, and the 0.3 s run lets the menu close before the
		// next step.
		Play.Click();
		Host.Run(0.3f);
	}

	/// Presses on go, moves 6 px (the drag begins), then dx, dy px in one frame, and releases.
	static void Drag(GameObject go, float dx, float dy = 0)
	{
		Play.Point(go);
		Host.Frame();
		// m is read after Point, so both moves are relative to the object's screen point.
		Vector3 m = Input.mousePosition;
		Host.MouseButton(0, true);
		Host.Frame();
		// The 6 px step starts the drag and the dx, dy step is a second drag frame; Probe sees the
		// whole gesture as Begin, Drag, Drag, End.
		Host.Mouse(m.x + 6, m.y);
		Host.Frame();
		Host.Mouse(m.x + 6 + dx, m.y + dy);
		Host.Frame();
		Host.MouseButton(0, false);
		Host.Frame();
	}

	static AnimationState State(GameObject go) { return go.animation["Open"]; }

	static AnimationClip Clip()
	{
		AnimationClip clip = new AnimationClip();
		// State looks clips up by this name, and the SetAnimationTime test adds its clip under the
		// same name.
		clip.name = "Open";
		return clip;
	}

	[Fact]
	public void PressHoldAndMoveGiveTheGestures()
	{
		Probe p = null;
		GameObject box = null;
		Play.Scene(() => {
			World();
			box = Cube("Box", 0);
			box.AddComponent<MouseTripleInteraction>();
			p = box.AddComponent<Probe>();
		});
		Play.Point(box);
		Play.Click();
		Host.MouseButton(0, true);
		Host.Frame();
		// After a 1.38 s hold there is no Long yet; the next frame crosses the long-press time and
		// adds Long while the button is still down.
		Host.Run(1.38f);
		Assert.Equal(new[] { "Simple" }, p.Got);
		Host.Frame();
		Assert.Equal(new[] { "Simple", "Long" }, p.Got);
		Host.MouseButton(0, false);
		Host.Frame();
		// A 0.8 s hold followed by a release gives no gesture at all, so the count stays at 2.
		Host.MouseButton(0, true);
		Host.Run(0.8f);
		Host.MouseButton(0, false);
		Host.Frame();
		Assert.Equal(2, p.Got.Count);
		Drag(box, 10);
		Assert.Equal(new[] { "Simple", "Long", "Begin", "Drag", "Drag", "End" }, p.Got);
	}

	[Fact]
	public void ThePressOpensTheMenuOfPossibleDiscreteInteractions()
	{
		GameObject lamp = null, box = null, bulb = null;
		Activate on = null;
		Play.Scene(() => {
			World();
			lamp = Thing("Lamp");
			on = Add<Activate>(lamp, "Switch on");
			on.gameObjectToActivate = bulb = new GameObject("Bulb");
			bulb.SetActive(false);
			// MoveTo's only destination is the lamp itself. Its "Go" icon is not among the drawn
			// items, so the menu holds two and Hover uses n = 2.
			Add<MoveTo>(lamp, "Go").Destinations = new[] { lamp.transform };
			Add<Deactivate>(lamp, "Switch off").gameObjectToDeactivate = bulb;
			box = Thing("Box", 1);
		});
		InteractiveObject io = lamp.GetComponent<InteractiveObject>();
		int runs = 0;
		// runs counts begins of Switch on over the whole test; it ends at 1 despite the later
		// clicks.
		on.OnActionBegin += () => runs++;
		Play.Point(lamp);
		Host.Run(0.2f);
		Assert.Equal(InteractiveObject.State.Ready, io.CurrentState);
		// After 0.2 s of hovering, the highlight colour has alpha above 0.5.
		Assert.True(lamp.renderer.sharedMaterials.Last().GetColor("_HighlightColor").a > 0.5f);
		Play.Click();
		Host.Run(0.3f);
		Assert.Equal(InteractiveObject.State.Menu, io.CurrentState);
		Assert.Equal(new[] { "ring1", "Switch on", "Switch off" }, Shown());
		Hover(0, 2);
		Assert.Contains("Switch on!", Shown());
		// The hovered item's action and the object name are the two texts drawn.
		Assert.Equal(new[] { "Switch on", "Lamp" }, Play.Texts());
		Play.Click();
		Assert.True(bulb.activeSelf);
		// The action runs on this click, and the object goes to Waiting at once.
		Assert.Equal(InteractiveObject.State.Waiting, io.CurrentState);
		Play.Click(); // again while the menu closes: it runs no more
		Host.Run(0.3f);
		Assert.Empty(Shown());
		Open(lamp);
		// A click at (50, 50), away from every item, closes the menu without running anything.
		Host.Mouse(50, 50);
		Play.Click();
		Host.Run(0.3f);
		Assert.Equal(1, runs);
		Assert.Equal(InteractiveObject.State.Waiting, io.CurrentState);
		Assert.Empty(Shown());
		// With no discrete interaction, no menu.
		Open(box);
		Assert.Empty(Shown());
	}

	[Fact]
	public void LongPressFocusesOrShowsTheErrorColour()
	{
		FocusManager fm = null;
		GameObject vase = null, leaf = null, wall = null, chair = null;
		Play.Scene(() => {
			fm = World();
			vase = Thing("Vase");
			// Only the vase may be focused; the chair keeps the default and gets the error colour.
			vase.GetComponent<InteractiveObject>().FocusPossible = true;
			leaf = new GameObject("Leaf");
			// The child checks that focus moves the whole hierarchy onto layer 8.
			leaf.transform.parent = vase.transform;
			fm.ObjectsToDisableWhenFocused = new[] { wall = new GameObject("Wall") };
			fm.BehavioursToDisableWhenFocused = new MonoBehaviour[] { Camera.main.GetComponent<MouseLook>() };
			chair = Thing("Chair", 1);
		});
		Camera cam = Camera.main;
		// A camera with some roll: the focus still ends.
		cam.GetComponent<MouseLook>().axes = MouseLook.RotationAxes.MouseX;
		cam.transform.eulerAngles = new Vector3(0, 0, 5);
		Play.Point(vase);
		Host.Frame();
		Host.MouseButton(0, true);
		// A 1.5 s hold counts as a long press, and 0.5 s after the release the focus is set up.
		Host.Run(1.5f);
		Host.MouseButton(0, false);
		Host.Run(0.5f);
		Assert.Equal(InteractiveObject.State.Focus, vase.GetComponent<InteractiveObject>().CurrentState);
		Assert.Equal(new[] { 8, 8 }, new[] { vase.layer, leaf.layer });
		Assert.False(wall.activeSelf || cam.GetComponent<MouseLook>().enabled);
		Camera focus = GameObject.Find("Focus Camera").camera;
		// The focus camera draws just after the main one and sees layer 8 only, since the mask 1
		// << 8 is 256.
		Assert.Equal(new[] { cam.depth + 1, 1 << 8 }, new[] { focus.depth, focus.cullingMask });
		Assert.Equal(0.2f, GameObject.Find("Focus Light").light.intensity, 2);
		// The backdrop faces the focus camera and fills its view.
		Transform back = GameObject.Find("Screen background").transform;
		Assert.True(Vector3.Dot(back.forward, focus.transform.forward) > 0.99f);
		// The backdrop's local corners at (±0.5, ±0.5) must project onto or beyond the screen
		// edges, within 1 px.
		Vector3 low = focus.WorldToScreenPoint(back.TransformPoint(new Vector3(-0.5f, -0.5f, 0)));
		Vector3 high = focus.WorldToScreenPoint(back.TransformPoint(new Vector3(0.5f, 0.5f, 0)));
		Assert.True(low.x < 1 && low.y < 1 && high.x > Screen.width - 1 && high.y > Screen.height - 1, low + " " + high);
		Play.Click();
		// A click ends the focus. After 2 s the layers, objects and behaviours are restored and
		// the focus camera is gone.
		Host.Run(2);
		Assert.Equal(new[] { 0, 0 }, new[] { vase.layer, leaf.layer });
		Assert.True(wall.activeSelf && cam.GetComponent<MouseLook>().enabled);
		Assert.Null(GameObject.Find("Focus Camera"));
		// Not possible: the error colour, reset after 0.2 s.
		Play.Point(chair);
		Host.Frame();
		Host.MouseButton(0, true);
		// 1.6 s is past the long-press time, but with FocusPossible left false the chair turns the
		// red error colour instead.
		Host.Run(1.6f);
		Host.MouseButton(0, false);
		Color c = chair.renderer.sharedMaterials.Last().GetColor("_HighlightColor");
		Assert.True(c.r > 0.5f && c.b < 0.5f, c.ToString());
		// 0.6 s later the colour is back to the blue of the hover highlight material.
		Host.Run(0.6f);
		c = chair.renderer.sharedMaterials.Last().GetColor("_HighlightColor");
		Assert.True(c.r < 0.05f && c.b > 0.95f, c.ToString());
		Assert.Equal(0, chair.layer);
	}

	[Fact]
	public void DragAnimatesWithinBoundsOrMovesTheObjectAlongItsAxis()
	{
		GameObject drawer = null, lid = null, box = null;
		DragAnimate lidDrag = null;
		Play.Scene(() => {
			World();
			drawer = Thing("Drawer", -1.5f);
			drawer.AddComponent<Animation>();
			DragAnimate d = drawer.AddComponent<DragAnimate>();
			d.clip = Clip();
			d.dragDirectionInWorldSpace = Vector3.right;
			// The drawer starts at 0.7 of its clip, can stop at 0.5 on the way, and coasts for 0.3
			// s after release.
			d.initial = 0.7f;
			d.intermediaryBounds = new List<float> { 0.5f };
			d.inertiaInSeconds = 0.3f;
			lid = Thing("Lid");
			lid.AddComponent<Animation>();
			lidDrag = lid.AddComponent<DragAnimate>();
			lidDrag.clip = Clip();
			lidDrag.dragDirectionInWorldSpace = Vector3.right;
			lidDrag.inertiaInSeconds = 0.3f;
			// UpdateDragAnimateBounds ties the lid's end bound to the drawer, so lidDrag.end
			// follows the drawer's time, which is 0.5 below.
			lid.AddComponent<UpdateDragAnimateBounds>().EndBounds = new List<DragAnimate> { d };
			box = Thing("Box", 1.5f);
			box.AddComponent<InteractionDragOnAxis>();
			box.transform.rotation = Quaternion.Euler(0, 0, 90); // its own X axis points up
		});
		Drag(drawer, 10);
		float released = State(drawer).normalizedTime;
		// Dragging right moves the time past 0.7, and inertia keeps it rising after the release.
		Assert.True(released > 0.7f);
		Host.Run(0.1f);
		Assert.True(State(drawer).normalizedTime > released + 0.01f);
		Host.Run(1);
		// A 300 px drag back stops exactly at the intermediary bound 0.5, not at 0.
		Drag(drawer, -300);
		Host.Run(1);
		Assert.Equal(0.5f, State(drawer).normalizedTime);
		Assert.Equal(0.5f, lidDrag.end);
		// The lid, dragged 400 px, is held at its end bound of 0.5, taken from the drawer.
		Drag(lid, 400);
		Host.Run(1);
		Assert.Equal(0.5f, State(lid).normalizedTime);
		Vector3 at = Host.ScreenPointOf(box);
		// The box moves only along its X axis, which now points up on screen: the 40 px sideways
		// part is dropped and the 30 px upward part is kept.
		Drag(box, 40, 30);
		Assert.Equal(at.x, Host.ScreenPointOf(box).x, 1);
		Assert.Equal(at.y + 30, Host.ScreenPointOf(box).y, 1);
	}

	[Fact]
	public void AChildInteractionRunsOnItsParentsBeginOrEnd()
	{
		GameObject door = null, lamp = null, fan = null;
		Play.Scene(() => {
			World();
			door = Thing("Door");
			door.AddComponent<Animation>();
			PlayAnimation open = Add<PlayAnimation>(door, "Open");
			open.clip = Clip();
			Deactivate stop = Add<Deactivate>(door, "Stop");
			// Stop runs when Open begins and Light runs when it ends; neither gets its own menu
			// icon.
			stop.parents = new Interaction[] { open };
			stop.OnParentBegin = true;
			stop.gameObjectToDeactivate = fan = new GameObject("Fan");
			Activate light = Add<Activate>(door, "Light");
			light.parents = new Interaction[] { open };
			light.OnParentEnd = true;
			light.gameObjectToActivate = lamp = new GameObject("Lamp");
			lamp.SetActive(false);
		});
		Open(door);
		Assert.Equal(new[] { "ring1", "Open" }, Shown());
		Hover(0, 1);
		Play.Click();
		// Right after the click the fan is already off, since its parent began, and the lamp is
		// not yet on.
		Assert.False(fan.activeSelf || lamp.activeSelf);
		// 1.2 s lets the Open clip finish, which triggers Light, while the fan stays off.
		Host.Run(1.2f);
		Assert.True(lamp.activeSelf);
		Assert.False(fan.activeSelf);
	}

	/// Each discrete interaction, run from the menu.
	public class Discrete
	{
		[Fact]
		public void ActivateAndDeactivate()
		{
			GameObject lamp = null, bulb = null;
			Play.Scene(() => {
				World();
				lamp = Thing("Lamp");
				bulb = Cube("Bulb", 0);
				// Behind the camera at z = -5 and with collider and renderer off, so the
				// activation flags can be seen switching them back on.
				bulb.transform.position = new Vector3(0, 0, -5);
				bulb.collider.enabled = bulb.renderer.enabled = false;
				bulb.SetActive(false);
				Activate on = Add<Activate>(lamp, "On");
				on.gameObjectToActivate = bulb;
				on.activateCollider = on.activateRenderer = true;
				Deactivate off = Add<Deactivate>(lamp, "Off");
				off.gameObjectToDeactivate = bulb;
				off.desactivateCollider = off.desactivateRenderer = true;
			});
			// Item 0 of 2 is On and item 1 is Off; the second call turns off the object, collider
			// and renderer that the first turned on.
			Choose(lamp, 0, 2);
			Assert.True(bulb.activeSelf && bulb.collider.enabled && bulb.renderer.enabled);
			Choose(lamp, 1, 2);
			Assert.False(bulb.activeSelf || bulb.collider.enabled || bulb.renderer.enabled);
		}

		[Fact]
		public void ChangeCharacterHeight()
		{
			CharacterController cc = null;
			Play.Scene(() => {
				World();
				ChangeCharacterHeight c = Add<ChangeCharacterHeight>(Thing("Lamp"), "Crouch");
				c.charController = cc = new GameObject("Player").AddComponent<CharacterController>();
				c.charHeight = 1.2f;
			});
			Choose(GameObject.Find("Lamp"));
			Assert.Equal(1.2f, cc.height);
		}

		[Fact]
		public void ChangeCharacterMaxSpeed()
		{
			CharacterMotor motor = null;
			Play.Scene(() => {
				World();
				ChangeCharacterMaxSpeed c = Add<ChangeCharacterMaxSpeed>(Thing("Lamp"), "Slow");
				c.charMotor = motor = new GameObject("Player").AddComponent<CharacterMotor>();
				c.charMaxSpeed = 2;
			});
			Choose(GameObject.Find("Lamp"));
			CharacterMotor.CharacterMotorMovement m = motor.movement;
			// One charMaxSpeed sets all three speed limits.
			Assert.Equal(new[] { 2f, 2f, 2f }, new[] { m.maxForwardSpeed, m.maxBackwardsSpeed, m.maxSidewaysSpeed });
		}

		[Fact]
		public void ChangeVerticalDistanceToCollider()
		{
			AjustableHeightCamera eyes = null;
			Play.Scene(() => {
				World();
				ChangeVerticalDistanceToCollider c = Add<ChangeVerticalDistanceToCollider>(Thing("Lamp"), "Duck");
				c.ajustableHeightCamera = eyes = new GameObject("Player").AddComponent<AjustableHeightCamera>();
				eyes.enabled = false;
				c.maxEyesHeight = 0.4f;
			});
			Choose(GameObject.Find("Lamp"));
			Assert.Equal(0.4f, eyes.VerticalDistanceToCollider);
		}

		[Fact]
		public void MoveToReachesItsLastDestination()
		{
			GameObject lamp = null;
			MoveTo move = null;
			Play.Scene(() => {
				World();
				lamp = Thing("Lamp");
				move = Add<MoveTo>(lamp, "Move");
				move.Destinations = new[] { new GameObject("A").transform, new GameObject("B").transform };
				move.Destinations[0].position = new Vector3(0.5f, 0, 5);
				move.Destinations[1].position = new Vector3(1, 0.5f, 5);
			});
			bool ended = false;
			move.OnActionEnd += () => ended = true;
			Choose(lamp);
			// The move does not end within Choose's 0.3 s. By 2 s it has stopped at B, the last
			// destination, within 1 mm, and is then no longer possible.
			Assert.False(ended);
			Host.Run(2);
			Assert.True(ended);
			Assert.True(Vector3.Distance(lamp.transform.position, new Vector3(1, 0.5f, 5)) < 0.001f);
			Assert.False(move.Possible);
		}

		[Fact]
		public void MoveCharacterToGlidesWithTheMotorOff()
		{
			GameObject player = null;
			CharacterMotor motor = null;
			Play.Scene(() => {
				World();
				MoveCharacterTo m = Add<MoveCharacterTo>(Thing("Lamp"), "Go");
				player = new GameObject("Player");
				player.transform.position = new Vector3(10, 0, 0);
				m.charController = player.AddComponent<CharacterController>();
				m.charMotor = motor = player.AddComponent<CharacterMotor>();
				m.destinations = new[] { new GameObject("Spot").transform };
				m.destinations[0].position = new Vector3(10, 0, 0.25f);
			});
			Choose(GameObject.Find("Lamp"));
			// While gliding, the motor is off and has no control, and the player is already moving
			// toward z = 0.25; after 2 s both come back on.
			Assert.False(motor.enabled || motor.canControl);
			Assert.True(player.transform.position.z > 0.01f);
			Host.Run(2);
			Assert.True(motor.enabled && motor.canControl);
			Assert.Equal(0.25f, player.transform.position.z, 0.01f);
		}

		[Fact]
		public void PlayAnimationPlaysToItsEndThenTheReverseIsPossible()
		{
			GameObject door = null;
			PlayAnimation open = null, close = null;
			Play.Scene(() => {
				World();
				door = Thing("Door");
				door.AddComponent<Animation>();
				AnimationClip clip = Clip();
				open = Add<PlayAnimation>(door, "Open");
				open.clip = clip;
				close = Add<PlayAnimation>(door, "Close");
				close.clip = clip;
				close.speed = -1;
			});
			// At time 0 the reversed clip has nowhere to go, so Close is not possible.
			Assert.False(close.Possible);
			// Only Open is possible, so it is the single menu item.
			Choose(door);
			Assert.True(State(door).enabled && State(door).time > 0);
			Host.Run(1);
			// After 1 s the clip has played through, and the state is disabled and held at
			// normalized time 1.
			Assert.False(State(door).enabled);
			Assert.Equal(1f, State(door).normalizedTime);
			Assert.True(close.Possible && !open.Possible);
			// Now only Close is possible and fills the single slot; its speed of -1 runs the clip
			// back to 0.
			Choose(door);
			Host.Run(1);
			Assert.Equal(0f, State(door).normalizedTime);
			Assert.True(open.Possible);
		}

		[Fact]
		public void SetAnimationTime()
		{
			GameObject door = null;
			Play.Scene(() => {
				World();
				door = Thing("Door");
				SetAnimationTime s = Add<SetAnimationTime>(door, "Ajar");
				s.clip = Clip();
				door.AddComponent<Animation>().AddClip(s.clip, "Open");
				s.time = 0.3f;
			});
			Choose(door);
			// The time is set to 0.3 without the clip playing on.
			Assert.Equal(0.3f, State(door).normalizedTime);
			Assert.False(State(door).enabled);
		}

		[Fact]
		public void OpenViewportOpensAndClosesItsView()
		{
			Camera eye = null;
			Play.Scene(() => {
				World();
				OpenViewport v = Add<OpenViewport>(Thing("Lamp"), "Look");
				v.viewportCamera = eye = new GameObject("Eye").AddComponent<Camera>();
				eye.targetTexture = new RenderTexture(256, 256, 16);
				eye.targetTexture.name = "View";
				v.background = Tex("Frame");
				v.normalizedSize = 0.25f;
			});
			Choose(GameObject.Find("Lamp"));
			Host.Run(0.3f);
			Assert.True(eye.enabled);
			Drawn view = Host.Record.Single(d => d.Texture == "View");
			// After 0.3 s the view is drawn almost opaque.
			Assert.True(view.Color.a > 0.9f);
			// The expected rect is 0.25 × 768 = 192 px square, at x 830–1022 and y 574–766, 2 px
			// in from the far edges of a 1024×768 screen.
			Assert.Equal(new Rect(1024 - 194, 768 - 194, 192, 192).ToString(), view.Rect.ToString());
			// Choosing Look again closes the view and disables the camera.
			Choose(GameObject.Find("Lamp"));
			Host.Run(0.3f);
			Assert.False(eye.enabled);
			Assert.DoesNotContain("View", Shown());
		}

		[Fact]
		public void PlayMoviePlaysUntilAClick()
		{
			MovieTexture film = null;
			Play.Scene(() => {
				World();
				PlayMovie p = Add<PlayMovie>(Thing("Lamp"), "Watch");
				p.movie = film = new MovieTexture();
				film.name = "Film";
				p.NormalizedDrawZone = new Rect(0, 0, 0.5f, 0.5f);
			});
			Choose(GameObject.Find("Lamp"));
			Assert.True(film.isPlaying);
			Assert.Contains("Film", Shown());
			// A click away from the lamp stops the movie and removes it from the screen.
			Host.Mouse(900, 700);
			Play.Click();
			Assert.False(film.isPlaying);
			Assert.DoesNotContain("Film", Shown());
		}
	}
}
