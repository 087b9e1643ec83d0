/*
 * Tracks a 2D camera that follows a target with a dead zone, keeps it inside level bounds, eases
 * zoom toward a target, and layers random shake and decaying recoil on top. Each follow call turns
 * the wanted view centre into targetPos and writes pos as that centre minus half the game size,
 * plus any shake and recoil offsets. Update must run each frame to advance the shake timer, decay
 * recoil and step zoom. For two-player play, StartFollowPosCoop, one FollowPosCoop per player and
 * EndFollowPosCoop must be called in that order each frame; the last either averages the players
 * into one view or moves two extra engine cameras over each player.
 */
using System;
using Rewired;
using System.Globalization;
using UnityEngine;
using System.Xml;

public sealed class Camera2D
{
	/// <summary>
	/// View origin: targetPos shifted left and up by half the game width and height, with shake and
	/// recoil added.
	/// </summary>
	public Vec2 pos = new Vec2 (0f, 0f);
	private static float recoilLerp = 0.013f;
	private static float zoomMin = 0.001f;
	private static float zoomMax = 1000f;

	/// <summary>
	/// Position pos returns to when a shake ends, and the base each shake offset is added to.
	/// </summary>
	public Vec2 origPos = new Vec2 (0f, 0f);
	public Vec2 shakePos = new Vec2 (0f, 0f);
	/// <summary>
	/// Zoom override from ZoomTargetThisFrame; zero means no override.
	/// </summary>
	private float zoomTargetThisFrame = 0f;
	private int targetThisFrameCount = 0;
	public Vec2 recoilPos = new Vec2 (0f, 0f);
	public float zoomTarget = 1f;
	public float zoom = 1f;

	private float zoomSpeed = 0.0006f;
	private bool autoZoom = true;
	/// <summary>
	/// Runs for the length given to CameraShake; shake only applies while it is not ready.
	/// </summary>
	private DelayTimer shakeTimer = new DelayTimer (1000f);
	/// <summary>
	/// Sets how often, in player step units, a new shake offset is picked.
	/// </summary>
	private DelayTimer shakeMoveTimer = new DelayTimer (20f);
	/// <summary>
	/// Static, so it is shared by every instance and rewritten by each accepted CameraShake.
	/// </summary>
	private static float shakeMagDecel = 0.5f;
	private float shakeSpin = 0.05f;
	private static float shakeSpinMax = 0.5f;
	private bool shakeFlipPositive = true;
	private Vec2 followExtentsMin = new Vec2 (0f, 0f);
	private Vec2 followExtentsMax = new Vec2 (0f, 0f);
	/// <summary>
	/// Scratch vectors reused by the follow and clamp methods, so those calls are not reentrant.
	/// </summary>
	private Vec2 scrapVec = new Vec2 (0f, 0f);
	private Vec2 testPos = new Vec2 (0f, 0f);
	private Vec2 offsPos = new Vec2 (0f, 0f);
	public Vec2 followPos = new Vec2 (0f, 0f);
	public Vec2 oldFollowPos = new Vec2 (0f, 0f);
	/// <summary>
	/// Wanted view centre, eased toward each follow result.
	/// </summary>
	public Vec2 targetPos = new Vec2 (0f, 0f);
	public const float targetPosLerp = 0.1f;
	private bool autoFollow = false;
	public bool followPlayer1 = false;
	public static bool editorCanGoLeft = true;
	public static bool editorCanGoRight = true;
	public static bool editorCanGoUp = true;
	public static bool editorCanGoDown = true;
	public Vec2 editorPos = new Vec2 (0f, 0f);
	public Vec2 gamePosForEditor = new Vec2 (0f, 0f);
	/// <summary>
	/// Dead zone half-widths at zoom 1; they are divided by zoom, so the zone shrinks when zoomed
	/// in.
	/// </summary>
	private static float followBorderX = 150f;
	private static float followBorderY = 50f;
	private float shakeMag = 0f;
	private float shakeAngle = 0f;
	private static Vec2 temp = new Vec2 ();
	/// <summary>
	/// Static slots filled by FollowPosCoop and cleared by EndFollowPosCoop; they hold the callers'
	/// Vec2 objects themselves.
	/// </summary>
	private static Vec2 [] cameras = new Vec2 [2];
	/// <summary>
	/// Co-op view state kept across frames: whether the single view is shown, whether the two extra
	/// cameras are still gliding, and which player was on the left when the view split.
	/// </summary>
	private bool singlecam = true;
	private bool lerping = false;
	private bool player1left = true;
	/// <summary>
	/// Writes pos, origPos and targetPos together so a later shake or follow does not pull the view
	/// back to an old point.
	/// </summary>
	public void Pos(Vec2 newPos){
		this.pos.set(newPos);
		this.origPos.set(this.pos);
		this.targetPos.set(this.pos);
		}

	public float Zoom(){
		return this.zoom;
		}

	/// <summary>
	/// Update consumes the override: with the count at 3 it applies on four Update calls (count 3,
	/// 2, 1, 0) and is cleared on the fourth.
	/// </summary>
	public void ZoomTargetThisFrame(float newTarget){
		this.zoomTargetThisFrame = newTarget;
		this.targetThisFrameCount = 3;
	}
	
	/// <summary>
	/// Clamps to 0.001..1000 and sets both zoom and target, so there is no easing.
	/// </summary>
	public void ZoomForce(float force){
		if(force < zoomMin)
		{
			force = zoomMin;
		}
		if(force > zoomMax)
		{
			force = zoomMax;
		}
		this.zoom = force;
		this.zoomTarget = force;
		}

	/// <summary>
	/// Unlike ZoomForce, no clamping is done here.
	/// </summary>
	public void ZoomTarget(float newZoom){
		this.zoomTarget = newZoom;
		}
		
	public void ResetNewLevel(){
		this.zoom = 1f;
		this.followPlayer1 = true;
		}

	/// <summary>
	/// Only a stronger shake than the current one replaces it, and only while
	/// MidGame.cameraShakeActive is set.
	/// </summary>
	public void CameraShake(float newShakeTime, float newShakeMag){
		if ( MidGame.cameraShakeActive && newShakeMag > this.shakeMag )
		{
			// origPos is captured only when no shake is under way, so a stronger shake on top of
			// another keeps the first rest position.
			if ( this.shakeMag == 0f )
			{
				this.origPos.set( this.pos );
			}

			this.shakeAngle = 360f * (float)CalnoLioBase.Rand.NextDouble();
			if ( CalnoLioBase.Rand.NextDouble() < 0.5 ) {
				this.shakeSpin = shakeSpinMax;
			}
			else{
				this.shakeSpin = -shakeSpinMax;
			}
			this.shakeFlipPositive = true;
			this.shakeMag = newShakeMag;
			this.shakeTimer.Delay( newShakeTime );
			this.shakeTimer.reset();
			// The decay rate is chosen so magnitude reaches zero as the time runs out: magnitude
			// 10 over 500 gives 0.02 per step unit. A time of 0 gives an infinite rate, so the
			// next Update ends the shake.
			shakeMagDecel = newShakeMag / newShakeTime;
		}
	}

	public void CameraRecoil(Vec2 newPos){
		this.recoilPos.set( newPos );
	}
	
	/// <summary>
	/// Follows newPos with no dead zone and no level clamping: oldFollowPos plus (newPos minus
	/// oldFollowPos) is just newPos, eased by targetPosLerp unless instantLerp is set.
	/// </summary>
	public void FollowPosDirect(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax,bool instantLerp){
		float lerp = Camera2D.targetPosLerp;
		this.scrapVec.set( this.oldFollowPos );
		this.offsPos.x = newPos.x - this.oldFollowPos.x;
		this.offsPos.y = newPos.y - this.oldFollowPos.y;
		this.scrapVec.add( this.offsPos );
		
		if ( instantLerp ){
			this.targetPos.set( this.scrapVec );
		}else{
			this.targetPos.lerp( this.scrapVec , lerp );
		}
		
		this.pos.set( this.targetPos );
		this.pos.x -= CalnoLioBase.GameWidth * 0.5f;
		this.pos.y -= CalnoLioBase.GameHeight * 0.5f;

		if ( !this.shakeTimer.isReady() && this.shakeMag > 0f ){
			this.pos.add( this.shakePos );
		}
		
		this.pos.add( this.recoilPos );
		// Stored for the next call's offset, as in the clamped FollowPos.
		this.oldFollowPos.set( this.targetPos );
	}
	
	public void FollowPos(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax){
		this.FollowPos(newPos,levelExtentsMin,levelExtentsMax,false);
	}
	
	/// <summary>
	/// Editor clamp with a 256 unit allowance past the level edge, using half the screen size. With
	/// min x 0 and half width 480, pos.x stops at -736. The static editorCanGo flags are reset on
	/// every call and cleared for each side that was hit.
	/// </summary>
	public void ClampInEditor(Vec2 levelExtentsMin,Vec2 levelExtentsMax){
		this.scrapVec.set( this.pos );
		int tooFar = -256;
		int halfWidth = (int)( CalnoLioBase.GameWidth * 0.5f );
		int halfHeight = (int)( CalnoLioBase.GameHeight * 0.5f );
		editorCanGoLeft = true;
		editorCanGoRight = true;
		editorCanGoUp = true;
		editorCanGoDown = true;
		if ( this.pos.x <= levelExtentsMin.x + (float)tooFar - (float)halfWidth ){
			editorCanGoLeft = false;
			this.scrapVec.x = levelExtentsMin.x + (float)tooFar - (float)halfWidth;
		}
		
		if ( this.pos.x >= levelExtentsMax.x - (float)tooFar - (float)halfWidth ){
			editorCanGoRight = false;
			this.scrapVec.x = levelExtentsMax.x - (float)tooFar - (float)halfWidth;
		}
		
		if ( this.pos.y <= levelExtentsMin.y + (float)tooFar - (float)halfHeight ){
			editorCanGoUp = false;
			this.scrapVec.y = levelExtentsMin.y + (float)tooFar - (float)halfHeight;
		}
		
		if ( this.pos.y >= levelExtentsMax.y - (float)tooFar - (float)halfHeight ){
			editorCanGoDown = false;
			this.scrapVec.y = levelExtentsMax.y - (float)tooFar - (float)halfHeight;
		}
		
		// Pos moves origPos and targetPos along with pos.
		this.Pos( this.scrapVec );
	}
	
	public void FollowPos(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax,float tempLerp){
		this.FollowPos(newPos,levelExtentsMin,levelExtentsMax,false,tempLerp);
	}
	
	public void FollowPos(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax,bool instantLerp){
		this.FollowPos(newPos,levelExtentsMin,levelExtentsMax,instantLerp,Camera2D.targetPosLerp);
	}
	/// <summary>
	/// Offsets from the last followed centre are first reduced by the dead zone. At zoom 1, a
	/// target 200 units right of oldFollowPos moves the centre by 50, and a target within 150 moves
	/// it by 0 on that axis.
	/// </summary>
	public void FollowPos(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax,bool instantLerp, float useLerp){
		this.scrapVec.set( this.oldFollowPos );
		this.offsPos.x = newPos.x - this.oldFollowPos.x;
		if ( this.offsPos.x > followBorderX / this.zoom ){
			this.offsPos.x -= followBorderX / this.zoom;
		}else if ( this.offsPos.x < -followBorderX / this.zoom ){
			this.offsPos.x += followBorderX / this.zoom;
		}else {
			this.offsPos.x = 0f;
		}
		
		this.offsPos.y = newPos.y - this.oldFollowPos.y;
		if ( this.offsPos.y > followBorderY / this.zoom ){
			this.offsPos.y -= followBorderY / this.zoom;
		}else if ( this.offsPos.y < -followBorderY / this.zoom ){
			this.offsPos.y += followBorderY / this.zoom;
		}else{
			this.offsPos.y = 0f;
		}
		
		this.scrapVec.add( this.offsPos );
	    
		// If the whole level width fits in the visible width (GameWidth / zoom), the view is
		// centred on the level. Otherwise the centre is kept so the screen can show at most 64
		// units past either edge.
		if ( levelExtentsMax.x - levelExtentsMin.x <= CalnoLioBase.GameWidth / this.zoom ){
				this.scrapVec.x = ( levelExtentsMax.x + levelExtentsMin.x ) * 0.5f;
			}else{
			int halfScreenX = (int)( CalnoLioBase.GameWidth * 0.5f );
			if ( this.scrapVec.x < levelExtentsMin.x - 64f + halfScreenX / this.zoom ){
				this.scrapVec.x = levelExtentsMin.x - 64f + halfScreenX / this.zoom;
			}
			
			if ( this.scrapVec.x > levelExtentsMax.x + 64f - halfScreenX / this.zoom ){
				this.scrapVec.x = levelExtentsMax.x + 64f - halfScreenX / this.zoom;
			}
		}

		// Same rule vertically, except the low-y limit allows 128 units and is shifted by twice
		// MidGame.letterboxYHalf.
		if ( levelExtentsMax.y - levelExtentsMin.y <= CalnoLioBase.GameHeight / this.zoom ){
			this.scrapVec.y = ( levelExtentsMax.y + levelExtentsMin.y ) * 0.5f;
		}else{
			int halfScreenY = (int)( CalnoLioBase.GameHeight * 0.5f );
			if ( this.scrapVec.y < levelExtentsMin.y - 128f + ( halfScreenY - (2f*MidGame.letterboxYHalf) ) / this.zoom ){
				this.scrapVec.y = levelExtentsMin.y - 128f + ( halfScreenY - (2f*MidGame.letterboxYHalf) ) / this.zoom;
			}
				
			if ( this.scrapVec.y > levelExtentsMax.y + 64f - halfScreenY / this.zoom ){
				this.scrapVec.y = levelExtentsMax.y + 64f - halfScreenY / this.zoom;
			}
		}

		// useLerp is the fraction of the remaining distance covered per call; 0.1 closes a tenth
		// of the gap each time.
		if ( instantLerp ){
			this.targetPos.set( this.scrapVec );
		}else{
			this.targetPos.lerp( this.scrapVec , useLerp );
		}

		this.pos.set( this.targetPos );
		this.pos.x -= CalnoLioBase.GameWidth * 0.5f;
		this.pos.y -= CalnoLioBase.GameHeight * 0.5f;
		// Shake offset is added only while the shake timer is running and magnitude is positive,
		// the same test Update uses.
		if ( !this.shakeTimer.isReady() && this.shakeMag > 0f ){
			this.pos.add( this.shakePos );
		}

		this.pos.add( this.recoilPos );
		this.oldFollowPos.set( this.targetPos );
	}

	/// <summary>
	/// Places the view at once, with no easing and no shake or recoil. The fit test uses the full
	/// GameWidth and GameHeight not scaled by zoom, and each clamp limit as a whole is divided by
	/// zoom.
	/// </summary>
	public void InitialClamp(Vec2 newPos,Vec2 levelExtentsMin,Vec2 levelExtentsMax){
		this.scrapVec.set( newPos );
		
		if ( levelExtentsMax.x - levelExtentsMin.x < CalnoLioBase.GameWidth ){
			this.scrapVec.x = ( levelExtentsMax.x + levelExtentsMin.x ) * 0.5f;
		}else{
			if ( this.scrapVec.x < ( levelExtentsMin.x + CalnoLioBase.GameWidth * 0.5f ) / this.zoom ){
				this.scrapVec.x = ( levelExtentsMin.x + CalnoLioBase.GameWidth * 0.5f ) / this.zoom;
			}
			
			if ( this.scrapVec.x > ( levelExtentsMax.x - CalnoLioBase.GameWidth * 0.5f ) / this.zoom ){
				this.scrapVec.x = ( levelExtentsMax.x - CalnoLioBase.GameWidth * 0.5f ) / this.zoom;
			}
		}
		
		if ( levelExtentsMax.y - levelExtentsMin.y < CalnoLioBase.GameHeight ){
			this.scrapVec.y = ( levelExtentsMax.y + levelExtentsMin.y ) * 0.5f;
		}else{
			if ( this.scrapVec.y < ( levelExtentsMin.y + CalnoLioBase.GameHeight * 0.5f - (2f*MidGame.letterboxYHalf) ) / this.zoom ){
				this.scrapVec.y = ( levelExtentsMin.y + CalnoLioBase.GameHeight * 0.5f - (2f*MidGame.letterboxYHalf) ) / this.zoom;
			}
			
			if ( this.scrapVec.y > ( levelExtentsMax.y - CalnoLioBase.GameHeight * 0.5f + (2f*MidGame.letterboxYHalf) ) / this.zoom ){
				this.scrapVec.y = ( levelExtentsMax.y - CalnoLioBase.GameHeight * 0.5f + (2f*MidGame.letterboxYHalf) ) / this.zoom;
			}
		}
		
		this.targetPos.set( this.scrapVec );
		this.pos.set( this.scrapVec );
		this.pos.x -= CalnoLioBase.GameWidth * 0.5f;
		// pos.y ends 32 units greater than FollowPos would set for the same centre.
		this.pos.y -=  CalnoLioBase.GameHeight * 0.5f - 32 ;
		this.oldFollowPos.set( this.targetPos );
	}
	
	public void StartFollowPosCoop(){
		this.followPos.set( 0f , 0f );
		}
	
	/// <summary>
	/// The first call in a frame fills slot 0 and every later one overwrites slot 1. followPos
	/// collects the sum of positions for averaging.
	/// </summary>
	public void FollowPosCoop(Vec2 newPos){
		this.followPos.add( newPos );
		if(cameras[0] == null)
		{
			cameras[0] = newPos;

		}
		else
		{
			cameras [1] = newPos;
		}
	}
	
	/// <summary>
	/// Needs both slots filled by FollowPosCoop this frame. Players within 960 units share one view
	/// centred on their midpoint; the 0.5 factor takes exactly two players.
	/// </summary>
	public void EndFollowPosCoop(){
		temp.set (cameras[0]);
		if (temp.distance (cameras [1])  < 960)
		{
			this.followPos.multiply( 0.5f );
			this.FollowPos(this.followPos,MidGame.CurrentLevel().levelExtentsMin,MidGame.CurrentLevel().levelExtentsMax);
			// Coming back from a split, the two extra cameras first glide to 480 units either side
			// of the shared view's pixel-snapped centre.
			if(!singlecam)
			{
				singlecam = true;
				lerping = true;
			}
			if(lerping)
			{
				Vector3 pixelPerfect = PigGameBase.staticGame.GetPixelPerfectPos(PigGameBase.camera2D.pos,-10.0f);
				Vector3 cam1 = new Vector3(pixelPerfect.x-480.0f,pixelPerfect.y, -10.0f); 
				Vector3 cam2 = new Vector3(pixelPerfect.x+480.0f,pixelPerfect.y, -10.0f); 

				// Time.deltaTime * 3 is the fraction of the gap closed per frame, so the glide
				// speed depends on frame rate; at 60 frames per second it is about 0.05.
				MidGame.staticMidGame.CoopCameras[0].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[0].transform.position, cam1, Time.deltaTime*3.0f);
				MidGame.staticMidGame.CoopCameras[1].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[1].transform.position, cam2, Time.deltaTime*3.0f);

				// The glide ends once both cameras are within 2 units; only after that does the
				// next frame show the main camera and hide the two extras.
				if((Vector3.Distance(MidGame.staticMidGame.CoopCameras[0].transform.position,cam1)<2.0f)&&(Vector3.Distance(MidGame.staticMidGame.CoopCameras[1].transform.position,cam2)<2.0f))
				{
					lerping = false;
				}
			}
			else
			{
				MidGame.staticMidGame.cam.gameObject.SetActive(true);
				MidGame.staticMidGame.CoopCameras[0].gameObject.SetActive(false);
				MidGame.staticMidGame.CoopCameras[1].gameObject.SetActive(false);
			}
		}
		else   // 960 to the left and right of center
		{
			if(singlecam)
			{
				// On the first split frame the extra cameras start where the two halves of the
				// single view were, so the switch is seamless before they glide apart.
				Vector3 pixelPerfect = PigGameBase.staticGame.GetPixelPerfectPos(PigGameBase.camera2D.pos,-10.0f);
				MidGame.staticMidGame.CoopCameras[0].transform.position = new Vector3(pixelPerfect.x-480.0f,pixelPerfect.y, -10.0f); 
				MidGame.staticMidGame.CoopCameras[1].transform.position = new Vector3(pixelPerfect.x+480.0f,pixelPerfect.y, -10.0f); 
				singlecam = false;
				lerping =  true;
				// work out of p1 is on the left or right so we can glide the correct camera
				if(cameras[0].x < cameras[1].x)
				{
					player1left = true;
				}
				else
				{
					player1left = false;
				}
			}
			else if(lerping)
			{
				// Each target is the player's position snapped to the world pixel unit, with y
				// taken as GameHeight minus the player's y.
				Vector3 cam1 = new Vector3(Mathf.RoundToInt(cameras[0].x / MidGame.staticMidGame.worldPixelUnit.x) * MidGame.staticMidGame.worldPixelUnit.x,
				                           Mathf.RoundToInt((CalnoLioBase.GameHeight - cameras[0].y) / MidGame.staticMidGame.worldPixelUnit.y) * MidGame.staticMidGame.worldPixelUnit.y, -10.0f); 
				Vector3 cam2 = new Vector3(Mathf.RoundToInt(cameras[1].x / MidGame.staticMidGame.worldPixelUnit.x) * MidGame.staticMidGame.worldPixelUnit.x,
				                           Mathf.RoundToInt((CalnoLioBase.GameHeight - cameras[1].y) / MidGame.staticMidGame.worldPixelUnit.y) * MidGame.staticMidGame.worldPixelUnit.y, -10.0f); 

				// Extra camera 0 follows whichever player was on the left when the view split,
				// matching the side it started on.
				if(player1left)
				{
					MidGame.staticMidGame.CoopCameras[0].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[0].transform.position, cam1, Time.deltaTime*2.0f);
					MidGame.staticMidGame.CoopCameras[1].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[1].transform.position, cam2, Time.deltaTime*2.0f);
					if((Vector3.Distance(MidGame.staticMidGame.CoopCameras[0].transform.position,cam1)<1.0f)&&(Vector3.Distance(MidGame.staticMidGame.CoopCameras[1].transform.position,cam2)<1.0f))
					{
						lerping = false;
					}
				}
				else
				{
					MidGame.staticMidGame.CoopCameras[0].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[0].transform.position, cam2, Time.deltaTime*2.0f);
					MidGame.staticMidGame.CoopCameras[1].transform.position = Vector3.Lerp(MidGame.staticMidGame.CoopCameras[1].transform.position, cam1, Time.deltaTime*2.0f);
					if((Vector3.Distance(MidGame.staticMidGame.CoopCameras[0].transform.position,cam2)<1.0f)&&(Vector3.Distance(MidGame.staticMidGame.CoopCameras[1].transform.position,cam1)<1.0f))
					{
						lerping = false;
					}
				}
					
			}
			else
			{
				// After the glide, the cameras are snapped onto the players every frame.
				Vector3 cam1 = new Vector3(Mathf.RoundToInt(cameras[0].x / MidGame.staticMidGame.worldPixelUnit.x) * MidGame.staticMidGame.worldPixelUnit.x,
				                           Mathf.RoundToInt((CalnoLioBase.GameHeight - cameras[0].y) / MidGame.staticMidGame.worldPixelUnit.y) * MidGame.staticMidGame.worldPixelUnit.y, -10.0f); 
				Vector3 cam2 = new Vector3(Mathf.RoundToInt(cameras[1].x / MidGame.staticMidGame.worldPixelUnit.x) * MidGame.staticMidGame.worldPixelUnit.x,
				                           Mathf.RoundToInt((CalnoLioBase.GameHeight - cameras[1].y) / MidGame.staticMidGame.worldPixelUnit.y) * MidGame.staticMidGame.worldPixelUnit.y, -10.0f); 
				if(player1left)
				{
					MidGame.staticMidGame.CoopCameras[0].transform.position = cam1;
					MidGame.staticMidGame.CoopCameras[1].transform.position = cam2;
				}
				else
				{
					MidGame.staticMidGame.CoopCameras[0].transform.position = cam2;
					MidGame.staticMidGame.CoopCameras[1].transform.position = cam1;
				}

			}
			MidGame.staticMidGame.cam.gameObject.SetActive(false);
			MidGame.staticMidGame.CoopCameras[0].gameObject.SetActive(true);
			MidGame.staticMidGame.CoopCameras[1].gameObject.SetActive(true);
		}
		// Cleared so the next frame's first FollowPosCoop writes slot 0 again.
		cameras[0] = null;
		cameras[1] = null;
	}
	
	/// <summary>
	/// Saves a snapshot of pos by value; the field is not shared with pos.
	/// </summary>
	public void KeepGamePos(){
		this.gamePosForEditor.set( this.pos );
		}
	
	public void KeepEditorPos(){
		this.editorPos.set( this.pos );
		}
	
	/// <summary>
	/// shakeWasRunning is read before the timer update so that the frame on which the timer runs
	/// out still puts pos back to origPos.
	/// </summary>
	public void Update(FrameTime frameTime){
		float stepPlayer = frameTime.GetStepPlayer();
		bool shakeWasRunning = !this.shakeTimer.isReady();
		this.shakeTimer.update( stepPlayer );

		if ( !this.shakeTimer.isReady() && this.shakeMag > 0f )
		{
				// Angle turns by shakeSpin per step unit and magnitude falls linearly until it
				// drops below zero.
				this.shakeAngle += this.shakeSpin * stepPlayer;
				this.shakeMag -= shakeMagDecel * stepPlayer;
				if ( (double) this.shakeMag < 0.0 )
				{
					this.shakeMag = 0f;
					this.pos.set( this.origPos );
				}
				else
				{
					this.shakeMoveTimer.update( stepPlayer );
					if ( this.shakeMoveTimer.isReady() )
					{
						this.shakeMoveTimer.reset();
						// A new offset of length shakeMag along the current angle is chosen each
						// time shakeMoveTimer fires, its sign flipping every time, so the view
						// jumps back and forth across origPos.
						this.shakePos.set( this.shakeMag , 0f );
						MathHelp.RotateVector( this.shakePos , this.shakeAngle * ( 3.14159274f / 180f ) );
						if ( !this.shakeFlipPositive )
						{
							this.shakePos.multiply( -1f );
						}
						this.shakeFlipPositive = !this.shakeFlipPositive;
						this.pos.set( this.origPos );
						this.pos.add( this.shakePos );
					}
				}
				PigGameObj.scrapVec1.set( 300f , 300f );
				PigGameObj.scrapVec2.set( PigGameObj.scrapVec1 );
				PigGameObj.scrapVec2.add( this.shakePos );
		}
		else if ( shakeWasRunning )
		{
			this.shakeMag = 0f;
			this.pos.set( this.origPos );
		}
		
		// Recoil decays toward zero using the general step, not the player step used for shake and
		// zoom.
		float scrapFloat = recoilLerp * frameTime.GetStep();
		this.recoilPos.set( MathHelp.Lerp( this.recoilPos.x , 0f , scrapFloat ) , MathHelp.Lerp( this.recoilPos.y , 0f , scrapFloat ) );
		// The per-frame override replaces zoomTarget only for this stepping and is put back
		// afterwards, so it never sticks.
		float tempZoomTargetOfCamera = this.zoomTarget;
		if ( this.zoomTargetThisFrame != 0f )
		{
			zoomTarget = this.zoomTargetThisFrame;
		}
		
		if ( this.zoom < this.zoomTarget )
		{
			// Linear approach without overshoot: at 0.0006 per step unit, going from zoom 1 to 2
			// takes about 1667 step units.
			this.zoom += zoomSpeed * stepPlayer;
			if ( this.zoom > this.zoomTarget )
			{
				this.zoom = this.zoomTarget;
			}
		}
		else if ( this.zoom > this.zoomTarget )
		{
			this.zoom -= zoomSpeed * stepPlayer;
			if ( this.zoom < this.zoomTarget )
			{
				this.zoom = this.zoomTarget;
			}
		}
		zoomTarget = tempZoomTargetOfCamera;
		
		if ( this.targetThisFrameCount <= 0 )
		{
			this.zoomTargetThisFrame = 0f;
		}else{
			this.targetThisFrameCount--;
		}
	}
	
	/// <summary>
	/// Saves the view centre (targetPos), not pos, with invariant culture so decimal points read
	/// back the same in any locale. Only IOException is caught and logged.
	/// </summary>
	public void SaveGameData(XmlWriter writer){
		try
		{
			writer.WriteAttributeString( "posx" , this.targetPos.x.ToString((IFormatProvider) CultureInfo.InvariantCulture) );
			writer.WriteAttributeString( "posy" , this.targetPos.y.ToString((IFormatProvider) CultureInfo.InvariantCulture) );
			writer.WriteAttributeString( "zoom" , this.zoom.ToString((IFormatProvider) CultureInfo.InvariantCulture) );
			writer.WriteAttributeString( "zoomTarget" , this.zoomTarget.ToString((IFormatProvider) CultureInfo.InvariantCulture) );
			writer.WriteAttributeString( "zoomSpeed" , this.zoomSpeed.ToString((IFormatProvider) CultureInfo.InvariantCulture) );
		}catch ( System.IO.IOException exception ){
			Debug.LogException( exception );
		}
	}
	
	/// <summary>
	/// Each of the five attributes must be present, since a missing one yields null and .Value then
	/// throws. The saved centre is put into pos, origPos and targetPos alike, and zoom values are
	/// not clamped.
	/// </summary>
	public void LoadGameData(XmlNode gameData){
		this.pos.x = MidGame.ParseFloat( ( (XmlNode) gameData.Attributes[ "posx" ] ).Value );
		this.pos.y = MidGame.ParseFloat( ( (XmlNode) gameData.Attributes[ "posy" ] ).Value );
		this.Pos( this.pos );
		this.zoom = MidGame.ParseFloat( ( (XmlNode) gameData.Attributes[ "zoom" ] ).Value );
		this.zoomTarget = MidGame.ParseFloat( ( (XmlNode) gameData.Attributes[ "zoomTarget" ] ).Value );
		this.zoomSpeed = MidGame.ParseFloat( ( (XmlNode) gameData.Attributes[ "zoomSpeed" ] ).Value );
	}
}
