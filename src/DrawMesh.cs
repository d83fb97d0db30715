/*
 * Builds a four-vertex, two-triangle mesh at startup from width and height, and assigns it to this
 * object's mesh filter.
 */
using UnityEngine;

public class DrawMesh : MonoBehaviour {
    public float width;
	public float height;
	private float xJakaja;
    // Start is called before the first frame update
    void Start() {
		MeshFilter mf = GetComponent<MeshFilter>();

		Mesh mesh = new Mesh();
		mf.mesh = mesh;
		xJakaja = 2f;


		// The shape spans width/2, with the left edge height/2 tall and the right edge full
		// height. Width 4 and height 2 give corners (0,0), (2,0), (0,1) and (2,2).
		Vector3[] vertices = new Vector3[4] {
			new Vector3(0,0,0),
			new Vector3(width/xJakaja,0,0),
			new Vector3(0,height/2,0),
			new Vector3(width/xJakaja,height,0)
		};

		int[] triangles = new int[6] {
			0,2,1,
			2,3,1
		};

		// The UVs follow the vertex layout, so the texture is cut the same way: half width, and
		// the left edge at half height.
		Vector2[] uv = new Vector2[4] {
			new Vector2(0,0),
			new Vector2(1/xJakaja,0),
			new Vector2(0,0.5f),
			new Vector2(1/xJakaja,1)
		};
		mesh.vertices = vertices;
		mesh.triangles = triangles;
		mesh.uv = uv;
		
    }
}
