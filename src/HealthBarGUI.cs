/*
 * Sizes a GUITexture bar to the player's health fraction, centred horizontally near the top of the
 * screen.
 */
using UnityEngine;

public class HealthBarGUI : MonoBehaviour {
	public JC_PlayerController player;
	private float startWidth;
	
	void Start () {
		startWidth = guiTexture.pixelInset.width;
		Rect pixelInset = guiTexture.pixelInset;
		pixelInset.y = Screen.height - pixelInset.height - 10;
		pixelInset.x = (Screen.width - startWidth)/2;
		
		guiTexture.pixelInset = pixelInset;
	}
	
	void Update () {
		// The cast avoids integer division: 50 of 100 health with a 200-pixel bar gives a width of
		// 100.
		float fracToFull = (float)player.health / player.maxHealth;
		Rect pixelInset = guiTexture.pixelInset;
		pixelInset.width = fracToFull * startWidth;
		guiTexture.pixelInset = pixelInset;
	}
}
