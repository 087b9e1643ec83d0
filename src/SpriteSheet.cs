/*
 * Wraps a sprite collection with its pixel size and a dictionary from integer keys to source
 * rectangles, which SpriteAnimShared fills. It is built either from a collection loaded by
 * resource id or from a Texture2D with one sprite covering it.
 */
using System.Collections.Generic;

using UnityEngine;

public sealed class SpriteSheet
{
    public solnoroSpriteCollectionData texture;

    public int textureWidth = 1;
    public int textureHeight = 1;
    public Dictionary<int, Rectangle> spriteDefinitions;

    private bool loaded;

    public SpriteSheet(string newResourceId)
    {
        texture = GLTexture.GetSpriteCollection(newResourceId);
        // The size comes from the collection's first texture rectangle.
        textureWidth = texture.textureRects[0].width;
        textureHeight = texture.textureRects[0].height;
        spriteDefinitions = new Dictionary<int, Rectangle>();
    }

    public SpriteSheet(Texture2D tex, string name)
    {
        texture = new solnoroSpriteCollectionData();
        texture.materials = new Material[1];
        texture.materials[0] = new Material(GLTexture.GetShader(0));
        texture.materials[0].mainTexture = tex;
        texture.textures = new Texture[] { tex };
        texture.SetRects();

        texture.spriteDefinitions = new tk2dSpriteDefinition[1];
        texture.spriteDefinitions[0] = new tk2dSpriteDefinition();
        texture.spriteDefinitions[0].name = name;
        // Corners in pixels with full 0 to 1 UVs; the indices form the two triangles 0-3-1 and
        // 2-3-0.
        texture.spriteDefinitions[0].positions = new Vector3[4] {
            new Vector3(0, 0, 0), new Vector3(tex.width, 0, 0), 
            new Vector3(0, tex.height, 0), new Vector3(tex.width, tex.height, 0) };
        texture.spriteDefinitions[0].uvs = new Vector2[4] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) };
        texture.spriteDefinitions[0].indices = new int[6] { 0, 3, 1, 2, 3, 0 };
        texture.spriteDefinitions[0].CalculateBounds();

        // Here the size is read from the texture itself.
        textureWidth = texture.textures[0].width;
        textureHeight = texture.textures[0].height;
        spriteDefinitions = new Dictionary<int, Rectangle>();
    }

    public void AddSourceSprite(int key, Rectangle rect)
    {
        // Dictionary.Add throws on a key already present.
        spriteDefinitions.Add(key, rect);
    }
}
