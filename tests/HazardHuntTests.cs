/*
 * Builds the hazard-hunt scene through the Play and Host helpers, drives the simulated mouse,
 * buttons and clock, and checks what the scene's components draw and change. The tests cover hover
 * highlighting with popups, click-to-secure scoring, the popup queue, the end-of-game message, the
 * chrono and score readouts, and the start and trigger popups. DisplayScore.score is a static
 * field that lives across tests, so every test resets it before loading. Results are read through
 * Play.Texts, Host.Record and renderer materials, not through the components' own fields.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// The hazard hunt, in the example's scene.
public class HazardHuntTests
{
	/// <summary>
	/// The socket hazard's popup text; tests look for it among the drawn texts.
	/// </summary>
	const string SocketText = "Une prise surchargée peut prendre feu : débranchez la multiprise.";

	/// <summary>
	/// The score is reset first because later checks compare formatted strings such as "00" and
	/// "01".
	/// </summary>
	static void HazardHunt()
	{
		DisplayScore.score = 0;
		Play.Scene(global::HazardHunt.Build);
	}

	static GameObject Find(string name) { return GameObject.Find(name); }

	/// <summary>
	/// Takes the alpha of _HighlightColor on the last shared material as the highlight strength. An
	/// object with fewer than two materials counts as unhighlighted and gives 0.
	/// </summary>
	static float HighlightAlpha(GameObject go)
	{
		Material[] materials = go.renderer.sharedMaterials;
		return materials.Length < 2 ? 0 : materials[materials.Length - 1].GetColor("_HighlightColor").a;
	}

	static PopupManager Popups() { return (PopupManager)Object.FindObjectOfType(typeof(PopupManager)); }

	[Fact]
	public void HoveringAHazardHighlightsItAndShowsItsPopupUntilReadAfterLeaving()
	{
		HazardHunt();
		GameObject socket = Find("Socket");
		Play.Point(socket);
		// After one simulated second of hovering, the highlight alpha has passed 0.4, the popup
		// text is shown, and the socket icon has been drawn.
		Host.Run(1);
		Assert.True(HighlightAlpha(socket) > 0.4f);
		Assert.Contains(SocketText, Play.Texts());
		Assert.Contains(Host.Record, d => d.Texture == "socket-icon");

		// With the pointer moved off the socket, the popup still shows one second later and is
		// gone three seconds after that. By then the queue is empty and the extra highlight
		// material has been removed.
		Host.Mouse(5, 5);
		Host.Run(1);
		Assert.Contains(SocketText, Play.Texts());
		Host.Run(3);
		Assert.DoesNotContain(SocketText, Play.Texts());
		Assert.Empty(Popups().popups);
		Assert.Single(socket.renderer.sharedMaterials);
	}

	[Fact]
	public void AMouseAlreadyOnAHazardAsTheSceneLoadsHighlightsItAndShowsItsPopup()
	{
		// The scene is registered and loaded by hand, and the pointer is placed on the socket
		// before the first frame runs. The output of that frame is captured to check that no
		// exception was printed.
		DisplayScore.score = 0;
		Host.Reset();
		Host.AddScene("Test", global::HazardHunt.Build);
		Host.LoadScene("Test");
		GameObject socket = Find("Socket");
		Play.Point(socket);
		string printed = Play.Output(() => Host.Run(1));
		Assert.DoesNotContain("Exception", printed);
		Assert.True(HighlightAlpha(socket) > 0.4f);
		Assert.Contains(SocketText, Play.Texts());
	}

	[Fact]
	public void ClickingAHazardMakesItSafeAndScoresButADragDoesNot()
	{
		HazardHunt();
		GameObject socket = Find("Socket");
		Play.Point(socket);
		// Press, move 8 pixels, release: the movement makes this a drag, so the socket keeps its
		// DangerousObject and the score stays "00".
		Host.MouseButton(0, true);
		Host.Frame();
		Host.Mouse(Input.mousePosition.x + 8, Input.mousePosition.y);
		Host.MouseButton(0, false);
		Host.Frame();
		Assert.NotNull(socket.GetComponent<DangerousObject>());
		Assert.NotNull(Find("Socket danger"));
		Assert.Contains("00", Play.Texts());

		// A click without movement secures the socket: its component and "Socket danger" go away,
		// "Socket made safe" is found, and the score reads "01".
		Play.Point(socket);
		Play.Click();
		Assert.Null(socket.GetComponent<DangerousObject>());
		Assert.Null(Find("Socket danger"));
		Assert.NotNull(Find("Socket made safe"));
		Assert.Contains("01", Play.Texts());
	}

	[Fact]
	public void PopupQueueHoldsLaterPopupsBehindMandatoryOnesAndDropsOptionalOnes()
	{
		HazardHunt();
		PopupManager manager = Popups();
		Texture icon = new Texture2D(8, 8);
		// first is opened with both flags set and second with both cleared. Per the checks below,
		// second stays inactive while first displays, and reopening first with the same arguments
		// returns the same popup instead of adding one.
		Popup first = manager.OpenPopup(icon, "first", null, 2, true, true);
		Popup second = manager.OpenPopup(icon, "second", null, 1, false, false);
		Host.Run(0.8f);
		Assert.Equal(Popup.State.DISPLAY, first.state);
		Assert.Same(first, manager.OpenPopup(icon, "first", null, 2, true, true));
		Assert.Equal(2, manager.popups.Count);
		Assert.False(second.gameObject.activeSelf);

		// At 3.5 s in total, first has been destroyed and second is shown. Unity's == treats a
		// destroyed object as null.
		Host.Run(2.7f);
		Assert.True(first == null);
		Assert.True(second.gameObject.activeSelf);
		Assert.Contains("second", Play.Texts());

		// third, opened with both flags while second is showing, removes second within one second
		// and is itself gone two seconds later.
		Popup third = manager.OpenPopup(icon, "third", null, 1, true, true);
		Host.Run(1);
		Assert.True(second == null);
		Assert.Contains("third", Play.Texts());
		Host.Run(2);
		Assert.True(third == null);
		Assert.Empty(manager.popups);
	}

	[Fact]
	public void FindingEveryHazardEndsTheGameOnceWithTheTimeAndTheDocumentationPopup()
	{
		HazardHunt();
		foreach (string name in new[] { "Socket", "Stove" }) {
			Play.Point(Find(name));
			Play.Click();
		}
		Host.Mouse(900, 400);
		string congratulations = null;
		float finished = 0;
		// Steps at most 500 frames until a text containing the congratulations marker appears,
		// keeping Time.time from that frame.
		for (int i = 0; i < 500 && congratulations == null; i++) {
			Host.Frame();
			congratulations = Play.Texts().FirstOrDefault(t => t.Contains("FÉLICITATIONS"));
			finished = Time.time;
		}
		Assert.NotNull(congratulations);
		// The expected seconds come from the previous frame's clock. For example, a message at
		// Time.time 3.02 with a 0.02 s frame gives 3, shown as "03".
		int seconds = Mathf.FloorToInt(finished - Time.deltaTime);
		Assert.EndsWith("00 minute et " + seconds.ToString("00") + " secondes", congratulations);
		Assert.Null(Find("Chrono"));
		Assert.Contains("02", Play.Texts());

		// Two seconds later only the documentation popup remains, and clicking it prints an
		// OpenURL line with the documentation request address.
		Host.Run(2);
		Assert.Single(Popups().popups);
		GameObject popup = Popups().popups[0].gameObject;
		Play.Point(popup);
		string printed = Play.Output(Play.Click);
		Assert.Contains("OpenURL: https://www.insurer.example/teleassistance/demande-documentation", printed);
	}

	[Fact]
	public void ChronoShowsMinutesAndSecondsAndTheScoreHasTwoDigits()
	{
		HazardHunt();
		// 65 simulated seconds read as "01:05", and the score is padded to two digits.
		Host.Run(65);
		Assert.Contains("01:05", Play.Texts());
		DisplayScore.score = 7;
		Host.Frame();
		Assert.Contains("07", Play.Texts());
		DisplayScore.score = 12;
		Host.Frame();
		Assert.Contains("12", Play.Texts());
	}

	[Fact]
	public void OpenPopupOpensAtStartAndOpenPopupOnTriggerOpensOnceForItsCollider()
	{
		Collider player = null;
		OpenPopupOnTrigger trigger = null;
		DisplayScore.score = 0;
		// Adds to the hazard scene a popup opened at start and a trigger zone at z=10 whose
		// triggerer is only the Player collider.
		Play.Scene(() => {
			global::HazardHunt.Build();
			OpenPopup open = new GameObject("Welcome").AddComponent<OpenPopup>();
			open.text = "Bienvenue";
			open.audioClip = AudioClip.Create("welcome", 44100, 1, 44100, false, false);
			trigger = new GameObject("Hall").AddComponent<OpenPopupOnTrigger>();
			trigger.gameObject.AddComponent<BoxCollider>().isTrigger = true;
			trigger.transform.position = new Vector3(0, 0, 10);
			trigger.popupManager = Popups();
			trigger.AdText = "Attention à l'escalier";
			player = new GameObject("Player").AddComponent<BoxCollider>();
			trigger.triggerer = player;
		});
		Host.Run(0.5f);
		Assert.Contains("Bienvenue", Play.Texts());

		// Moving the player into the zone deactivates the trigger object after one frame and
		// queues a second popup, whose text appears two seconds later.
		player.transform.position = new Vector3(0, 0, 10);
		Host.Frame();
		Assert.False(trigger.gameObject.activeSelf);
		Assert.Equal(2, Popups().popups.Count);
		Host.Run(2);
		Assert.Contains("Attention à l'escalier", Play.Texts());
	}
}
