using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's copy of a toolkit sprite collection: sprite definitions, textures, the materials
/// indexed by render mode, and each texture's size as a pixel rectangle.
/// </summary>
public sealed class solnoroSpriteCollectionData
{
	public tk2dSpriteDefinition[] spriteDefinitions;
	public Texture[] textures;
	public Material[] materials;
	public Rectangle[] textureRects;

	private Material[] instancedMaterials;
	private bool needMaterialInstance;
	private Dictionary<string, int> spriteIds;

	public solnoroSpriteCollectionData()
	{
	}

	public solnoroSpriteCollectionData(tk2dSpriteCollectionData data)
	{
		spriteDefinitions = data.spriteDefinitions;
		textures = data.textures;
		materials = data.materials;
		needMaterialInstance = data.needMaterialInstance;
	}

	/// <summary>
	/// Materials to draw with, one per render mode. A collection that needs its own material
	/// instances gets copies from Init; any other draws with the shared materials.
	/// </summary>
	public Material[] materialInsts
	{
		get { return instancedMaterials != null ? instancedMaterials : materials; }
	}

	public void Init()
	{
		if (needMaterialInstance)
		{
			instancedMaterials = new Material[materials.Length];
			for (int i = 0; i < materials.Length; i++)
			{
				instancedMaterials[i] = new Material(materials[i].shader);
				instancedMaterials[i].mainTexture = materials[i].mainTexture;
			}
		}
		SetRects();
	}

	/// <summary>
	/// One rectangle per texture, from (0,0) to its size in pixels.
	/// </summary>
	public void SetRects()
	{
		textureRects = new Rectangle[textures.Length];
		for (int i = 0; i < textures.Length; i++)
		{
			textureRects[i] = new Rectangle(0, 0, textures[i].width, textures[i].height);
		}
	}

	/// <summary>
	/// Index of the sprite with the given name; an unknown name gives the first sprite (0), as the
	/// toolkit's lookup does by default.
	/// </summary>
	public int GetSpriteIdByName(string name)
	{
		if (spriteIds == null || spriteIds.Count == 0)
		{
			spriteIds = new Dictionary<string, int>();
			for (int i = 0; spriteDefinitions != null && i < spriteDefinitions.Length; i++)
			{
				if (spriteDefinitions[i] != null && spriteDefinitions[i].name != null && !spriteIds.ContainsKey(spriteDefinitions[i].name))
				{
					spriteIds.Add(spriteDefinitions[i].name, i);
				}
			}
		}
		int id;
		if (spriteIds.TryGetValue(name, out id))
		{
			return id;
		}
		return 0;
	}

	/// <summary>
	/// The pixel rectangle a sprite covers on the first texture, y counted down from the top: the
	/// UVs run bottom-left (0) to top-right (3), so y is (1 - v of corner 3) times the height.
	/// With no such sprite it covers the whole texture.
	/// </summary>
	public Rectangle GetSpriteRect(int spriteId)
	{
		Rectangle tex = textureRects[0];
		if (spriteDefinitions == null || spriteId < 0 || spriteId >= spriteDefinitions.Length
			|| spriteDefinitions[spriteId] == null || spriteDefinitions[spriteId].uvs == null || spriteDefinitions[spriteId].uvs.Length < 4)
		{
			return new Rectangle(tex);
		}
		Vector2[] uvs = spriteDefinitions[spriteId].uvs;
		int x = Mathf.RoundToInt(uvs[0].x * tex.width);
		int y = Mathf.RoundToInt((1f - uvs[3].y) * tex.height);
		int right = Mathf.RoundToInt(uvs[3].x * tex.width);
		int bottom = Mathf.RoundToInt((1f - uvs[0].y) * tex.height);
		return new Rectangle(x, y, right - x, bottom - y);
	}
}
