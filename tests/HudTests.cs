/*
 * Exercises the HUD and effect components one at a time, each in a scene built by Play.Scene from
 * new game objects and named textures. Host simulates input, screen size and time, and records GUI
 * draws as Drawn entries with a kind, texture name, text, rectangle and font size. The helpers
 * below find entries by kind and texture so the tests can check what was drawn and where. The
 * areas covered are the sliding toolbar with mouse and controller input, sound and objective
 * icons, the results table, hazard hints with audio, hover highlighting, screen-relative text and
 * texture layout, proximity colours, and begin/end animations.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// The HUD widgets and effects.
public class HudTests
{
	/// <summary>
	/// Textures get names so their draws can be matched in Host.Record.
	/// </summary>
	static Texture2D Tex(string name, int width = 32, int height = 32)
	{
		Texture2D t = new Texture2D(width, height);
		t.name = name;
		return t;
	}

	/// The mouse at a GUI point (origin top left).
	static void At(float x, float y) { Host.Mouse(x, Screen.height - y); }

	/// <summary>
	/// Returns the first recorded draw of that kind and texture name, or null if none was recorded.
	/// </summary>
	static Drawn Shown(string kind, string texture) { return Host.Record.FirstOrDefault(d => d.Kind == kind && d.Texture == texture); }

	/// <summary>
	/// Compares only the centre (within 0.01) and the width, so the crosshair can be checked
	/// against a button whose height differs.
	/// </summary>
	static void Same(Rect a, Rect b) { Assert.True(Vector2.Distance(a.center, b.center) < 0.01f && a.width == b.width, a + " " + b); }

	/// <summary>
	/// Each press and each release gets its own frame, so components see the button go down and
	/// come up separately.
	/// </summary>
	static void Press(string button)
	{
		Host.Button(button, true);
		Host.Frame();
		Host.Button(button, false);
		Host.Frame();
	}

	/// <summary>
	/// Tooltips are each name plus " tip" and textures are named after the buttons. With 40-wide
	/// buttons, GUI x values 10, 60 and 100 hit the first, second and third button.
	/// </summary>
	static ToolBar Bar(GameObject go, params string[] names)
	{
		ToolBar bar = go.AddComponent<ToolBar>();
		bar.buttonName = names;
		bar.buttonTooltip = names.Select(n => n + " tip").ToArray();
		bar.buttonTexture = names.Select(n => (Texture)Tex(n)).ToArray();
		bar.buttonSize = 40;
		bar.damping = 0.1f;
		return bar;
	}

	[Fact]
	public void ToolBarSlidesInAndItsButtonsShowHelpToggleFullscreenAndReload()
	{
		Play.Scene(() => {
			GameObject go = new GameObject("Toolbar");
			Bar(go, "help", "fullscreen", "reload");
			go.AddComponent<OpenHelp>().HelpTexture = Tex("help-image");
			go.AddComponent<Rechargement>();
			ToggleFullscreen full = go.AddComponent<ToggleFullscreen>();
			full.ToggleFullscreenOn = Tex("to-full");
			full.ToggleFullscreenOff = Tex("to-window");
		});
		Host.AddScene("Phoenix_Start", () => new GameObject("Start"));
		// Before any hover, the bar is hidden left of the screen: its first button ends at or
		// before x=0.
		Assert.True(Shown("Button", "help").Rect.xMax <= 0);
		// Pointing at the top-left edge for one second slides the bar in until its first button
		// sits at x=0, and shows that button's tooltip.
		At(10, 20);
		Host.Run(1);
		Assert.Equal(0, Shown("Button", "help").Rect.x, 0);
		Assert.Contains("help tip", Play.Texts());
		// The help button draws the help image, and a click at (500,500) hides it. One second
		// later, with the pointer away, the bar has slid out again.
		Play.Click();
		Assert.NotNull(Shown("DrawTexture", "help-image"));
		At(500, 500);
		Play.Click();
		Assert.Null(Shown("DrawTexture", "help-image"));
		Host.Run(1);
		Assert.True(Shown("Button", "to-full").Rect.xMax <= 0);

		At(10, 20);
		Host.Run(1);
		At(60, 20);
		Host.Frame();
		Assert.Contains("Passer l'application en plein ecran", Play.Texts());
		// In the simulated host, toggling fullscreen sets the screen width to 1920 or back to 760.
		// The button texture and tooltip follow the current mode.
		Play.Click();
		Assert.True(Screen.fullScreen);
		Assert.Equal(1920, Screen.width);
		At(60, 20);
		Host.Run(0.5f);
		Assert.NotNull(Shown("Button", "to-window"));
		Assert.Contains("Passer l'application en mode fenêtré", Play.Texts());
		Play.Click();
		Assert.False(Screen.fullScreen);
		Assert.Equal(760, Screen.width);

		// The third button loads the scene registered above as "Phoenix_Start".
		At(100, 20);
		Play.Click();
		Assert.Equal("Phoenix_Start", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Start"));
	}

	[Fact]
	public void ToolBarOpensOnControllerStartPicksWithHorizontalAndClicksWithFire1()
	{
		ToolBar bar = null;
		XBoxControllerClick pad = null;
		Play.Scene(() => {
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			pad = cam.AddComponent<XBoxControllerClick>();
			pad.mCrosshair = Tex("crosshair");
			new GameObject("First Person Controller");
			bar = Bar(new GameObject("Toolbar"), "a", "b", "c");
		});
		List<string> clicked = new List<string>();
		// clicked collects each button name reported by ButtonClicked.
		bar.ButtonClicked += clicked.Add;
		// Start pressed alone, before any Horizontal2 input, leaves the bar hidden.
		Press("Start");
		Host.Run(0.5f);
		Assert.True(Shown("Button", "a").Rect.xMax <= 0);

		// A Horizontal2 push followed by Start opens the bar and disables the controller-click
		// component. The crosshair then sits on the first button.
		Host.Axis("Horizontal2", 1);
		Host.Frame();
		Host.Axis("Horizontal2", 0);
		Press("Start");
		Assert.False(pad.enabled);
		Host.Run(1);
		Same(Shown("Button", "a").Rect, Shown("DrawTexture", "crosshair").Rect);
		// One Horizontal pulse moves the selection one button right. Fire1 then raises
		// ButtonClicked with "b", re-enables the pad and lets the bar slide out.
		Host.Axis("Horizontal", 1);
		Host.Frame();
		Host.Axis("Horizontal", 0);
		Host.Frame();
		Same(Shown("Button", "b").Rect, Shown("DrawTexture", "crosshair").Rect);
		Press("Fire1");
		Assert.Equal(new[] { "b" }, clicked);
		Assert.True(pad.enabled);
		Host.Run(1);
		Assert.True(Shown("Button", "a").Rect.xMax <= 0);
	}

	[Fact]
	public void SoundToggleMutesIcoObjectivesShowsItsTooltipAndNextSceneLoadsTheNextLevel()
	{
		GameObject sound = null;
		Play.Scene(() => {
			sound = new GameObject("Sound");
			sound.transform.position = new Vector3(0.5f, 0.5f, 0);
			sound.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			sound.AddComponent<GUITexture>().texture = Tex("sound-on");
			SoundToggle toggle = sound.AddComponent<SoundToggle>();
			toggle.soundOn = sound.guiTexture.texture;
			toggle.soundOff = Tex("sound-off");
			IcoObjectives ico = new GameObject("Objectives").AddComponent<IcoObjectives>();
			ico.icoTexture = new[] { Tex("objective-0"), Tex("objective-1") };
			ico.icoTooltip = new[] { "Trouvez les dangers", "Encore un" };
			ico.icoNumber = 1;
			new GameObject("Next").AddComponent<LoadNexSceneOnClick>();
		});
		Host.AddScene("Second", () => new GameObject("Second"));
		// The sound object sits in the screen centre, where Play.Point aims. Each click flips
		// AudioListener.volume between 0 and 1 and swaps the texture.
		Play.Point(sound);
		Play.Click();
		Assert.Equal(0f, AudioListener.volume);
		Assert.NotNull(Shown("GUITexture", "sound-off"));
		Play.Click();
		Assert.Equal(1f, AudioListener.volume);
		Assert.NotNull(Shown("GUITexture", "sound-on"));

		// With icoNumber 1, the second icon is drawn as an 80-unit label 5 units in from the
		// top-right corner of a 1024-wide screen. Its tooltip shows only while the pointer, here
		// at (1000,40), is over it.
		Assert.Equal(new Rect(1024 - 85, 5, 80, 80), Shown("Label", "objective-1").Rect);
		Assert.DoesNotContain("Encore un", Play.Texts());
		At(1000, 40);
		Host.Frame();
		Assert.Contains("Encore un", Play.Texts());

		// A click anywhere loads build index 1, the scene registered as "Second".
		At(5, 5);
		Play.Click();
		Assert.Equal(1, Application.loadedLevel);
		Assert.NotNull(GameObject.Find("Second"));
	}

	[Fact]
	public void ResultsDetectionListsEachRoomWithRightOrWrongIconsUntilAPress()
	{
		ResultsDetection results = null;
		Play.Scene(() => {
			results = new GameObject("Results").AddComponent<ResultsDetection>();
			results.right = Tex("right");
			results.wrong = Tex("wrong");
			results.entreeEscalierOK = results.cuisinePrisesOK = results.sdbVoletsOK = results.wcCuvetteOK = true;
		});
		// Nothing is drawn until gameOver is set.
		Assert.Empty(Host.Record);
		results.gameOver = true;
		Host.Frame();
		Assert.Equal(new[] { "ENTREE", "CUISINE", "SALON SEJOUR", "CHAMBRE", "SALLE DE BAIN", "TOILETTES" },
			Host.Record.Where(d => d.Kind == "Window").Select(d => d.Text));
		Assert.Equal(22, Host.Record.Count(d => d.Kind == "TextArea"));
		// Icons read R for right and w for wrong. Grouped by window in order, the groups have
		// lengths 5, 3, 4, 4, 5 and 1, and only the four flags set true show right.
		string icons = string.Concat(Host.Record.Where(d => d.Kind == "Label").Select(d => d.Texture == "right" ? "R" : "w"));
		Assert.Equal("wRwww" + "wRw" + "wwww" + "wwww" + "wwwwR" + "R", icons);
		Rect wc = Host.Record.Last(d => d.Kind == "Window").Rect;
		// The last icon sits 250 right and 20 down from the last window's origin, 30 units square.
		Assert.Equal(new Rect(wc.x + 250, wc.y + 20, 30, 30), Host.Record.Last().Rect);

		// A mouse press clears gameOver and stops all drawing.
		Host.MouseButton(0, true);
		Host.Frame();
		Assert.False(results.gameOver);
		Assert.Empty(Host.Record);
	}

	[Fact]
	public void ObjetDangereuxHintGrowsWaitsWhileTheCameraSpeaksAndIsTakenOnce()
	{
		Camera cam = null;
		GameObject a = null, b = null;
		Play.Scene(() => {
			cam = new GameObject("Camera").AddComponent<Camera>();
			cam.tag = "MainCamera";
			cam.gameObject.AddComponent<AudioSource>();
			a = Hazard("A", -1);
			b = Hazard("B", 1);
		});
		// Hovering a hazard shows one hint label starting at font size 8, which grows to 26 by 1.4
		// s.
		Play.Point(a);
		Host.Frame();
		Drawn hint = Host.Record.Single(d => d.Kind == "Label");
		Assert.Equal("Détecter un danger", hint.Text);
		Assert.Equal(8, hint.FontSize);
		Host.Run(0.4f);
		int grown = Host.Record.Single(d => d.Kind == "Label").FontSize;
		Assert.InRange(grown, 12, 25);
		Host.Run(1);
		Assert.Equal(26, Host.Record.Single(d => d.Kind == "Label").FontSize);

		// A click deactivates the bad object, activates the safe one, plays the hazard's clip on
		// the camera's audio source, and removes the hint.
		Play.Click();
		Assert.False(GameObject.Find("A bad"));
		Assert.True(GameObject.Find("A safe"));
		Assert.Equal("A clip", cam.audio.clip.name);
		Assert.True(cam.audio.isPlaying);
		Assert.DoesNotContain(Host.Record, d => d.Kind == "Label");
		// While the camera audio plays, hovering another hazard shows only "Patientez..." and a
		// click leaves it unsecured.
		Play.Point(b);
		Host.Frame();
		Assert.Equal(new[] { "Patientez..." }, Play.Texts());
		Play.Click();
		Assert.True(GameObject.Find("B bad"));

		// Once the 2 s clip ends, the normal hint returns. Clicking the already secured A starts
		// no audio.
		Host.Run(2);
		Assert.Equal(new[] { "Détecter un danger" }, Play.Texts());
		Play.Point(a);
		Play.Click();
		Assert.False(cam.audio.isPlaying);
	}

	/// A hazard at x with its bad object on and its safe one off; its clip lasts 2 s.
	static GameObject Hazard(string name, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 5);
		ObjetDangereux hazard = go.AddComponent<ObjetDangereux>();
		hazard.ObjetsDangereux = new[] { new GameObject(name + " bad") };
		GameObject safe = new GameObject(name + " safe");
		safe.SetActive(false);
		hazard.ObjetsSecurise = new[] { safe };
		// Clip length is samples over frequency: 2000 / 1000 = 2 s.
		hazard.aClip = AudioClip.Create(name + " clip", 2000, 1, 1000, false, false);
		return go;
	}

	[Fact]
	public void BaseTeleassistanceHighlightsOnHoverAndPlaysUnlessPlaying()
	{
		GameObject box = null;
		Play.Scene(() => {
			GameObject cam = new GameObject("Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			box = GameObject.CreatePrimitive(PrimitiveType.Cube);
			box.transform.position = new Vector3(0, 0, 5);
			Material light = new Material(Shader.Find("Highlight"));
			light.SetColor("_HighlightColor", new Color(1, 0.6f, 0, 0.5f));
			box.AddComponent<Highlight>().HighlightMaterial = light;
			box.AddComponent<AudioSource>().clip = AudioClip.Create("call", 1000, 1, 1000, false, false);
			box.AddComponent<BaseTeleassistance>();
		});
		// The shared cube mesh starts with one submesh. Hovering adds a second submesh with the
		// same triangles and a second material whose alpha nears the configured 0.5.
		Mesh mesh = box.GetComponent<MeshFilter>().sharedMesh;
		Assert.Equal(1, mesh.subMeshCount);
		Play.Point(box);
		Host.Run(0.6f);
		Assert.Equal(2, mesh.subMeshCount);
		Assert.Equal(mesh.GetTriangles(0), mesh.GetTriangles(1));
		Material[] materials = box.renderer.sharedMaterials;
		Assert.Equal(2, materials.Length);
		Assert.InRange(materials[1].GetColor("_HighlightColor").a, 0.45f, 0.5f);

		// A click plays the 1 s clip, and a second click at 0.5 s does not restart it, so it has
		// ended by 1 s.
		Play.Click();
		Assert.True(box.audio.isPlaying);
		Host.Run(0.5f);
		Play.Click();
		Host.Run(0.5f);
		Assert.False(box.audio.isPlaying);

		// Leaving keeps the extra submesh for a frame while the highlight fades. After one second
		// the mesh has one submesh again, there is one material, and Highlight is disabled.
		Host.Mouse(0, 0);
		Host.Frame();
		Assert.Equal(2, mesh.subMeshCount);
		Host.Run(1);
		Assert.Equal(1, mesh.subMeshCount);
		Assert.Single(box.renderer.sharedMaterials);
		Assert.False(box.GetComponent<Highlight>().enabled);
	}

	[Fact]
	public void TextsAndTexturesFollowTheScreen()
	{
		GUIText rich = null, sized = null, wrapped = null;
		GUITexture logo = null, banner = null;
		Play.Scene(() => {
			// The screen size is set before the components start, so their first frame uses
			// 1200x800.
			Host.ScreenSize(1200, 800);
			rich = new GameObject("Rich").AddComponent<GUIText>();
			rich.text = "<color=#ff0000ff>A</color> <color=#00FF00>B</color>";
			rich.color = new Color(1, 1, 1, 0.5f);
			rich.gameObject.AddComponent<AdjustRichTextColor>();
			sized = new GameObject("Sized").AddComponent<GUIText>();
			sized.gameObject.AddComponent<FontSizeAjustedToScreenSize>().factor = 40;
			wrapped = new GameObject("Wrapped").AddComponent<GUIText>();
			wrapped.transform.localScale = new Vector3(0.1f, 0.1f, 1);
			wrapped.text = "aaaa <b>bbbb</b> cccc dddd eeee ffff <i>gggg</i>";
			wrapped.fontSize = 10;
			wrapped.gameObject.AddComponent<WrapGUIText>();
			logo = new GameObject("Logo").AddComponent<GUITexture>();
			logo.texture = Tex("logo", 98, 89);
			logo.gameObject.AddComponent<ProportionalGUIPositions>();
			banner = new GameObject("Banner").AddComponent<GUITexture>();
			banner.transform.localScale = new Vector3(0.5f, 1, 1);
			banner.texture = Tex("banner", 100, 50);
			banner.gameObject.AddComponent<ProportionalGUITexture>();
		});
		Host.Frame();
		// Alpha 0.5 becomes 7f in each colour tag. It replaces the existing alpha in an
		// eight-digit colour and is appended to a six-digit one.
		Assert.Equal("<color=#ff00007f>A</color> <color=#00FF007f>B</color>", rich.text);
		// Font size is screen width over factor: 1200/40 = 30, and later 800/40 = 20.
		Assert.Equal(30, sized.fontSize);
		// The 0.1 scale sets the wrap width, so the break falls after "eeee", and the markup tags
		// are kept.
		Assert.Equal("aaaa <b>bbbb</b> cccc dddd eeee\nffff <i>gggg</i>", wrapped.text);
		// The logo keeps its texture aspect on screen: 1200 * 89/98 / 800 ≈ 1.362 of the height,
		// with its y position at half that.
		Assert.Equal(1200f * 89 / 98 / 800, logo.transform.localScale.y, 4);
		Assert.Equal(logo.transform.localScale.y / 2, logo.transform.localPosition.y, 4);
		// The banner is 0.5 × 1200 = 600 px wide, so its height is 300 px at the texture's 50/100
		// aspect, which is 0.375 of 800. Its y position is half that.
		Assert.Equal(0.375f, banner.transform.localScale.y, 4);
		Assert.Equal(0.1875f, banner.transform.localPosition.y, 4);
		Host.ScreenSize(800, 600);
		Host.Frame();
		Assert.Equal(20, sized.fontSize);
	}

	[Fact]
	public void ColoursFollowTheNearestActiveBehaviour()
	{
		Material mat = new Material(Shader.Find("Diffuse"));
		ObjetDangereux near = null, far = null;
		GUITexture icon = null;
		Play.Scene(() => {
			// The compass is at the origin, so each hazard's x is its distance.
			near = Watched("Near", 4);
			far = Watched("Far", 8);
			ColorDependsOfProximity proximity = new GameObject("Compass").AddComponent<ColorDependsOfProximity>();
			proximity.closeColor = Color.red;
			proximity.farColor = Color.blue;
			proximity.maxDistance = 10;
			proximity.materialsToChange = new[] { mat };
			proximity.monobehaviours = new Object[] { near, far };
			icon = new GameObject("Icon").AddComponent<GUITexture>();
			ColorDependsOnEnabledMonobehaviours enabled = icon.gameObject.AddComponent<ColorDependsOnEnabledMonobehaviours>();
			enabled.closeColor = Color.green;
			enabled.farColor = Color.white;
			enabled.MonoBehavioursToLookFor = new MonoBehaviour[] { near, far };
		});
		// Colour is lerped by the nearest active object's distance over maxDistance. Near at 4/10
		// gives 0.6 red and 0.4 blue, far at 8/10 gives 0.2 and 0.8, and with none active it is
		// blue. The icon stays white while a watched behaviour is active and turns green when none
		// is.
		Assert.Equal(new Color(0.6f, 0, 0.4f), mat.color);
		Assert.Equal(Color.white, icon.color);
		near.gameObject.SetActive(false);
		Host.Frame();
		Assert.Equal(new Color(0.2f, 0, 0.8f), mat.color);
		far.gameObject.SetActive(false);
		Host.Frame();
		Assert.Equal(Color.blue, mat.color);
		Assert.Equal(Color.green, icon.color);
	}

	static ObjetDangereux Watched(string name, float x)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, 0, 0);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<ObjetDangereux>();
	}

	[Fact]
	public void BeginAndEndStartAndStopGrowingAndTurningAboutTheLocalAxis()
	{
		GameObject go = null;
		EnableDisableToBeginEnd trigger = null;
		Play.Scene(() => {
			go = new GameObject("Marker");
			go.transform.rotation = Quaternion.Euler(0, 90, 0);
			trigger = go.AddComponent<EnableDisableToBeginEnd>();
			trigger.enabled = false;
			GrowAndShrink grow = go.AddComponent<GrowAndShrink>();
			grow.maxScale = Vector3.one * 2;
			grow.minScale = Vector3.one;
			RotateContinuously turn = go.AddComponent<RotateContinuously>();
			turn.Speed = 10;
			turn.LocalRotationAxis = RotateContinuously.RotationAxis.X;
		});
		// With the trigger disabled, the marker has zero scale and rotation is off.
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Assert.False(go.GetComponent<RotateContinuously>().enabled);

		// Once enabled, after 2 s the scale is between 0.5 and 2.5 and the rotation has moved more
		// than 5°. transform.right stays at (0,0,-1), the right vector of a 90° Y turn, because
		// the turn is about the local X axis.
		trigger.enabled = true;
		Host.Run(2);
		Assert.InRange(go.transform.localScale.x, 0.5f, 2.5f);
		Assert.True(Vector3.Distance(go.transform.right, new Vector3(0, 0, -1)) < 1e-3f);
		Assert.True(Quaternion.Angle(go.transform.rotation, Quaternion.Euler(0, 90, 0)) > 5);

		// Once disabled, the marker shrinks back to zero within 10 s, both components are
		// disabled, and the rotation stays fixed across frames.
		trigger.enabled = false;
		Host.Run(10);
		Assert.Equal(Vector3.zero, go.transform.localScale);
		Assert.False(go.GetComponent<GrowAndShrink>().enabled);
		Assert.False(go.GetComponent<RotateContinuously>().enabled);
		Quaternion stopped = go.transform.rotation;
		Host.Frame();
		Assert.True(go.transform.rotation == stopped);
	}
}
