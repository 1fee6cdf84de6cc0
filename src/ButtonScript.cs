/*
 * Swaps this object's GUITexture to a hover texture while the mouse is over it, keeps the cursor
 * free, and on click loads a scene chosen by the object's name.
 */
using UnityEngine;

public class ButtonScript : MonoBehaviour {
	
	private Texture2D ButtonNormal;
	public Texture2D ButtonHovered;

	// Use this for initialization
	void Start () {
		// Saved here so that OnMouseExit can put the starting texture back.
		ButtonNormal=(Texture2D)guiTexture.texture;
	}
	
	// Update is called once per frame
	void Update () {
		Screen.showCursor = true;
		Screen.lockCursor = false;
	}
	
	void OnMouseEnter(){
		guiTexture.texture = ButtonHovered;
	}
	
	void OnMouseOver(){
		guiTexture.texture = ButtonHovered;
	}
	
	void OnMouseExit(){
		guiTexture.texture = ButtonNormal;
	}
	
	void OnMouseDown(){
		if(this.name=="menuBtn")
		{
			
			Application.LoadLevel ("Menu");
			
		}
	
		else if(this.name=="BtnSolo")
		{
			Application.LoadLevel ("Game");
	
			
			
		}
		
		
		
	}
	
}
