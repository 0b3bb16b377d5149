// Stand-in for the billboard sprite plug-in: Sprite, a quad of a sprite atlas that follows the transform of its client GameObject (the manager, CSpriteManager, is the project's own).
using UnityEngine;

public class Sprite
{
	/// <summary>The object whose transform places the quad.</summary>
	public GameObject client;
	/// <summary>Size of the quad in world units.</summary>
	public float width, height;
	/// <summary>The atlas area: left and bottom pixel, then pixel width and height.</summary>
	public Rect pixelArea;
	/// <summary>A billboarded quad turns to face the main camera.</summary>
	public bool billboarded;
	/// <summary>World positions of the corners (bottom-left, top-left, top-right, bottom-right), as of the last Transform().</summary>
	public readonly Vector3[] vertices = new Vector3[4];

	public Sprite (GameObject client, float width, float height, Rect pixelArea, bool billboarded) {
		this.client = client;
		this.width = width;
		this.height = height;
		this.pixelArea = pixelArea;
		this.billboarded = billboarded;
		Transform();
	}

	/// <summary>Places the quad's corners where the client's transform puts them now.</summary>
	public void Transform () {
		if (client == null) return;
		UnityEngine.Transform t = client.transform;
		Vector3 centre = t.position;
		Quaternion turn = t.rotation;
		if (billboarded && Camera.main != null) turn = Camera.main.transform.rotation;
		Vector3 scale = t.lossyScale;
		Vector3 right = turn * Vector3.right * (width * 0.5f * scale.x);
		Vector3 up = turn * Vector3.up * (height * 0.5f * scale.y);
		vertices[0] = centre - right - up;
		vertices[1] = centre - right + up;
		vertices[2] = centre + right + up;
		vertices[3] = centre + right - up;
	}
}
