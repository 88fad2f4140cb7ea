/*
 * Each click on the object flips a mute state, swaps its GUITexture icon and sets the global
 * listener volume to 1 or 0. It starts unmuted.
 */
using UnityEngine;

public class SoundToggle : MonoBehaviour {
	
	public Texture soundOn;
	public Texture soundOff;
	
	bool toggle = true;

	void OnMouseUpAsButton () {
		toggle = !toggle;
		if (toggle == true)
		{
			guiTexture.texture = soundOn;
			AudioListener.volume = 1f;
		}
		else 
		{
			guiTexture.texture = soundOff;
			AudioListener.volume = 0f;
		}
	}
}
