/*
 * Turns a list of terrain heights into an edge collider at startup. Each height becomes one point,
 * spaced evenly along x and shifted right by the stage number, and then the terrain physics
 * material is applied.
 */
using System.Collections.Generic;
using UnityEngine;

public class CreateTerrainCollider : MonoBehaviour {
	public int stageNumber;
	private string stageselection;
	public float[] terrainArray;
	public PhysicsMaterial2D terrainMaterial;

	private LoadTerrainTxt loadTerrainTxt;
	private float[] positionsArray;
	private List<Vector2> newVerticies = new List<Vector2>();
	private EdgeCollider2D col;
	private float terrainScale;
	private string bikeselection;
	
    
    void Start() {
		terrainScale = 0.5f;
		loadTerrainTxt = new LoadTerrainTxt();
		terrainArray = loadTerrainTxt.loadTerrain(stageNumber);
		if(stageNumber == 1){
			LoadSettings();
		}
		col = gameObject.AddComponent<EdgeCollider2D>();
		float scale = 2f*terrainScale;
		// Each stage starts 3999 units further right, so stage 3 begins at x = 7998.
		float x = (stageNumber-1)*3999;
		float tempX = scale;
		for(int i = 0; i< terrainArray.Length;i++){
			// With terrainScale 0.5 the step is 1, so height i sits at x = i + 1 + offset and its
			// y value is halved.
			tempX = scale*i + scale + x;
			newVerticies.Add(new Vector2(tempX, terrainArray[i]*terrainScale));
		}
		col.points = newVerticies.ToArray();
		col.sharedMaterial = terrainMaterial;
    }
	
	private void LoadSettings(){
		PlayerPrefsManager.instance.Load();
		bikeselection = PlayerPrefsManager.instance.bikeselection;
		stageselection = PlayerPrefsManager.instance.stageselection;
	}
}
