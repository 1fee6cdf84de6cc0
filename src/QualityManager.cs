/*
 * Keeps camera effects and terrain detail in line with the current Unity quality level while scene
 * 1 is loaded. Start, or Update when the camera reference is null, finds the player's camera
 * effect components and the terrain, then sets fog and a black sun. Update then sets the effects
 * and terrain distances every frame from QualitySettings.GetQualityLevel, so a level chosen
 * through SetQualty takes effect on the next frame.
 */
using UnityEngine;

public class QualityManager : MonoBehaviour {

	MonoBehaviour AmbiantScript;
	MonoBehaviour BloomLensScript;
	MonoBehaviour VignettingScript;
	MonoBehaviour DepthScript;
	NoiseEffect NoiseScript;
	MonoBehaviour MotionBlurScript;
	GameObject mainCam;
	Terrain terrain;
	
	void Awake () {
		// The object survives scene loads, which is why the lookups in Start must be able to run
		// again later.
		DontDestroyOnLoad(this);
	}
	
	void Start () {
	
		// Update runs these lookups again while the camera is missing, so a manager kept from another
		// scene, or from an earlier game, finds the objects of the scene 1 it is in.
		if(Application.loadedLevel == 1)
		{
			mainCam = GameObject.Find("Player(Clone)").transform.Find("Camera").gameObject;
			AmbiantScript = (MonoBehaviour)mainCam.GetComponent("AmbientObscurance");
			BloomLensScript= (MonoBehaviour)mainCam.GetComponent("BloomAndLensFlares");
			VignettingScript= (MonoBehaviour)mainCam.GetComponent("Vignetting");
			DepthScript= (MonoBehaviour)mainCam.GetComponent("DepthOfFieldScatter");
			NoiseScript = mainCam.GetComponent("NoiseEffect") as NoiseEffect;
			terrain = GameObject.Find("Terrain").GetComponent<Terrain>();
			
			// Fog and the black sun are set in the same step as the lookups, so they are applied
			// again whenever Start runs again.
			RenderSettings.fog = true;
			RenderSettings.fogDensity = 0.05f;
			GameObject.Find("Sun").GetComponent<Light>().color = new Color (0, 0, 0);
		}
	}
	
	public void SetQualty(string quality) {
		// Any name not in the switch leaves the index at 0, the same as Fastest.
		int QualityIndex = 0;
		switch (quality) {
			case "Fastest":
				QualityIndex = 0;
				break;
			case "Fast":
				QualityIndex = 1;
				break;
			case "Simple":
				QualityIndex = 2;
				break;
			case "Good":
				QualityIndex = 3;
				break;	
			case "Beautiful":
				QualityIndex = 4;
				break;
			case "Fantastic":
				QualityIndex = 5;
				break;
			}
		QualitySettings.SetQualityLevel(QualityIndex);
	}
	
	void Update () {
		if(Application.loadedLevel == 1)
		{	
		if(mainCam == null) Start();
		// Higher levels add effects: noise at every level, vignetting from 1, ambient obscurance
		// from 3, depth of field from 4 and bloom at 5. Detail density rises from 0.4 to 0.7 and
		// tree distance from 75 to 90, while detail distance stays at 20 and billboard distance at
		// 100. A level outside 0 to 5 matches no case and leaves the last settings in place.
		switch(QualitySettings.GetQualityLevel())
				{
				case 0:
					AmbiantScript.enabled =false;
					BloomLensScript.enabled=false;
					VignettingScript.enabled=false;
					DepthScript.enabled =false;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.4f;
					terrain.treeDistance=75;
					terrain.treeBillboardDistance=100;
					break;
				case 1:	
					AmbiantScript.enabled =false;
					BloomLensScript.enabled=false;
					VignettingScript.enabled=true;
					DepthScript.enabled =false;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.45f;
					terrain.treeDistance=80;
					terrain.treeBillboardDistance=100;
					break;
				case 2:	
					AmbiantScript.enabled =false;
					BloomLensScript.enabled=false;
					VignettingScript.enabled=true;
					DepthScript.enabled =false;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.5f;
					terrain.treeDistance=85;
					terrain.treeBillboardDistance=100;
					break;
				case 3:
					AmbiantScript.enabled =true;
					BloomLensScript.enabled=false;
					VignettingScript.enabled=true;
					DepthScript.enabled =false;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.55f;
					terrain.treeDistance=90;
					terrain.treeBillboardDistance=100;
					break;
				case 4:
					AmbiantScript.enabled =true;
					BloomLensScript.enabled=false;
					VignettingScript.enabled=true;
					DepthScript.enabled =true;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.6f;
					terrain.treeDistance=90;
					terrain.treeBillboardDistance=100;
					break;
				case 5:
					AmbiantScript.enabled =true;
					BloomLensScript.enabled=true;
					VignettingScript.enabled=true;
					DepthScript.enabled =true;	
					NoiseScript.enabled=true;
					terrain.detailObjectDistance=20;
					terrain.detailObjectDensity=0.7f;
					terrain.treeDistance=90;
					terrain.treeBillboardDistance=100;
					break;
				}
		}
	}
}
