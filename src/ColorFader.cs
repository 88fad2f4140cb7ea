using UnityEngine;

/// Fade from transparent to nontransparent a color
public class ColorFader: MonoBehaviour 
{
	public Material MaterialToFade;
	public string ColorProperty;
	private float maxAlpha;
	private float targetAlpha;
	/// <summary>
	/// targetAlpha starts at 0, so the material fades out from the start until FadeIn is received.
	/// </summary>
	private float velocityAlpha;
	
	/// Get the current color, it will be our maximum alpha
	void Start()
	{
		Color c = MaterialToFade.GetColor(ColorProperty);
		maxAlpha = c.a;
	}
	
	/// Target alpha = max alpha
	void FadeIn()
	{
		targetAlpha = maxAlpha;
	}
	
	/// Target alpha = 0
	void FadeOut()
	{
		targetAlpha = 0.0f;
	}
	
	void Update()
	{
		Color c = MaterialToFade.GetColor(ColorProperty);
		
		Color c2 = new Color(
			c.r,
			c.g,
			c.b,
			Mathf.SmoothDamp(c.a,targetAlpha,ref velocityAlpha, 0.1f));
		
		// This writes to the shared material asset, affecting every renderer using it.
		MaterialToFade.SetColor(ColorProperty, c2);
	}
}
