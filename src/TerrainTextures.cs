/*
 * Builds a terrain band mesh for the current stage at start-up and picks its texture. The stage
 * name from PlayerPrefsManager chooses one of the thirteen assigned textures. stageNumber selects
 * the height profile that LoadTerrainTxt returns and how far along x the mesh is shifted. Each
 * height sample becomes one quad whose top edge follows the profile, and the texture repeats every
 * 30 quads.
 */
using UnityEngine;

public class TerrainTextures : MonoBehaviour {

    string stageselection;
    public int stageNumber;
    float terrainScale;
    LoadTerrainTxt loadTerrainTxt;
    float[] terrainArray;
    MeshRenderer meshRenderer;

    public Texture2D textureStage1;
    public Texture2D textureStage2;
    public Texture2D textureStage3;
    public Texture2D textureStage4;
    public Texture2D textureStage5;
    public Texture2D textureStage6;
    public Texture2D textureStage7;
    public Texture2D textureStage8;
    public Texture2D textureStage9;
    public Texture2D textureStage10;
    public Texture2D textureStage11;
    public Texture2D textureStage12;
    public Texture2D textureStage13;

    // Use this for initialization
    void Start() {
        loadSettings();
        terrainScale = 0.5f;
        
        MeshFilter meshF = GetComponent<MeshFilter>();
        Mesh mesh = new Mesh();
        meshF.mesh = mesh;

        meshRenderer = GetComponent<MeshRenderer>();
		
        // Any name not listed falls back to the first texture; Rock takes texture 8 and Mountain
        // texture 7.
        if (stageselection.Equals("Alps")) {
			meshRenderer.material.mainTexture = textureStage1;
		}
		else if (stageselection.Equals("Greece")) {
			meshRenderer.material.mainTexture = textureStage2;
		}
		else if (stageselection.Equals("Western")) {
			meshRenderer.material.mainTexture = textureStage3;
		}
		else if (stageselection.Equals("Island")) {
			meshRenderer.material.mainTexture = textureStage4;
		}
		else if (stageselection.Equals("Winter")) {
			meshRenderer.material.mainTexture = textureStage5;
		}
		else if (stageselection.Equals("Desert")) {
			meshRenderer.material.mainTexture = textureStage6;
		}
		else if (stageselection.Equals("Rock")) {
			meshRenderer.material.mainTexture = textureStage8;
		}
		else if (stageselection.Equals("Mountain")) {
			meshRenderer.material.mainTexture = textureStage7;
		}
		else if (stageselection.Equals("Canyon")) {
			meshRenderer.material.mainTexture = textureStage9;
		}
        else if (stageselection.Equals("Straight"))
        {
            meshRenderer.material.mainTexture = textureStage10;
        }
        else if (stageselection.Equals("Bumps"))
        {
            meshRenderer.material.mainTexture = textureStage11;
        }
        else if (stageselection.Equals("Holes"))
        {
            meshRenderer.material.mainTexture = textureStage12;
        }
        else if (stageselection.Equals("Jumps"))
        {
            meshRenderer.material.mainTexture = textureStage13;
        }
        else
        {
            meshRenderer.material.mainTexture = textureStage1;
        }

        loadTerrainTxt = new LoadTerrainTxt();
        // The profile needs at least one sample, because the first sample sets the starting height
        // below.
        terrainArray = loadTerrainTxt.loadTerrain(stageNumber);

        int polyCount = terrainArray.Length;

        Vector3[] verts = new Vector3[polyCount * 4];

        float nextY;
        // offSet is the quad width, 1 unit at scale 0.5, and each stage starts 3999 units further
        // along x. For stage 1, X0 = 0.6, so its first quad spans x from -0.4 to 0.6.
        float offSet = 2 * terrainScale;
        float stageLeng = (stageNumber-1)*3999;
        float X0 = offSet + stageLeng-0.4f;
        // Y0 starts at the first sample, so the first quad is level; after that, each quad joins
        // the previous height on its left to the next sample on its right.
        float Y0 = terrainArray[0] * terrainScale;

        for (int i = 0; i < polyCount; i++) {
            nextY = terrainArray[i] * terrainScale;
            // Vertices run bottom-left, bottom-right, top-left, top-right. The surface sits 0.4
            // below the sampled height and the band reaches 39.6 units below that, all at z -2.9.
            verts[i*4]  = new Vector3(X0 - offSet, Y0-40, -2.9f);
            verts[i*4 + 1] = new Vector3(X0, nextY-40, -2.9f);
            verts[i*4 + 2] = new Vector3(X0 - offSet, Y0 - 0.4f, -2.9f);
            verts[i*4 + 3] = new Vector3(X0, nextY - 0.4f, -2.9f);

            X0 += offSet;
            Y0 = nextY;
        }
		 
        int[] tris = new int[polyCount*6];
        for (int i = 0; i < polyCount; i++) {
            // Each quad gets two triangles, (0,2,1) and (1,2,3) relative to its first vertex,
            // which share the diagonal from bottom-right to top-left.
            tris[i*6] = i*4;
            tris[i*6+1] = 2+i*4;
            tris[i*6+2] = 1+i*4;
            tris[i*6+3] = 1+i*4;
            tris[i*6+4] = 2+i*4;
            tris[i*6+5] = 3+i*4;
        }

        Vector2[] uvs = new Vector2[polyCount*4];
        for (int i = 0; i < polyCount; i++) {
            // Each quad takes a 1/30 slice of the texture width. For i = 31, 31 % 30 = 1 gives u
            // from 0.0333 to 0.0666, and v runs from 0 at the bottom to 1 at the top.
            float xPos = (i%30f)/30; 
            uvs[i*4] = new Vector2(xPos, 0f);
            uvs[i*4+1] = new Vector2(xPos+0.0333f, 0f);
            uvs[i*4+2] = new Vector2(xPos, 1f);
            uvs[i*4+3] = new Vector2(xPos+0.0333f, 1f);
        }

        // Vertices are assigned before triangles because Unity checks triangle indices against the
        // current vertex count.
        mesh.vertices = verts;
        mesh.triangles = tris;
        mesh.uv = uvs;
    }

    private void loadSettings()
    {
        PlayerPrefsManager.instance.Load();
        stageselection = PlayerPrefsManager.instance.stageselection;
    }
}
