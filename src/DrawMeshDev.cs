/*
 * Builds a flat 100 by 100 unit square mesh once at startup and assigns it to the MeshFilter on
 * the same GameObject, which then draws it.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DrawMeshDev : MonoBehaviour
{
private Mesh mesh;
private List<Vector3> vec;
private Vector2[] newUV;
private int[] newTriangles; 

    void Start()
    {     
        mesh = new Mesh();
        vec = new List<Vector3>();
        vec.Add(new Vector3(-10000, -10000, 0.01f));
        vec.Add(new Vector3(10000, -10000, 0.01f));
        vec.Add(new Vector3(10000, 10000, 0.01f));
        vec.Add(new Vector3(-10000, 10000, 0.01f));
        mesh.vertices = new Vector3[] {
            new Vector3(0, 0, 0),
            new Vector3(100, 0, 0),
            new Vector3(100, 100, 0),
            new Vector3(0, 100, 0)
        };
        
        newUV = new Vector2[] {
            new Vector2(0, 0),
            new Vector2(0, 1),
            new Vector2(1, 1),
            new Vector2(1, 0)
        };
        
        // Indices 0,1,2 and 0,2,3 form two triangles that share the diagonal from vertex 0 to
        // vertex 2.
        newTriangles = new int[]{0,1,2,0,2,3};
        mesh.uv = newUV;
        mesh.triangles = newTriangles;
        
        
        // Runs after the triangles are set, since normals and bounds are derived from the vertex
        // and index data.
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        GetComponent<MeshFilter>().mesh = mesh;
    }
}
