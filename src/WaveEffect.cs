/*
 * Animates the mesh as waves every frame. Each vertex height is a sine of time plus the vertex's
 * coordinates, scaled by scale, plus Perlin noise scaled by noiseStrength.
 */
using UnityEngine;

public class WaveEffect : MonoBehaviour
{	
	private Vector3[] baseHeight;

	public float scale = 10.0f;
	public float speed = 1.0f;
	public float noiseStrength = 4f;
	public float noiseWalk = 1f;
	
	void Start ()
	{
		
	}
	
	void Update ()
	{
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		
		// The rest shape is captured on the first Update, so the waves are always built from it
		// rather than from last frame's heights.
		if (baseHeight == null)
			baseHeight = mesh.vertices;
		
		Vector3[] vertices = new Vector3[baseHeight.Length];
		
		for (int i = 0; i < vertices.Length; i++)
		{
			Vector3 vertex = baseHeight[i];
			vertex.y = Mathf.Sin(Time.time * speed + baseHeight[i].x  + baseHeight[i].y + baseHeight[i].z) * scale;
			vertex.y += Mathf.PerlinNoise(baseHeight[i].x + noiseWalk, baseHeight[i].y + Mathf.Sin(Time.time * 0.1f)) * noiseStrength;
			vertices[i] = vertex;
		}
		mesh.vertices = vertices;
		mesh.RecalculateNormals();
	}
}
