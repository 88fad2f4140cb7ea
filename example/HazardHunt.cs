using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The hazard-hunt scene, built in code as the editor's scene would hold it: a camera, two
/// hazards, the popup manager and its template, the score and chrono texts, and the object that
/// ends the game. Textures are blank placeholders with names.
/// </summary>
public static class HazardHunt
{
	public static void Build()
	{
		GameObject camera = new GameObject("Main Camera");
		camera.tag = "MainCamera";
		camera.transform.position = new Vector3(0, 1.5f, -6);
		camera.AddComponent<Camera>();
		camera.AddComponent<AudioSource>();

		GameObject manager = new GameObject("Popups");
		PopupManager popupManager = manager.AddComponent<PopupManager>();
		popupManager.PopupTemplate = PopupTemplate();

		DangerousObject socket = Hazard("Socket", new Vector3(-1.5f, 1, 0), "Une prise surchargée peut prendre feu : débranchez la multiprise.");
		DangerousObject stove = Hazard("Stove", new Vector3(1.5f, 1, 0), "Une casserole sur le feu sans surveillance : éteignez la gazinière.");

		GameObject score = Text("Score", new Vector3(0.93f, 0.95f, 0));
		score.AddComponent<DisplayScore>();
		GameObject chrono = Text("Chrono", new Vector3(0.07f, 0.95f, 0));
		chrono.AddComponent<Chrono>();

		GameObject game = new GameObject("Game");
		game.AddComponent<CheckGameFinished>().allDangerousObjects = new List<DangerousObject> { socket, stove };
		Score congratulations = game.AddComponent<Score>();
		congratulations.WindowTexture = Blank("congratulations-window", 512, 256);
		congratulations.popupManager = popupManager;
		congratulations.AdTexture = Blank("teleassistance-icon", 64, 64);
		congratulations.AdText = "Découvrez la téléassistance : cliquez pour recevoir la documentation.";
		game.AddComponent<DeactivateOnGameFinished>().GameObjectsToDeactivate = new[] { chrono };
	}

	/// A box with a collider, a Highlight, a dangerous child that goes off when it is made safe,
	/// and a safe object that comes on.
	static DangerousObject Hazard(string name, Vector3 position, string text)
	{
		GameObject hazard = GameObject.CreatePrimitive(PrimitiveType.Cube);
		hazard.name = name;
		hazard.transform.position = position;
		Material highlight = new Material(Shader.Find("Highlight"));
		highlight.SetColor("_HighlightColor", new Color(1, 0.6f, 0, 0.5f));
		hazard.AddComponent<Highlight>().HighlightMaterial = highlight;

		GameObject danger = Shape(name + " danger", position + Vector3.up * 0.7f);
		danger.transform.parent = hazard.transform;
		GameObject safe = Shape(name + " made safe", position + Vector3.up * 0.7f);
		safe.SetActive(false);

		DangerousObject dangerous = hazard.AddComponent<DangerousObject>();
		dangerous.LinkedDangerousObjects = new List<GameObject> { danger };
		dangerous.LinkedSafeObjects = new List<GameObject> { safe };
		dangerous.DangerIcon = Blank(name.ToLower() + "-icon", 64, 64);
		dangerous.DangerText = text;
		return dangerous;
	}

	/// A shape that is seen but not clicked: no collider.
	static GameObject Shape(string name, Vector3 position)
	{
		GameObject shape = new GameObject(name);
		shape.transform.position = position;
		shape.transform.localScale = new Vector3(0.5f, 0.3f, 0.5f);
		shape.AddComponent<MeshFilter>().sharedMesh = new Mesh();
		shape.AddComponent<MeshRenderer>().sharedMaterial = new Material(Shader.Find("Diffuse"));
		return shape;
	}

	/// The popup as a prefab: off the scene, a disabled Popup with its background, sound, image
	/// and text; it slides in from the left edge.
	static GameObject PopupTemplate()
	{
		GameObject popup = new GameObject("Popup");
		popup.SetActive(false);
		popup.transform.localPosition = new Vector3(-0.25f, 0.15f, 0);
		popup.transform.localScale = new Vector3(0.4f, 0.2f, 1);
		popup.AddComponent<GUITexture>().texture = Blank("popup-background", 400, 160);
		AudioSource sound = popup.AddComponent<AudioSource>();

		GameObject image = new GameObject("Image");
		image.transform.parent = popup.transform;
		image.transform.localPosition = new Vector3(-0.35f, 0, 0);
		image.transform.localScale = new Vector3(0.2f, 0.8f, 1);
		GUITexture imageTexture = image.AddComponent<GUITexture>();

		GameObject text = new GameObject("Text");
		text.transform.parent = popup.transform;
		text.transform.localPosition = new Vector3(0.12f, 0, 0);
		text.transform.localScale = new Vector3(0.7f, 0.8f, 1);
		GUIText textGUIText = text.AddComponent<GUIText>();

		Popup component = popup.AddComponent<Popup>();
		component.enabled = false;
		component.ImageGUITexture = imageTexture;
		component.TextGUIText = textGUIText;
		component.audioSource = sound;
		component.DeployedPopupX = 0.22f;
		component.RetractedPopupX = -0.25f;
		return popup;
	}

	static GameObject Text(string name, Vector3 viewportPosition)
	{
		GameObject text = new GameObject(name);
		text.transform.position = viewportPosition;
		text.transform.localScale = new Vector3(0.1f, 0.06f, 1);
		text.AddComponent<GUIText>();
		return text;
	}

	static Texture Blank(string name, int width, int height)
	{
		Texture2D texture = new Texture2D(width, height);
		texture.name = name;
		return texture;
	}
}
