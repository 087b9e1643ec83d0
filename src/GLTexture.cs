/*
 * Loads the "textures" asset bundle and serves sprite collections, fonts, cached text meshes and
 * shaders by name through static accessors on the Instance set in Awake. Load is a coroutine. It
 * reads the bundle, wraps each listed collection, and loads per-language textures, swapping them
 * in now and on every localization change. It then builds one text mesh per font and loads the
 * shaders. GetSpriteCollection and GetFont check their caches first, then load unlisted names from
 * the bundle. Placeholders need the shaders, so they depend on Load having run.
 */
using System.Collections.Generic;
using System.IO;
using I2.Loc;
using UnityEngine;

public sealed class GLTexture : MonoBehaviour
{
	/// <summary>
	/// Awake assigns this; if several components exist, the last to wake wins.
	/// </summary>
	public static GLTexture Instance = null;

	public string[] CollectionNames;
	public LocalCollection[] LocalCollections;
	public string[] FontNames;
	public string[] shaderNames;
	private Shader[] shaders;

	/// <summary>
	/// Keyed by the name exactly as requested or listed, extension included.
	/// </summary>
	private Dictionary<string, solnoroSpriteCollectionData> CollectionDictionary = new Dictionary<string, solnoroSpriteCollectionData>();
	private Dictionary<string, tk2dFontData> FontDictionary = new Dictionary<string, tk2dFontData>();
	private Dictionary<tk2dFontData, solnoroTextMesh> FontInstDictionary = new Dictionary<tk2dFontData, solnoroTextMesh>();

	private AssetBundle assetBundle;
	
	public static Shader GetShader(int index)
	{
		return Instance.shaders[index];
	}

	private void UpdateLocalTextures() 
	{
		// Each CollectionName must be a key in CollectionDictionary, or the indexer throws.
		// Texture 0 and material instance 0 are replaced with the texture for the current
		// language.
		for(int i=0; i<LocalCollections.Length; i++) 
		{
			CollectionDictionary[LocalCollections[i].CollectionName].textures[0] = LocalCollections[i].GetTexture(LocalizationManager.CurrentLanguageCode);
			CollectionDictionary[LocalCollections[i].CollectionName].materialInsts[0].mainTexture = CollectionDictionary[LocalCollections[i].CollectionName].textures[0];
		}
	}

	public static AssetBundle AssetBundle
	{
		get { return Instance.assetBundle; }
	}

	void Awake()
	{
		Instance = this;
	}
	
	public System.Collections.IEnumerator Load()
	{
		string bundlePath = Path.Combine(PigEatBallGame.assetBundlePath, "textures");

		// The whole file is read into memory, and the yield waits until the async bundle load
		// completes.
		byte[] data = File.ReadAllBytes(bundlePath);
		AssetBundleCreateRequest createRequest = AssetBundle.LoadFromMemoryAsync(data);
		yield return createRequest;
		assetBundle = createRequest.assetBundle;
		
		for(int i=0; i<CollectionNames.Length; i++) 
		{
			// Assets are looked up by file name without extension, so "ui/menu.prefab" loads
			// "menu".
			GameObject currObj = assetBundle.LoadAsset<GameObject>(Path.GetFileNameWithoutExtension(CollectionNames[i]));
			tk2dSpriteCollectionData dat = currObj.GetComponent<tk2dSpriteCollectionData>();
			for(int j=0; j<LocalCollections.Length; j++) 
			{
				// Collections with localized textures are flagged before the wrapper is built and
				// initialised.
				if(LocalCollections[j].CollectionName == CollectionNames[i]) 
				{
					dat.needMaterialInstance = true;
					break;
				}
			}
			
			// Add throws if CollectionNames holds the same name twice.
			CollectionDictionary.Add(CollectionNames[i], new solnoroSpriteCollectionData(dat));
			CollectionDictionary[CollectionNames[i]].Init();
		}
		
		for(int i=0; i<LocalCollections.Length; i++) 
		{
			for(int j=0; j<LocalCollections[i].Textures.Length; j++) 
			{
				LocalCollections[i].Textures[j].Texture = assetBundle.LoadAsset<Texture>(LocalCollections[i].Textures[j].TextureName);
			}
		}
		
		// The textures are loaded just above, so the first swap and later language changes find
		// them.
		UpdateLocalTextures();
		
		LocalizationManager.OnLocalizeEvent += UpdateLocalTextures;
		
		for(int i=0; i<FontNames.Length; i++)
		{
			// A font asset is its file name without extension plus "data", so "title.fnt" loads
			// "titledata".
			tk2dFontData currObj = assetBundle.LoadAsset<GameObject>(Path.GetFileNameWithoutExtension(FontNames[i]) + "data").GetComponent<tk2dFontData>();
			FontDictionary.Add(FontNames[i], currObj);
			solnoroTextMesh mesh = new solnoroTextMesh();
			mesh.font = currObj;
			mesh.Commit();
			FontInstDictionary.Add(currObj, mesh);
		}
				
		shaders = new Shader[shaderNames.Length];
		for(int i=0; i<shaderNames.Length; i++) 
		{
			shaders[i] = (Shader)assetBundle.LoadAsset<Shader>(shaderNames[i]);
		}
		// Without a shader list from the scene, one blank placeholder shader per render mode.
		if(shaders.Length == 0)
		{
			shaders = new Shader[Quad.RENDER_MODE_EXTRA + 1];
			for(int i=0; i<shaders.Length; i++)
			{
				shaders[i] = Shader.Find("placeholder " + i);
			}
		}
		
	}

	private const int PlaceholderSize = 1;

	/// <summary>
	/// Loads a collection the scene did not list from the bundle by name, as Load does. A name the
	/// bundle lacks gets a blank placeholder: a blank texture, one sprite covering it and one
	/// material per shader.
	/// </summary>
	private solnoroSpriteCollectionData AddCollection(string name)
	{
		solnoroSpriteCollectionData data;
		// LoadAsset returns null for a name the bundle lacks, and that selects the placeholder
		// branch.
		GameObject currObj = assetBundle.LoadAsset<GameObject>(Path.GetFileNameWithoutExtension(name));
		if(currObj != null)
		{
			data = new solnoroSpriteCollectionData(currObj.GetComponent<tk2dSpriteCollectionData>());
			data.Init();
		}
		else
		{
			Texture2D tex = new Texture2D(PlaceholderSize, PlaceholderSize);
			data = CreateSpriteCollection(tex, Path.GetFileNameWithoutExtension(name));
			// Replaces the single material from CreateSpriteCollection with one per shader,
			// indexed like the shaders array.
			data.materials = new Material[shaders.Length];
			for(int i=0; i<shaders.Length; i++)
			{
				data.materials[i] = new Material(shaders[i]);
				data.materials[i].mainTexture = tex;
			}
		}
		// Caching under the requested name lets the next lookup hit the dictionary.
		CollectionDictionary.Add(name, data);
		return data;
	}

	/// <summary>
	/// Loads a font the scene did not list from the bundle by name, as Load does, with its cached
	/// text mesh. A name the bundle lacks gets a blank placeholder font (blank glyphs of one size).
	/// </summary>
	private tk2dFontData AddFont(string name)
	{
		tk2dFontData font;
		GameObject currObj = assetBundle.LoadAsset<GameObject>(Path.GetFileNameWithoutExtension(name) + "data");
		if(currObj != null)
		{
			font = currObj.GetComponent<tk2dFontData>();
		}
		else
		{
			font = new GameObject(Path.GetFileNameWithoutExtension(name) + "data").AddComponent<tk2dFontData>();
			// The placeholder font needs at least one shader loaded.
			font.material = new Material(shaders[0]);
		}
		FontDictionary.Add(name, font);
		solnoroTextMesh mesh = new solnoroTextMesh();
		mesh.font = font;
		mesh.Commit();
		FontInstDictionary.Add(font, mesh);
		return font;
	}
	
	[System.Serializable]
	public sealed class LocalCollection
	{
		public string CollectionName;
		public LocalTexture[] Textures;
		
		/// <summary>
		/// Returns the first texture whose code matches. An unmatched code falls back to
		/// Textures[0], so each collection needs at least one entry.
		/// </summary>
		public Texture GetTexture(string languageCode) 
		{
			for(int i=0; i<Textures.Length; i++) 
			{
				if(Textures[i].LanguageCode == languageCode) 
				{
					return Textures[i].Texture;
				} 
			}
			return Textures[0].Texture;
		}
	}
	
	[System.Serializable]
	public sealed class LocalTexture
	{
		public string LanguageCode;
		public string TextureName;
		/// <summary>
		/// Not saved with the scene; Load fills it from the bundle.
		/// </summary>
		[System.NonSerialized]
		public Texture Texture;
	}
	
	public static solnoroSpriteCollectionData GetSpriteCollection(string name)
	{
		if(Instance.CollectionDictionary.ContainsKey(name)) {
			return Instance.CollectionDictionary[name];
		}
		// Before Load has set the bundle, an unknown name logs an error and returns null.
		if(Instance.assetBundle != null) {
			return Instance.AddCollection(name);
		}
		Debug.LogError(name + " not there");
		return null;
	}
	
	/// <summary>
	/// Builds one sprite covering the texture in pixel units. A 64x32 texture gives corners (0,0),
	/// (64,0), (0,32) and (64,32), with UVs spanning 0 to 1 and triangles 0,3,1 and 2,3,0. Shader 0
	/// means shaders must already be loaded.
	/// </summary>
	public static solnoroSpriteCollectionData CreateSpriteCollection(Texture2D tex, string name)
	{
		solnoroSpriteCollectionData data = new solnoroSpriteCollectionData();
		data.materials = new Material[1];
		data.materials[0] = new Material(GetShader(0));
		data.materials[0].mainTexture = tex;
		data.textures = new Texture[]{tex};
		data.SetRects();
		data.spriteDefinitions = new tk2dSpriteDefinition[1];
		data.spriteDefinitions[0] = new tk2dSpriteDefinition();
		data.spriteDefinitions[0].name = name;
		data.spriteDefinitions[0].positions = new Vector3[4] { 
			new Vector3(0, 0, 0), new Vector3(tex.width, 0, 0),
			new Vector3(0, tex.height, 0), new Vector3(tex.width, tex.height, 0)
		};
		data.spriteDefinitions[0].uvs = new Vector2[4] { 
			new Vector2(0,0), new Vector2(1, 0),
			new Vector2(0, 1), new Vector2(1, 1)
		};
		data.spriteDefinitions[0].indices = new int[6] { 0, 3, 1, 2, 3, 0 }; 
		data.spriteDefinitions[0].CalculateBounds();
		return data;
	}
	
	/// <summary>
	/// Resizes the first sprite to the new texture while keeping its UVs, so it suits collections
	/// made by CreateSpriteCollection.
	/// </summary>
	public static void SetCollectionTexture(solnoroSpriteCollectionData collection, Texture2D tex)
	{
		collection.materials[0].mainTexture = tex;
		collection.textures[0] = tex;
		collection.SetRects();
		collection.spriteDefinitions[0].positions = new Vector3[4] { 
			new Vector3(0, 0, 0), new Vector3(tex.width, 0, 0),
			new Vector3(0, tex.height, 0), new Vector3(tex.width, tex.height, 0)
		};
		collection.spriteDefinitions[0].CalculateBounds();
	}
	
	public static tk2dFontData GetFont(string name)
	{
		if(Instance.FontDictionary.ContainsKey(name)) {
			return Instance.FontDictionary[name];
		}
		if(Instance.assetBundle != null) {
			return Instance.AddFont(name);
		}
		Debug.LogError(name + " not there");
		return null;
	}
	
	public static solnoroTextMesh GetFontInst(tk2dFontData font)
	{
		// There is no bundle fallback here; only fonts added through Load or AddFont have a mesh.
		if(Instance.FontInstDictionary.ContainsKey(font)) {
			return Instance.FontInstDictionary[font];
		}
		Debug.LogError("font " + font.name + " not there");
		return null;
	}
}
