/*
 * Turns tile-map layers into chunk meshes. Build walks each non-empty layer's grid of chunks and
 * picks which chunks need work. It clears each chosen chunk's mesh and hands it to BuildForChunk.
 * BuildForChunk gathers vertices, vertex colours and UVs tile by tile from the sprite definitions,
 * and groups triangle indices by material. It then writes them into the chunk's reused or newly
 * created mesh, with one sub-mesh per material that is actually used.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace tk2dRuntime.TileMap
{
	/// <summary>
	/// Builds a rendering mesh for a tileMap
	/// </summary>
	public static class RenderMeshBuilder
	{
		public static void BuildForChunk(tk2dTileMap tileMap, SpriteChunk chunk, ColorChunk colorChunk, bool useColor, bool skipPrefabs, int baseX, int baseY)
		{
			List<Vector3> vertices = new List<Vector3>();
			List<Color> colors = new List<Color>();
			List<Vector2> uvs = new List<Vector2>();

			int[] spriteIds = chunk.spriteIds;
			Vector3 tileSize = tileMap.data.tileSize;
			int numSpriteDefinitions = tileMap.spriteCollection.spriteDefinitions.Length;
			UnityEngine.Object[] tilePrefabs = tileMap.data.tilePrefabs;

			// Tiles get this colour whenever colour is off. It is white unless colour was
			// requested and the map has a colour channel.
			Color32 clearColor32 = (useColor && tileMap.ColorChannel != null) ? tileMap.ColorChannel.clearColor : Color.white; // default to white
			
			// If color channel is empty
			if (colorChunk == null || colorChunk.colors.Length == 0)
				useColor = false; // don't use color

			int xStart, xEnd, xStep;
			int yStart, yEnd, yStep;
			// The sort method sets the start, end and step for each axis, so tiles are emitted in
			// that order and their triangles follow it.
			BuilderUtil.GetLoopOrder(tileMap.data.sortMethod, tileMap.partitionSizeX, tileMap.partitionSizeY,
				out xStart, out xEnd, out xStep,
				out yStart, out yEnd, out yStep);

			// Build index lists
			float offX = 0.0f, offY = 0.0f;
			tileMap.data.GetTileOffset(out offX, out offY);
			// There is one index list per material in the sprite collection, indexed by each
			// sprite definition's materialId.
			List<int>[] rawIndices = new List<int>[tileMap.spriteCollection.materials.Length];
			for (int i = 0; i < rawIndices.Length; ++i)
				rawIndices[i] = new List<int>();
			
			// The colour grid stores tile corners, so each row is one wider than the partition.
			// With partitionSizeX 32 the stride is 33, and tile (2,1) reads corners 35, 36, 68 and
			// 69.
			int baseColorX = tileMap.partitionSizeX + 1;
			for (int y = yStart; y != yEnd; y += yStep)
			{
				// Only odd global rows are shifted. With offX 0.5, tile x=2 on global row 3 starts
				// at 2.5 tile widths.
				float tileOffset = ((baseY + y) & 1) * offX;
				for (int x = xStart; x != xEnd; x += xStep)
				{
					int spriteIdx = spriteIds[y * tileMap.partitionSizeX + x];

					// can have chunks with larger local x/y
					Vector3 basePosition = new Vector3(tileSize.x * (x + tileOffset), tileSize.y * y, 0);

					// Ids outside the sprite definitions, such as negative ones, leave the tile
					// empty.
					if (spriteIdx < 0 || spriteIdx >= numSpriteDefinitions)
						continue;
						
					// When skipPrefabs is set, tiles that have a prefab are left out of the mesh.
					if (skipPrefabs && tilePrefabs[spriteIdx] != null)
						continue;

					tk2dSpriteDefinition def = tileMap.spriteCollection.spriteDefinitions[spriteIdx];
					// The vertex count is read before this sprite's vertices are added, so its
					// local indices can be shifted to point past the earlier sprites.
					int numVertices = vertices.Count;
					
					int spriteMap00 = (y * baseColorX + x);
					int spriteMap01 = spriteMap00 + 1;
					int spriteMap10 = spriteMap00 + baseColorX;
					int spriteMap11 = spriteMap10 + 1;
					
					for (int i = 0; i < def.positions.Length; ++i) {
						if (useColor) {
							Color cinner00 = colorChunk.colors[spriteMap00];
							Color cinner10 = colorChunk.colors[spriteMap10];
							Color cinner01 = colorChunk.colors[spriteMap01];
							Color cinner11 = colorChunk.colors[spriteMap11];
							// This is a bilinear blend of the four corner colours. The position
							// relative to the untrimmed bounds, plus half a tile, divided by the
							// tile size and clamped gives lx and ly in 0..1. A vertex at the
							// bottom-left corner takes cinner00 unchanged.
							Vector3 v = def.positions[i] - def.untrimmedBoundsData[0];
							Vector3 vOffset = v + tileMap.data.tileSize * 0.5f;
							float lx = Mathf.Clamp01(vOffset.x / tileMap.data.tileSize.x);
							float ly = Mathf.Clamp01(vOffset.y / tileMap.data.tileSize.y);
							Color c = Color.Lerp(Color.Lerp(cinner00, cinner01, lx), Color.Lerp(cinner10, cinner11, lx), ly);
							colors.Add(c);
						}
						else {
							colors.Add(clearColor32);
						}
						vertices.Add(basePosition + def.positions[i]);
						uvs.Add(def.uvs[i]);
					}

					List<int> materialIndices = rawIndices[def.materialId];
					for (int i = 0; i < def.indices.Length; ++i) {
						materialIndices.Add(numVertices + def.indices[i]);
					}
				}
			}

			// Create or reuse mesh
			if (chunk.mesh == null) 
			{
				// A new mesh is fetched only when the chunk has none, so rebuilds reuse the same
				// mesh.
				chunk.mesh = tileMap.GetOrCreateMesh();
			}
			
			// Build final data itself
			chunk.mesh.vertices = vertices.ToArray();
			chunk.mesh.uv = uvs.ToArray();
			chunk.mesh.colors = colors.ToArray();

			List<Material> materialArray = new List<Material>();

			int cnt = 0;
			int numValidIndices = 0;
			// Only materials with at least one index are kept, in collection order. The second
			// loop counts sub-meshes the same way, so sub-mesh k always matches materialArray[k].
			foreach (List<int> materialIndices in rawIndices)
			{
				if (materialIndices.Count > 0)
				{
					materialArray.Add(tileMap.spriteCollection.materials[cnt]);
					++numValidIndices;
				}
				++cnt;
			}
			
			// Commit
			if (numValidIndices > 0)
			{
				// If no tile produced indices, the sub-mesh count and renderer materials are left
				// as they were.
				chunk.mesh.subMeshCount = numValidIndices; 
				chunk.gameObject.GetComponent<Renderer>().materials = materialArray.ToArray();

				cnt = 0;
				foreach (List<int> materialIndices in rawIndices)
				{
					if (materialIndices.Count > 0)
					{
						chunk.mesh.SetTriangles(materialIndices.ToArray(), cnt);
						++cnt;
					}
				}
			}
			
			chunk.mesh.RecalculateBounds();
			// Normals are computed only when render data is serialized.
			if (tileMap.serializeRenderData) {
				chunk.mesh.RecalculateNormals();
			}
			
			MeshFilter meshFilter = chunk.gameObject.GetComponent<MeshFilter>();
			meshFilter.sharedMesh = chunk.mesh;
		}

		// Builds rendering data for tileMap
		public static void Build(tk2dTileMap tileMap, bool editMode, bool forceBuild)
		{
			// Prefab tiles are dropped from the mesh only outside edit mode.
			bool skipPrefabs = !editMode;
			// Without forceBuild, chunks whose sprite chunk and colour chunk are both clean are
			// skipped.
			bool buildIfHidden = !forceBuild;
			tk2dTileMapData data = tileMap.data;
			int numLayers = data.NumLayers;
			for (int layer = 0; layer < numLayers; ++layer)
			{
				Layer currentLayer = tileMap.Layers[layer];
				
				// Don't process empty layers
				if (currentLayer.IsEmpty)
					continue;
					
				LayerInfo layerInfo = tileMap.data.Layers[layer];
				bool useColor = !tileMap.ColorChannel.IsEmpty && tileMap.data.Layers[layer].useColor;
				
				int numRows = currentLayer.numRows;
				int numColumns = currentLayer.numColumns;
				
				for (int y = 0; y < numRows; ++y)
				{
					int baseY = y * currentLayer.divY;
					for (int x = 0; x < numColumns; ++x)
					{
						int baseX = x * currentLayer.divX;
						SpriteChunk chunk = currentLayer.GetChunk(x, y);
						ColorChunk colorChunk = tileMap.ColorChannel.GetChunk(x, y);
						bool colorChunkUpdated = colorChunk != null && colorChunk.Dirty;
						
						if (buildIfHidden && !colorChunkUpdated && !chunk.Dirty)
							continue;
						
						// Clear mesh if exists
						if (chunk.mesh != null)
							chunk.mesh.Clear();
						
						// Don't bother processing empty chunks
						if (chunk.IsEmpty)
							continue;
						
						// This reduces to editMode || !skipMeshGeneration. In play, layers flagged
						// to skip generation keep only the cleared mesh.
						if (editMode || (!editMode && !layerInfo.skipMeshGeneration)) {
							BuildForChunk(tileMap, chunk, colorChunk, useColor, skipPrefabs, baseX, baseY);
						}
						
						// Every processed chunk that owns a mesh is passed to TouchMesh, even when
						// its geometry was skipped.
						if (chunk.mesh != null)
							tileMap.TouchMesh(chunk.mesh);
					}
				}
			}
		}
	}
}
