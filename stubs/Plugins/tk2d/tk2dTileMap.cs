// Stand-in for the tk2d tile map: the data tk2dRuntime.TileMap.RenderMeshBuilder reads.
using UnityEngine;
using tk2dRuntime.TileMap;

public class tk2dTileMap : MonoBehaviour
{
	public tk2dTileMapData data = new tk2dTileMapData();
	public tk2dSpriteCollectionData spriteCollection;
	public int partitionSizeX = 32, partitionSizeY = 32;
	public bool serializeRenderData;
	public Layer[] Layers = new Layer[0];
	public ColorChannel ColorChannel;

	public Mesh GetOrCreateMesh() { return new Mesh(); }

	// Marks a changed mesh for the editor to save: there is no editor here.
	public void TouchMesh(Mesh mesh) { }
}

public class tk2dTileMapData
{
	public enum SortMethod { BottomLeft, TopLeft, BottomRight, TopRight }
	public enum TileType { Rectangular, Isometric }

	public Vector3 tileSize = Vector3.one;
	public SortMethod sortMethod;
	public TileType tileType;
	public Object[] tilePrefabs = new Object[0];
	public LayerInfo[] Layers = new LayerInfo[0];

	public int NumLayers { get { return Layers.Length; } }

	// Isometric maps shift odd rows by half a tile.
	public void GetTileOffset(out float x, out float y)
	{
		x = tileType == TileType.Isometric ? 0.5f : 0.0f;
		y = 0.0f;
	}
}

namespace tk2dRuntime.TileMap
{
	public class LayerInfo
	{
		public bool useColor = true, skipMeshGeneration;
	}

	// A grid of tile ids (-1: empty) split into chunks of divX x divY tiles.
	public class Layer
	{
		public int divX, divY, numColumns, numRows;
		public SpriteChunk[] chunks;

		public Layer(int width, int height, int divX, int divY)
		{
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new SpriteChunk[numColumns * numRows];
			for (int i = 0; i < chunks.Length; ++i)
				chunks[i] = new SpriteChunk(divX * divY);
		}

		public bool IsEmpty { get { return System.Array.TrueForAll(chunks, c => c.IsEmpty); } }

		public SpriteChunk GetChunk(int x, int y) { return chunks[y * numColumns + x]; }

		public void SetTile(int x, int y, int spriteId)
		{
			SpriteChunk chunk = GetChunk(x / divX, y / divY);
			chunk.spriteIds[y % divY * divX + x % divX] = spriteId;
			chunk.Dirty = true;
		}
	}

	public class SpriteChunk
	{
		public int[] spriteIds;
		public Mesh mesh;
		public GameObject gameObject;
		public bool Dirty;

		public SpriteChunk(int size)
		{
			spriteIds = new int[size];
			for (int i = 0; i < size; ++i)
				spriteIds[i] = -1;
		}

		public bool IsEmpty { get { return System.Array.TrueForAll(spriteIds, id => id < 0); } }
	}

	// Colours of tile corners, a chunk of (divX + 1) x (divY + 1) of them made when a colour is first set in it.
	public class ColorChannel
	{
		public Color clearColor = Color.white;
		public int divX, divY, numColumns, numRows;
		public ColorChunk[] chunks;

		public ColorChannel(int width, int height, int divX, int divY)
		{
			this.divX = divX;
			this.divY = divY;
			numColumns = (width + divX - 1) / divX;
			numRows = (height + divY - 1) / divY;
			chunks = new ColorChunk[numColumns * numRows];
		}

		public bool IsEmpty { get { return System.Array.TrueForAll(chunks, c => c == null); } }

		public ColorChunk GetChunk(int x, int y) { return chunks[y * numColumns + x]; }
	}

	public class ColorChunk
	{
		public Color[] colors = new Color[0];
		public bool Dirty;
	}

	public static class BuilderUtil
	{
		// The sort method names the corner the tiles are emitted from.
		public static void GetLoopOrder(tk2dTileMapData.SortMethod sortMethod, int w, int h, out int xStart, out int xEnd, out int xStep, out int yStart, out int yEnd, out int yStep)
		{
			bool right = sortMethod == tk2dTileMapData.SortMethod.BottomRight || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			bool top = sortMethod == tk2dTileMapData.SortMethod.TopLeft || sortMethod == tk2dTileMapData.SortMethod.TopRight;
			xStart = right ? w - 1 : 0; xEnd = right ? -1 : w; xStep = right ? -1 : 1;
			yStart = top ? h - 1 : 0; yEnd = top ? -1 : h; yStep = top ? -1 : 1;
		}
	}
}
