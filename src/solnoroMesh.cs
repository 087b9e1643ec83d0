using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A quad mesh over one sprite collection. Setup/Change describe a single quad (a source
/// rectangle of the collection's texture, placed by a fractional origin) drawn with its own
/// position, rotation and scale; AddQuad instead appends placed quads to a batch that CommitQuads
/// writes into the mesh. Game y runs down, mesh y runs up.
/// </summary>
public sealed class solnoroMesh
{
	/// <summary>
	/// While a level loads, Setup queues the mesh in MidGame's needBuild list and the main loop
	/// builds it later through BaseBuild.
	/// </summary>
	public static bool isLoading = false;

	private Mesh mMesh = new Mesh();
	private solnoroSpriteCollectionData collection;
	private bool isUI;
	private int renderMode;
	private Rectangle rect = new Rectangle();
	private int rectIndex = -1;
	private Vec2 origin = new Vec2();
	private Vector3 position;
	private Quaternion rotation = Quaternion.identity;
	private Vector3 scale = Vector3.one;
	private Color mColor = Color.white;

	private List<Vector3> batchVertices = new List<Vector3>();
	private List<Vector2> batchUvs = new List<Vector2>();
	private List<int> batchTriangles = new List<int>();

	// Corner order bottom-left, bottom-right, top-left, top-right, as the collections use.
	private static readonly int[] quadIndices = new int[6] { 0, 3, 1, 2, 3, 0 };

	public Mesh mesh
	{
		get { return mMesh; }
	}

	public solnoroSpriteCollectionData Collection
	{
		get { return collection; }
	}

	public Color color
	{
		get { return mColor; }
		set
		{
			mColor = value;
			ApplyColor();
		}
	}

	public void Setup(solnoroSpriteCollectionData collection, bool isUI, int renderMode, Rectangle rect, int rectIndex, Vec2 origin)
	{
		Setup(collection, isUI, renderMode, rect, rectIndex, origin, Vec2.ZERO, Quaternion.identity, mColor, Vector3.one);
	}

	public void Setup(solnoroSpriteCollectionData collection, bool isUI, int renderMode, Rectangle rect, int rectIndex, Vec2 origin, Vec2 pos, Quaternion rotation, Vector3 scale)
	{
		Setup(collection, isUI, renderMode, rect, rectIndex, origin, pos, rotation, mColor, scale);
	}

	public void Setup(solnoroSpriteCollectionData collection, bool isUI, int renderMode, Rectangle rect, int rectIndex, Vec2 origin, Vec2 pos, Quaternion rotation, Color color, Vector3 scale)
	{
		this.collection = collection;
		this.isUI = isUI;
		this.renderMode = renderMode;
		this.rect.set(rect);
		this.rectIndex = rectIndex;
		this.origin.set(origin);
		position = new Vector3(pos.x, pos.y, 0f);
		this.rotation = rotation;
		this.scale = scale;
		mColor = color;
		batchVertices.Clear();
		batchUvs.Clear();
		batchTriangles.Clear();
		if (isLoading)
		{
			lock (MidGame.staticMidGame.needBuild)
			{
				MidGame.staticMidGame.needBuild.Add(this);
			}
		}
		else
		{
			BaseBuild();
		}
	}

	/// <summary>
	/// Moves, turns and scales the whole mesh.
	/// </summary>
	public void Change(Vec2 pos, Quaternion rotation, Vector3 scale)
	{
		position = new Vector3(pos.x, pos.y, 0f);
		this.rotation = rotation;
		this.scale = scale;
	}

	/// <summary>
	/// Points the single quad at another rectangle and origin, rebuilding it when they differ.
	/// </summary>
	public void Change(Rectangle rect, int rectIndex, Vec2 origin, Vec2 pos, Quaternion rotation, Color color, Vector3 scale)
	{
		bool rebuild = rectIndex != this.rectIndex || rect.x != this.rect.x || rect.y != this.rect.y
			|| rect.width != this.rect.width || rect.height != this.rect.height
			|| origin.x != this.origin.x || origin.y != this.origin.y;
		this.rect.set(rect);
		this.rectIndex = rectIndex;
		this.origin.set(origin);
		Change(pos, rotation, scale);
		mColor = color;
		if (rebuild)
		{
			BaseBuild();
		}
		else
		{
			ApplyColor();
		}
	}

	/// <summary>
	/// Builds the single quad from the rectangle, origin and colour given to Setup/Change.
	/// </summary>
	public void BaseBuild()
	{
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		QuadCorners(rect, origin.x, origin.y, 0f, 0f, 1f, 1f, 0f, vertices, uvs);
		mMesh.Clear();
		mMesh.vertices = vertices;
		mMesh.uv = uvs;
		mMesh.triangles = (int[])quadIndices.Clone();
		ApplyColor();
	}

	/// <summary>
	/// Appends one quad to the batch: the rectangle placed at (x, y) in mesh space, scaled, and
	/// turned by angle radians about its origin.
	/// </summary>
	public void AddQuad(Rectangle rect, float xOrigin, float yOrigin, float x, float y, float scaleX, float scaleY, float angle)
	{
		Vector3[] vertices = new Vector3[4];
		Vector2[] uvs = new Vector2[4];
		QuadCorners(rect, xOrigin, yOrigin, x, y, scaleX, scaleY, angle, vertices, uvs);
		int first = batchVertices.Count;
		batchVertices.AddRange(vertices);
		batchUvs.AddRange(uvs);
		for (int i = 0; i < quadIndices.Length; i++)
		{
			batchTriangles.Add(first + quadIndices[i]);
		}
	}

	/// <summary>
	/// Writes every quad added so far into the mesh, in the mesh colour.
	/// </summary>
	public void CommitQuads()
	{
		mMesh.Clear();
		mMesh.vertices = batchVertices.ToArray();
		mMesh.uv = batchUvs.ToArray();
		mMesh.triangles = batchTriangles.ToArray();
		ApplyColor();
	}

	public void SetWorld()
	{
		isUI = false;
	}

	public void SetUI()
	{
		isUI = true;
	}

	public void Draw()
	{
		Matrix4x4 matrix = Matrix4x4.TRS(position, rotation, scale);
		if (isUI)
		{
			Graphics.DrawMesh(mMesh, matrix, collection.materialInsts[renderMode], BatchQuad.LayerUI, PigGameBase.staticGame.camUI2);
		}
		else
		{
			Graphics.DrawMesh(mMesh, matrix, collection.materialInsts[renderMode], BatchQuad.LayerDefault, PigGameBase.staticGame.cam2);
		}
	}

	private void ApplyColor()
	{
		Color[] colors = new Color[mMesh.vertices.Length];
		for (int i = 0; i < colors.Length; i++)
		{
			colors[i] = mColor;
		}
		mMesh.colors = colors;
	}

	/// <summary>
	/// Corners of one quad: the rectangle's size with the fractional origin at (0,0), so origin
	/// (0.5, 0.5) centres it, then scaled, turned and moved; UVs from the rectangle over the
	/// collection's texture, v counted up from the bottom.
	/// </summary>
	private void QuadCorners(Rectangle rect, float xOrigin, float yOrigin, float x, float y, float scaleX, float scaleY, float angle, Vector3[] vertices, Vector2[] uvs)
	{
		float left = -xOrigin * rect.width;
		float right = left + rect.width;
		float top = yOrigin * rect.height;
		float bottom = top - rect.height;
		float cos = Mathf.Cos(angle);
		float sin = Mathf.Sin(angle);
		float[] cx = new float[4] { left, right, left, right };
		float[] cy = new float[4] { bottom, bottom, top, top };
		for (int i = 0; i < 4; i++)
		{
			float sx = cx[i] * scaleX;
			float sy = cy[i] * scaleY;
			vertices[i] = new Vector3(x + sx * cos - sy * sin, y + sx * sin + sy * cos, 0f);
		}

		float texWidth = collection.textureRects[0].width;
		float texHeight = collection.textureRects[0].height;
		float u0 = rect.x / texWidth;
		float u1 = (rect.x + rect.width) / texWidth;
		float v1 = 1f - rect.y / texHeight;
		float v0 = 1f - (rect.y + rect.height) / texHeight;
		uvs[0] = new Vector2(u0, v0);
		uvs[1] = new Vector2(u1, v0);
		uvs[2] = new Vector2(u0, v1);
		uvs[3] = new Vector2(u1, v1);
	}
}
