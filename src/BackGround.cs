using UnityEngine;

public class BackGround : MonoBehaviour {

	public Camera mainCamera;
	public GameObject ground;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// The ground copies the camera's x and y each physics step; z stays 0.
		Vector3 cameraPosition = mainCamera.transform.position;
		ground.transform.position = new Vector3(cameraPosition.x,cameraPosition.y,0);
	}
}
