// Stand-in for the tk2d sprite package (sprite, sprite collection, sprite definition): only what the game's scripts call.
using UnityEngine;

// The art is missing, so a collection's content is the names of its sprites. An asset: copies of a sprite share it.
public class tk2dSpriteCollectionData : Object
{
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Material[] materials = { new Material((Shader)null) };

	public tk2dSpriteCollectionData(params string[] names)
	{
		foreach (string n in names)
			GetSpriteIdByName(n);
	}

	// A name not yet in the collection is added to it, so every name the game uses gets an id.
	public int GetSpriteIdByName(string name)
	{
		int id = System.Array.FindIndex(spriteDefinitions, d => d.name == name);
		if (id >= 0)
			return id;
		id = spriteDefinitions.Length;
		System.Array.Resize(ref spriteDefinitions, id + 1);
		spriteDefinitions[id] = new tk2dSpriteDefinition(name);
		return id;
	}
}

public class tk2dSpriteDefinition
{
	public string name;
	public int materialId;
	// A unit quad from (0,0) to (1,1), wound clockwise; untrimmedBoundsData holds its centre and size.
	public Vector3[] positions = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(1, 1, 0) };
	public Vector2[] uvs = { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
	public int[] indices = { 0, 2, 3, 0, 3, 1 };
	public Vector3[] untrimmedBoundsData = { new Vector3(0.5f, 0.5f, 0), new Vector3(1, 1, 0) };

	public tk2dSpriteDefinition(string name) { this.name = name; }
}

public class tk2dSprite : MonoBehaviour
{
	public tk2dSpriteCollectionData collection = new tk2dSpriteCollectionData();
	public int spriteId;
	Color _color = Color.white;

	public Color color { get { return _color; } set { _color = value; } }

	// The name of the sprite shown, or null while spriteId is not in the collection.
	public string CurrentSpriteName { get { return spriteId >= 0 && spriteId < collection.spriteDefinitions.Length ? collection.spriteDefinitions[spriteId].name : null; } }

	public void SwitchCollectionAndSprite(tk2dSpriteCollectionData newCollection, int newSpriteId)
	{
		collection = newCollection;
		spriteId = newSpriteId;
	}

	public int GetSpriteIdByName(string name) { return collection.GetSpriteIdByName(name); }
}
