/*
 * Drives a GuiButton placed by a linear layout and tile map chunks meshed by RenderMeshBuilder
 * frame by frame, reading back drawn textures and built meshes.
 */
using UnityEngine;
using tk2dRuntime.TileMap;
using Xunit;

public class WidgetTests : TestEnv
{
	class Panel : MonoBehaviour
	{
		public GuiLinearLayout layout = new GuiLinearLayout(20, 40);
		void OnGUI() { layout.OnDraw(); }
	}

	[Fact]
	public void GuiButtonClicksAfterPressAndRelease()
	{
		Panel p = new GameObject("Panel").AddComponent<Panel>();
		GuiButton b = new GuiButton(100, 50) { Tag = "buy" };
		b.Bacground = new Texture2D(100, 50) { name = "btn" };
		string clicked = null;
		b.OnClick += (v, msg) => clicked = msg;
		p.layout.addView(new GuiView(30, 50));
		p.layout.addView(b);	// placed at (50, 40)
		// GUI y counts from the top, so Screen.height - 60 puts the pointer at GUI y 60, inside
		// the button's 40 to 90.
		void Frame(float x, bool held) { Driver.SetMouse(new Vector3(x, Screen.height - 60), held); Driver.Step(); }
		Frame(45, true); Frame(45, false); Frame(45, false);	// beside the button
		Assert.Null(clicked);
		Frame(100, true); Frame(100, true);
		// While held, the texture is drawn 1.2 times larger about the same centre: 100 × 50
		// becomes 120 × 60 at (40, 35).
		Assert.Contains("btn @(x:40.00, y:35.00, width:120.00, height:60.00)", Driver.GuiTextures);	// pressed look
		Frame(100, false);
		Assert.Null(clicked);
		// The click arrives one frame after release, carries the button's Tag as its message, and
		// fires only once.
		Frame(100, false);
		Assert.Equal("buy", clicked);
		clicked = null;
		Frame(100, false);
		Assert.Null(clicked);
		Assert.Contains("btn @(x:50.00, y:40.00, width:100.00, height:50.00)", Driver.GuiTextures);
	}

	[Fact]
	public void RenderMeshBuilderMeshesTheTiles()
	{
		tk2dTileMap map = new GameObject("Map").AddComponent<tk2dTileMap>();
		map.spriteCollection = new tk2dSpriteCollectionData("grass", "rock");
		map.spriteCollection.materials = new[] { new Material((Shader)null), new Material((Shader)null) };
		map.spriteCollection.spriteDefinitions[1].materialId = 1;
		map.partitionSizeX = map.partitionSizeY = 2;
		map.data.tilePrefabs = new Object[2];
		map.data.Layers = new[] { new LayerInfo() };
		Layer layer = new Layer(4, 2, 2, 2);
		map.Layers = new[] { layer };
		map.ColorChannel = new ColorChannel(4, 2, 2, 2);
		foreach (SpriteChunk c in layer.chunks)
			c.gameObject = new GameObject("Chunk", typeof(MeshFilter), typeof(MeshRenderer));
		// With two-by-two partitions, columns 0–1 fall in the left chunk and 2–3 in the right;
		// sprite 7 is skipped.
		layer.SetTile(0, 0, 0); layer.SetTile(1, 1, 1); layer.SetTile(3, 0, 0); layer.SetTile(2, 1, 7);	// 7: no such sprite
		RenderMeshBuilder.Build(map, false, true);
		Mesh left = layer.chunks[0].mesh, right = layer.chunks[1].mesh;
		Assert.Equal(8, left.vertices.Length);
		Assert.Equal(2, left.subMeshCount);	// one per material
		Assert.Equal(new[] { 4, 6, 7, 4, 7, 5 }, left.GetTriangles(1));
		Assert.Equal(4, right.vertices.Length);
		Assert.Equal(6, right.GetTriangles(0).Length);
		// Vertices are local to the chunk: column 3 is x 1 in the chunk that starts at column 2.
		Assert.Equal(new Vector3(1, 0, 0), right.vertices[0]);
		Assert.Same(right, layer.chunks[1].gameObject.GetComponent<MeshFilter>().sharedMesh);
		// without force only dirty chunks are built again
		foreach (SpriteChunk c in layer.chunks) c.Dirty = false;
		layer.chunks[0].spriteIds[0] = -1;
		layer.SetTile(2, 0, 0);
		// Only the right chunk was dirtied by SetTile, so the left keeps 8 vertices despite its
		// changed spriteIds, and the right mesh object is refilled in place.
		RenderMeshBuilder.Build(map, false, false);
		Assert.Equal(8, left.vertices.Length);
		Assert.Equal(8, right.vertices.Length);
	}
}
