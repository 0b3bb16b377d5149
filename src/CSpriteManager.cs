using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Hands out billboard sprites, quads of the sprite atlas that follow a client GameObject, and
/// keeps them placed where their clients are.
/// </summary>
public class CSpriteManager : MonoBehaviour
{
	private static CSpriteManager instance;
	public static CSpriteManager Instance
	{
		get { return instance; }
	}
	
	private List<Sprite> sprites = new List<Sprite>();
	
	void Awake()
	{
		instance = this;
	}
	
	/// <summary>
	/// A quad of width x height world units showing the atlas area whose bottom-left pixel is
	/// (left, bottom), pixelWidth x pixelHeight big, placed by the client's transform.
	/// </summary>
	public Sprite AddSprite(GameObject client, float width, float height, int left, int bottom, int pixelWidth, int pixelHeight, bool billboarded)
	{
		Sprite sprite = new Sprite(client, width, height, new Rect(left, bottom, pixelWidth, pixelHeight), billboarded);
		sprites.Add(sprite);
		return sprite;
	}
	
	public void RemoveSprite(Sprite sprite)
	{
		sprites.Remove(sprite);
	}
	
	/// <summary>
	/// Places one sprite where its client is now.
	/// </summary>
	public void Transform(Sprite sprite)
	{
		sprite.Transform();
	}
	
	void LateUpdate()
	{
		// Sprites whose client is gone are dropped; the others follow their clients.
		for (int i = sprites.Count - 1; i >= 0; i--)
		{
			if (sprites[i].client == null)
				sprites.RemoveAt(i);
			else
				sprites[i].Transform();
		}
	}
}
