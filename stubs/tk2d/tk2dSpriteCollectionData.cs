// Stands in for the 2D sprite toolkit's sprite collection and sprite definition: data holders loaded from
// the asset bundles; a collection answers lookups by sprite name with the sprites it was loaded with.
using System;
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteDefinition
{
	public string name;
	public Vector3[] positions;
	public Vector2[] uvs;
	public int[] indices;
	// [0] centre, [1] size of the box around positions; filled by CalculateBounds
	public Vector3[] boundsData = new Vector3[2];
	public Vector3[] untrimmedBoundsData = new Vector3[2];
	public int materialId;

	public void CalculateBounds()
	{
		if (positions == null || positions.Length == 0)
		{
			boundsData = new Vector3[2];
			untrimmedBoundsData = new Vector3[2];
			return;
		}
		Vector3 min = positions[0];
		Vector3 max = positions[0];
		foreach (Vector3 p in positions)
		{
			min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
			max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
		}
		boundsData = new Vector3[] { (min + max) * 0.5f, max - min };
		untrimmedBoundsData = new Vector3[] { boundsData[0], boundsData[1] };
	}
}

public class tk2dSpriteCollectionData : MonoBehaviour
{
	public string spriteCollectionName;
	public tk2dSpriteDefinition[] spriteDefinitions = new tk2dSpriteDefinition[0];
	public Texture[] textures = new Texture[0];
	public Material[] materials = new Material[0];
	public Material[] materialInsts;
	public bool needMaterialInstance;

	private Dictionary<string, int> nameIndex;
	private tk2dSpriteDefinition[] indexedDefinitions;

	public int Count
	{
		get { return spriteDefinitions.Length; }
	}

	private Dictionary<string, int> NameIndex()
	{
		if (nameIndex == null || indexedDefinitions != spriteDefinitions)
		{
			nameIndex = new Dictionary<string, int>();
			for (int i = 0; i < spriteDefinitions.Length; i++)
			{
				if (spriteDefinitions[i] != null && spriteDefinitions[i].name != null && !nameIndex.ContainsKey(spriteDefinitions[i].name))
					nameIndex.Add(spriteDefinitions[i].name, i);
			}
			indexedDefinitions = spriteDefinitions;
		}
		return nameIndex;
	}

	public int GetSpriteIdByName(string name)
	{
		return GetSpriteIdByName(name, 0);
	}

	public int GetSpriteIdByName(string name, int defaultValue)
	{
		int id;
		if (name != null && NameIndex().TryGetValue(name, out id))
			return id;
		return defaultValue;
	}

	public tk2dSpriteDefinition GetSpriteDefinition(string name)
	{
		int id = GetSpriteIdByName(name, -1);
		return id < 0 ? null : spriteDefinitions[id];
	}
}
