/*
 * Draws textured quads and text with Graphics.DrawMesh, and each caller object keeps a list of
 * pooled meshes that it reuses in order. In Dynamic mode, or in the editor, each draw places one
 * mesh with a y-flipped, depth-stepped matrix and submits it at once. In any other DrawMode, quads
 * are appended to one mesh per mode stored on currLevel. Callers register in static sets as they
 * draw, and Clear rewinds their slot counters and the depth counter for the next pass.
 */
using UnityEngine;
using UnityEngine.Rendering;
using UnityEngine.UI;
using System.Collections.Generic;

public sealed class BatchQuad : Quad
{
	static public bool isfx
	{
		get;
		private set;
	}

	/// <summary>
	/// The int value of each entry indexes currLevel.staticSprites, so the order of the values
	/// fixes which stored mesh each mode uses.
	/// </summary>
	public enum DrawMode
	{
		farBack,
		farBack_3,
		farBack_6,
		floorUnder,
		floor,
		FloorDecal,
		WallUnder,

		Dynamic
	};
	
	/// <summary>
	/// Dynamic submits each draw immediately; any other value makes draws add quads to the
	/// currLevel mesh stored for that mode.
	/// </summary>
	static public DrawMode mode = DrawMode.Dynamic;
	/// <summary>
	/// Picks LayerUI and camUI2 instead of LayerDefault and cam2; Clear sets it back to false.
	/// </summary>
	static public bool isUI = false;
	/// <summary>
	/// When true, draws take the immediate path whatever mode is.
	/// </summary>
	static public bool isEditor = false;
	/// <summary>
	/// When true, the camera2D position is added to x and subtracted from the flipped y, so fixed x
	/// and y values move with the camera.
	/// </summary>
	static public bool isScreen = false;

	static public void FakeStaticDraw (solnoroMesh sprite){
		sprite.Draw ();
	}

	static public solnoroMesh CreateSprite(){
		return PoolsManager.SpawnSprite ();
	}
	
	static public void DestroySprite(solnoroMesh sprite){
		PoolsManager.DespawnSprite (sprite);
	}
	
	static Vec2 scratchVec2 = new Vec2 ();

	/// <summary>
	/// Core step behind every draw overload. On the immediate path it spawns a pooled mesh when
	/// sprite is null, or updates the given one, then builds a translate-rotate-scale matrix,
	/// submits the mesh and advances drawIndex. On the static path it returns the level's mesh for
	/// mode, creating it once, and submits nothing.
	/// </summary>
	static public solnoroMesh draw(solnoroSpriteCollectionData texture, float x, float y, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, solnoroMesh sprite, Rectangle sourceRectangle, int rectIndex){
		if (mode == DrawMode.Dynamic || isEditor) {
			UnityEngine.Vector3 position;
			UnityEngine.Quaternion rot;
			UnityEngine.Vector3 scale;
			if (sprite == null) {
				sprite = PoolsManager.SpawnSprite();

				if (isScreen){
					position = new UnityEngine.Vector3(x + PigGameBase.camera2D.pos.x, CalnoLioBase.GameHeight - y - PigGameBase.camera2D.pos.y, (drawIndex * -0.1f));
				}else
				{
					// Example: with GameHeight 720, x 10, y 20 and drawIndex 3, the position is
					// (10, 700, -0.3); each later draw gets a z that is 0.1 lower.
					position = new UnityEngine.Vector3(x, CalnoLioBase.GameHeight - y, drawIndex * -0.1f );
				}
				
				// The angle becomes a z rotation of 360 minus angle, so 90 turns into 270.
				rot = UnityEngine.Quaternion.Euler(0f, 0f, 360f - angle);
				scratchVec2.set (xOrigin, yOrigin);
				// The mesh is set up with identity rotation and unit scale; placement, rotation
				// and scale come only from the matrix.
				sprite.Setup (texture, isUI, RENDER_MODE, sourceRectangle, rectIndex, scratchVec2, Vec2.ZERO, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
				scale = new UnityEngine.Vector3(scaleX, scaleY, 0f);
				sprite.color = color;
				
				Matrix4x4 matrix = Matrix4x4.TRS(position, rot, scale);
				
				if(isUI){
					// RENDER_MODE indexes the collection's materialInsts, so it must be a valid
					// index there.
					Graphics.DrawMesh(sprite.mesh, matrix, sprite.Collection.materialInsts[RENDER_MODE], LayerUI, PigGameBase.staticGame.camUI2);
				}else{
					Graphics.DrawMesh(sprite.mesh, matrix, sprite.Collection.materialInsts[RENDER_MODE], LayerDefault, PigGameBase.staticGame.cam2);
				}
				
				drawIndex += 1;
			}
			else
			{
				scratchVec2.set (xOrigin, yOrigin);
				// A reused sprite is set up again when its collection differs; otherwise only its
				// rectangle, origin and color are changed.
				if (sprite.Collection != texture)
					sprite.Setup (texture, isUI, RENDER_MODE, sourceRectangle, rectIndex, scratchVec2, Vec2.ZERO, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
				else
					sprite.Change (sourceRectangle, rectIndex, scratchVec2, Vec2.ZERO, UnityEngine.Quaternion.identity, color, UnityEngine.Vector3.one);
				if (isScreen){
					position = new UnityEngine.Vector3(x + PigGameBase.camera2D.pos.x, CalnoLioBase.GameHeight - y - PigGameBase.camera2D.pos.y, drawIndex * -0.1f);
				}else
				{
					position = new UnityEngine.Vector3(x, CalnoLioBase.GameHeight - y, drawIndex * -0.1f );
				}
				
				rot = UnityEngine.Quaternion.Euler(0f, 0f, 360f - angle);
				scale = new UnityEngine.Vector3(scaleX, scaleY, 0f);
				sprite.color = color;
				
				Matrix4x4 matrix = Matrix4x4.TRS(position, rot, scale);
				
				if(isUI){
					Graphics.DrawMesh(sprite.mesh, matrix, sprite.Collection.materialInsts[RENDER_MODE], LayerUI, PigGameBase.staticGame.camUI2);
				}else{
					Graphics.DrawMesh(sprite.mesh, matrix, sprite.Collection.materialInsts[RENDER_MODE], LayerDefault, PigGameBase.staticGame.cam2);
				}
				
				drawIndex += 1;
			}
		} else {
			// When currLevel is null, nothing is created and the sprite passed in is returned
			// unchanged.
			if( currLevel != null){
				// Only the first draw for a mode creates and sets up the stored mesh, using that
				// call's texture, origin and color; later draws in the mode reuse it as it is.
				if(currLevel.staticSprites[(int)mode] == null){
					sprite = new solnoroMesh();
					scratchVec2.set (xOrigin, yOrigin);
					sprite.Setup (texture, isUI, RENDER_MODE, sourceRectangle, rectIndex, scratchVec2, Vec2.ZERO, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
					if(sprite.color != color)
						sprite.color = color;
					
					currLevel.staticSprites[(int)mode] = sprite;
				}else{
					sprite = currLevel.staticSprites[(int)mode];
				}
			}
		}

		return sprite;
	}

	/// <summary>
	/// Appends one quad to the level's static mesh for the mode argument, not the static mode
	/// field, and creates that mesh on first use. It reads currLevel without a null check, and the
	/// Setup call here always gets rectIndex 0.
	/// </summary>
	static public void AddQuad(DrawMode mode, solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE){
		solnoroMesh sprite;
		if (currLevel.staticSprites[(int)mode] == null) {
			sprite = new solnoroMesh ();
			scratchVec2.set (xOrigin, yOrigin);
			sprite.Setup (texture, isUI, RENDER_MODE, sourceRectangle, 0, scratchVec2, Vec2.ZERO, UnityEngine.Quaternion.identity, UnityEngine.Vector3.one);
			if (sprite.color != color)
				sprite.color = color;
			
			currLevel.staticSprites [(int)mode] = sprite;
		} else {
			sprite = currLevel.staticSprites [(int)mode];
		}


		// Example: an angle of 90 is passed as MathHelp.toRadians(270), and y is flipped against
		// GameHeight as on the immediate path.
		sprite.AddQuad (sourceRectangle, xOrigin, yOrigin, x, CalnoLioBase.GameHeight - y, scaleX, scaleY, MathHelp.toRadians (360f - angle));
	}

	/// <summary>
	/// The Nth call for an object in a frame uses solnoroSprites[N], creating a sprite when the list is
	/// shorter. Registering the object in the set lets Clear reset spriteIndex to 0. The set
	/// ignores repeated adds.
	/// </summary>
	static public void draw(solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, int rectIndex, QuadGameObj gameObj){
		solnoroMesh sprite = null;
		
		if (mode == DrawMode.Dynamic || isEditor) {
			staticGameObj.Add(gameObj);
			
			if( gameObj.solnoroSprites.Count <= gameObj.spriteIndex){
				
				sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
				
				gameObj.solnoroSprites.Add(sprite);
				// The object is added to currLevel.gameObjs whenever it gains a new sprite slot.
				if(currLevel != null)
					currLevel.gameObjs.Add(gameObj);
			}else{
				sprite = gameObj.solnoroSprites[gameObj.spriteIndex];
				
				sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
				
			}
			
			gameObj.spriteIndex++;
		} else {
			// On the static path the returned mesh is the shared one for the current mode, and
			// this quad is appended to it; nothing is stored on gameObj.
			sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
			sprite.AddQuad (sourceRectangle, xOrigin, yOrigin, x, CalnoLioBase.GameHeight - y, scaleX, scaleY, MathHelp.toRadians (360f - angle));
		}
		
	}
	
	/// <summary>
	/// Uses the same slot scheme as the QuadGameObj overload, tracked on the SpriteAnim. When IsFx
	/// is set, the SpriteAnim is not used and sprites come from the shared fx list, counted by
	/// fxindex.
	/// </summary>
	static public void draw(solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, int rectIndex, SpriteAnim spriteObj){
		solnoroMesh sprite = null;
		
		if (mode == DrawMode.Dynamic || isEditor) {
			if(!IsFx){
				staticSpriteAnim.Add(spriteObj);
				
				if( spriteObj.solnoroSprites.Count <= spriteObj.spriteIndex){
					
					sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
					
					spriteObj.solnoroSprites.Add(sprite);
					if(currLevel != null)
						currLevel.spriteAnims.Add(spriteObj);
				}else{
					sprite = spriteObj.solnoroSprites[spriteObj.spriteIndex];
					
					sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
					
				}
				
				spriteObj.spriteIndex++;
			}else{
				// Example: after Clear, the first fx draw uses fx[0], or creates it if fx is
				// empty, and the second uses fx[1]; fx grows to the largest fx draw count in any
				// one pass.
				if( fx.Count <= fxindex){
					
					sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
					
					fx.Add(sprite);
				}else{
					sprite = fx[fxindex];
					
					sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
					
				}
				
				fxindex++;
			}
		} else {
			sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
			sprite.AddQuad (sourceRectangle, xOrigin, yOrigin, x, CalnoLioBase.GameHeight - y, scaleX, scaleY, MathHelp.toRadians (360f - angle));
		}
		
	}
	
	/// <summary>
	/// Uses the same slot scheme, with the SpriteObj registered in staticSpriteObj and added to
	/// currLevel.spriteObjs for each new slot.
	/// </summary>
	static public void draw(solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, int rectIndex, SpriteObj spriteObj){
		solnoroMesh sprite = null;
		
		if (mode == DrawMode.Dynamic || isEditor) {
			staticSpriteObj.Add (spriteObj);
			
			if (spriteObj.solnoroSprites.Count <= spriteObj.spriteIndex) {
				sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
				
				spriteObj.solnoroSprites.Add (sprite);
				if (currLevel != null)
					currLevel.spriteObjs.Add (spriteObj);
			} else {
				sprite = spriteObj.solnoroSprites [spriteObj.spriteIndex];
				
				sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
				
			}
			
			spriteObj.spriteIndex++;
		} else {
			sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
			sprite.AddQuad (sourceRectangle, xOrigin, yOrigin, x, CalnoLioBase.GameHeight - y, scaleX, scaleY, MathHelp.toRadians (360f - angle));
		}
		
	}
	
	/// <summary>
	/// Has no owner object: sprite slots are kept on PigGameBase.debugDraw. This overload does not
	/// check mode, so the core draw picks the path.
	/// </summary>
	static public void draw(solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, int rectIndex){
		solnoroMesh sprite = null;
		
		if (PigGameBase.debugDraw.solnoroSprites.Count <= PigGameBase.debugDraw.spriteIndex) {
			sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
			
			PigGameBase.debugDraw.solnoroSprites.Add (sprite);

		} else {
			sprite = PigGameBase.debugDraw.solnoroSprites [PigGameBase.debugDraw.spriteIndex];
			
			sprite = draw(texture, x, y, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, sprite, sourceRectangle, rectIndex);
			
		}

		PigGameBase.debugDraw.spriteIndex++;
	}

	static public void draw(solnoroSpriteCollectionData texture, float x, float y, Rectangle sourceRectangle, float angle, float xOrigin, float yOrigin, UnityEngine.Color color, float scaleX, float scaleY, int RENDER_MODE, float newScrollX, float newScrollY, int rectIndex, QuadGameObj gameObj){
		draw (texture, x, y, sourceRectangle, angle, xOrigin, yOrigin, color, scaleX, scaleY, RENDER_MODE, rectIndex, gameObj);
	}

	/// <summary>
	/// Text version of the slot scheme: the drawer's Nth call in a pass reuses solnoroText[N] or
	/// takes a new text mesh from PoolsManager. Registering in staticFontObj lets Clear rewind
	/// textIndex.
	/// </summary>
	static public void drawFont(tk2dFontData font, float x, float y, float angle, UnityEngine.Color color, float scaleX, float scaleY, string message, FontDrawer drawer){
		staticFontObj.Add(drawer);
		
		solnoroTextMesh textMesh;
		if( drawer.solnoroText.Count <= drawer.textIndex){
			textMesh = PoolsManager.SpawnFont ();
			drawer.solnoroText.Add (textMesh);
		}else{
			textMesh = drawer.solnoroText[drawer.textIndex];
		}
		
		drawFont(font, x, y, angle, color, scaleX, scaleY, message, textMesh);
		drawer.textIndex++;
	}

	/// <summary>
	/// Always draws immediately, whatever mode is. Font, text and color are assigned only when they
	/// differ, and Commit runs before the matrix is built and the mesh is submitted.
	/// </summary>
	static public void drawFont(tk2dFontData font, float x, float y, float angle, UnityEngine.Color color, float scaleX, float scaleY, string message, solnoroTextMesh textMesh){
		if (textMesh.font != font) {
			textMesh.font = font;
		}
		
		if (string.Compare (textMesh.text, message) != 0) {
			textMesh.maxChars = message.Length;
			textMesh.text = message;
			
		}
		UnityEngine.Vector3 position;
		
		if (isScreen){
			position = new UnityEngine.Vector3(x + PigGameBase.camera2D.pos.x, CalnoLioBase.GameHeight - y - PigGameBase.camera2D.pos.y, (drawIndex * -0.1f));
		}else
		{
			position = new UnityEngine.Vector3(x, CalnoLioBase.GameHeight - y, drawIndex * -0.1f );
		}
		
		UnityEngine.Quaternion rot = UnityEngine.Quaternion.Euler(0f, 0f, 360f - angle);
		UnityEngine.Vector3 scale = new UnityEngine.Vector3(scaleX, scaleY, 0f);
		
		if (textMesh.color != color) {
			textMesh.color = color;
		}
		
		
		textMesh.Commit ();
		
		Matrix4x4 matrix = Matrix4x4.TRS(position, rot, scale);
		
		if(isUI){
			Graphics.DrawMesh(textMesh.mesh, matrix, textMesh.material, LayerUI, PigGameBase.staticGame.camUI2);
		}else{
			Graphics.DrawMesh(textMesh.mesh, matrix, textMesh.material, LayerDefault, PigGameBase.staticGame.cam2);
		}
		
		drawIndex += 1;
	}

	/// <summary>
	/// Objects that drew since the last Clear; Clear rewinds their slot indices and empties these
	/// sets.
	/// </summary>
	private static HashSet<QuadGameObj> staticGameObj = new HashSet<QuadGameObj>();
	private static HashSet<SpriteAnim> staticSpriteAnim = new HashSet<SpriteAnim>();
	private static HashSet<SpriteObj> staticSpriteObj = new HashSet<SpriteObj>();
	private static HashSet<FontDrawer> staticFontObj = new HashSet<FontDrawer>();

	/// <summary>
	/// Sprites for SpriteAnim draws made while IsFx is true, shared by all such objects and reused
	/// by position through fxindex.
	/// </summary>
	private static List<solnoroMesh> fx = new List<solnoroMesh>();
	private static int fxindex = 0;

	/// <summary>
	/// Read by the SpriteAnim overload to switch to the shared fx sprite list.
	/// </summary>
	static public bool IsFx = false;

	/// <summary>
	/// Starts a new draw pass. Every registered object's slot index returns to 0, so its next draws
	/// reuse its sprites in order. drawIndex restarts depth at 0, isUI becomes false, and the fx
	/// counter and both debug draw counters rewind.
	/// </summary>
	static public void Clear(){
		isUI = false;
		drawIndex = 0;

		foreach (QuadGameObj qgo in staticGameObj) {
			qgo.spriteIndex = 0;
		}
		staticGameObj.Clear ();
		foreach (SpriteAnim qgo in staticSpriteAnim) {
			qgo.spriteIndex = 0;
		}
		staticSpriteAnim.Clear ();
		foreach (SpriteObj qgo in staticSpriteObj) {
			qgo.spriteIndex = 0;
		}
		staticSpriteObj.Clear ();
		foreach (FontDrawer qgo in staticFontObj) {
			qgo.textIndex = 0;
		}
		staticFontObj.Clear ();
		fxindex = 0;
		PigGameBase.debugDraw.spriteIndex = 0;
		PigGameBase.debugDrawUI.spriteIndex = 0;
	}
	
	/// <summary>
	/// Unregisters the object so the next Clear no longer resets its index; its sprites stay in its
	/// own list.
	/// </summary>
	static public void Remove(QuadGameObj sgo){
		staticGameObj.Remove (sgo);
	}
	
	static public void Remove(SpriteAnim ssa){
		staticSpriteAnim.Remove (ssa);
	}

	static public void Remove(SpriteObj sso){
		staticSpriteObj.Remove (sso);
	}
	
	static public void Remove( solnoroMesh sps){
	}

	static public void FinishCleanup(){
	}

	static public UnityEngine.Rendering.CommandBuffer commandbufferWorld = new UnityEngine.Rendering.CommandBuffer();
	static public UnityEngine.Rendering.CommandBuffer commandbufferUI = new UnityEngine.Rendering.CommandBuffer();
	/// <summary>
	/// Level whose staticSprites array holds one mesh per DrawMode, and whose object lists receive
	/// each object that gains a new sprite.
	/// </summary>
	static public LevelObj currLevel = null;
	static public int LayerUI;
	static public int LayerDefault;
	/// <summary>
	/// Counts immediate submissions since the last Clear; each submission's z is drawIndex times
	/// -0.1.
	/// </summary>
	static public int drawIndex;
}
