/*
 * Editor setup for MidGame. A one-time load routine builds the editor fonts, menus, menu
 * rectangles and sprites. A switch then copies either the simple or the advanced layout into the
 * live rectangle arrays and menu slots. EditorLoadContent calls SwitchEditor before it reads
 * vectSceneMenu[3] for the camera, so the live quads are filled before that read.
 * ToggleLevelEditorMode flips between the two layouts and carries the save file name across.
 * SetLoadState times and labels the numbered load stages.
 */
using System;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.Video;

public sealed partial class MidGame : PigGameBase{

    /// <summary>
    /// The body runs only while contentLoaded is false, and nothing here sets that flag. Any
    /// exception ends the load at the failing step.
    /// </summary>
    public void EditorLoadContent(){
        Debug.Log("MidGame EditorLoadContent\n");

        try{
            if(!contentLoaded){
                Debug.Log("EditorLoadContent start");

                EditorPlayerStart.StaticLoad();
                EditorPlayerStartSimple.StaticLoad();
                EditorObjToFall.StaticLoad();

                spriteFontEditor = GLTexture.GetFont("data/negotiateMetrics20.xml");
                titleFontEditor = GLTexture.GetFont("data/titlefont.xml");
                // A missing font is only logged. Loading continues, and the FontDrawer is built
                // from whatever GetFont returned.
                if (spriteFontEditor == null)
                {
                    Debug.Log("spriteFontEditor didn't load");
                }

                if (titleFontEditor == null)
                {
                    Debug.Log("titleFontEditor didn't load");
                }
                fontDrawerEditor = new FontDrawer(spriteFontEditor);
                addFont(2, fontDrawerEditor);

                editorMenuMain = new EditorMenuMain();
                editorMenuMain.LoadContent();
                editorToolMenu = new EditorToolMenu();
                editorToolMenu.LoadContent();
                editorSceneMenu = new EditorSceneMenu();
                editorSceneMenu.LoadContent();

                editorMenuToolsSimple = new EditorMenuToolsSimple();
                editorMenuToolsSimple.LoadContent();

                // Unlike the other menus, editorMenuMainSimple is not constructed here, so it must
                // already exist when this runs.
                editorMenuMainSimple.LoadContent();

                // Each quad lists its corners as (maxX, minY), (maxX, maxY), (minX, maxY), (minX,
                // minY) in a 1920x1080 space. In the advanced layout the main menu spans x 0 to
                // mainXEnd over the full height.
                vectMainMenuA[0] = new Vec2(mainXEnd, 0f);
                vectMainMenuA[1] = new Vec2(mainXEnd, 1080f);
                vectMainMenuA[2] = new Vec2(0f, 1080f);
                vectMainMenuA[3] = new Vec2(0f, 0f);

                // In the advanced layout, the tools sit at x 231 to 1920 above toolYEnd, and the
                // scene sits below sceneYStart.
                vectToolMenuA[0] = new Vec2(1920f, 0);
                vectToolMenuA[1] = new Vec2(1920f, toolYEnd);
                vectToolMenuA[2] = new Vec2(231, toolYEnd);
                vectToolMenuA[3] = new Vec2(231, 0);
                vectSceneMenuA[0] = new Vec2(1920, sceneYStart);
                vectSceneMenuA[1] = new Vec2(1920, 1080);
                vectSceneMenuA[2] = new Vec2(231, 1080);
                vectSceneMenuA[3] = new Vec2(231, sceneYStart);

                // In the simple layout, the main menu is a full-width strip 200 high. The tools
                // take the column from x 1620 to 1920 below it, and the scene fills x 0 to 1620
                // from y 200 down.
                vectMainMenuS[0] = new Vec2(1920f, 0);
                vectMainMenuS[1] = new Vec2(1920f, 200f);
                vectMainMenuS[2] = new Vec2(0f, 200f);
                vectMainMenuS[3] = new Vec2(0f, 0f);
                vectToolMenuS[0] = new Vec2(1920f,200f);
                vectToolMenuS[1] = new Vec2(1920f, 1080f);
                vectToolMenuS[2] = new Vec2(1620f, 1080f);
                vectToolMenuS[3] = new Vec2(1620f, 200f);
                vectSceneMenuS[0] = new Vec2(1620f, 200f);
                vectSceneMenuS[1] = new Vec2(1620f, 1080f);
                vectSceneMenuS[2] = new Vec2(0f, 1080f);
                vectSceneMenuS[3] = new Vec2(0f, 200f);
                // This must come before the camera line below, which reads the live vectSceneMenu
                // that SwitchEditor fills.
                SwitchEditor(editorActiveSimple);

                // This overrides any camera position SwitchEditor set. The camera goes to the
                // negated top-left scene corner. In simple mode that corner is (0, 200), so the
                // camera goes to (0, -200).
                PigGameObj.scrapVec1.set(vectSceneMenu[3]);
                PigGameObj.scrapVec1.negate();
                camera2D.Pos(PigGameObj.scrapVec1);

                Debug.Log("EditorLoadContent before EditorLevelObj load");
                editorLevelObj = new EditorLevelObj();
                editorLevelObj.Initialize();

                obscuringBgOutliner = HudObj.HudSpriteSetup( "data/pigeatball_yellow_block.png", 0, 0, gridSizeHalf, gridSizeHalf, 7.1875f, 33.75f, 115f, 540f);
                // These are black overlays. The scene overlay is 70% opaque and starts hidden.
                obscuringBgOutliner.SetColor(0f, 0f, 0f, 1f);
                obscuringBgTools = HudObj.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, gridSizeHalf, gridSizeHalf, 52.8125f, 4.53125f, 1075.5f, 72.5f);
                obscuringBgTools.SetColor(0f, 0f, 0f, 1f);
                obscuringBgScene = HudObj.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, gridSizeHalf, gridSizeHalf, 52.8125f, 29.21875f, 1075.5f, 613f);
                obscuringBgScene.SetColor(0f, 0f, 0f, 0.7f);
                obscuringBgScene.drawOn = false;
                obscuringFullScreen = HudObj.HudSpriteSetup("data/pigeatball_yellow_block.png", 0, 0, gridSizeHalf, gridSizeHalf, 80, 40, 1075.5f, 613f);
                obscuringFullScreen.SetColor(0f, 0f, 0f, 0.7f);
                backgroundSimpleTop = new SpriteObj("data/sprites.png", "editor block red");
                // The scales are written as a size divided by 16. For example, 960/16 = 60 and
                // 100/16 = 6.25.
                backgroundSimpleTop.Scale(960f/16f, 100/16f);
                backgroundSimpleTop.pos.set(0, 0);
                backgroundSimpleLeft = new SpriteObj("data/sprites.png", "editor block red");
                backgroundSimpleLeft.Scale(150/16f, 440/16f);
                backgroundSimpleLeft.pos.set(1620, 200);
                editorForwardArrow = new SpriteObj("data/sprites.png", "editor forward arrow");
                editorForwardArrow.Scale(2f);
                editorForwardArrow.pos.set(300, 300);
                // The same arrow texture is used twice with different pivots. This one pivots
                // slightly behind its left edge, while editorLineArrow below is centred.
                editorForwardArrow.origin.set(-0.2f, 0.5f);
                editorLineArrow = new SpriteObj("data/sprites.png", "editor forward arrow");
                editorLineArrow.Scale(2f);
                editorLineArrow.pos.set(300, 300);
                editorLineArrow.origin.set(0.5f, 0.5f);
                editorLineDash = new SpriteObj("data/sprites.png", "editor dash line");
                editorLineDash.Scale(2f);
                editorLineDash.pos.set(300, 300);
                editorLineDash.origin.set(0.5f, 0.5f);

                Debug.Log("EditorLoadContent end");

            }



        } catch(System.Exception e){
            // Errors are passed to SaveCrashData instead of propagating, so the caller cannot tell
            // a failed load from a finished one.
            SaveCrashData(e);
        }
    }

    #region editor switch

    /// <summary>
    /// Each current menu is reset before its slot is replaced. The quads are copied element by
    /// element into the existing arrays, using the destination length as the bound, so each source
    /// set must be at least that long. Slot 2 holds editorSceneMenu in both layouts.
    /// </summary>
    private void SwitchEditor(bool useSimple){
        for(int a = 0; a < editorMenus.Length; a++){
            if(editorMenus[a] != null){
                editorMenus[a].ResetOff();
            }
        }

        if(useSimple){
            for (int a = 0; a < vectMainMenu.Length; a++)
            {
                vectMainMenu[a] = vectMainMenuS[a];
            }
            for (int a = 0; a < vectToolMenu.Length; a++)
            {
                vectToolMenu[a] = vectToolMenuS[a];
            }
            for (int a = 0; a < vectSceneMenu.Length; a++)
            {
                vectSceneMenu[a] = vectSceneMenuS[a];
            }
            editorMenus[0] = editorMenuMainSimple;
            editorMenus[1] = editorMenuToolsSimple;
            editorMenus[2] = editorSceneMenu;
        } else{
            for (int a = 0; a < vectMainMenu.Length; a++)
            {
                vectMainMenu[a] = this.vectMainMenuA[a];
            }
            for (int a = 0; a < vectToolMenu.Length; a++)
            {
                vectToolMenu[a] = this.vectToolMenuA[a];
            }
            for (int a = 0; a < vectSceneMenu.Length; a++)
            {
                vectSceneMenu[a] = this.vectSceneMenuA[a];
            }
            editorMenus[0] = editorMenuMain;
            editorMenus[1] = editorToolMenu;
            editorMenus[2] = editorSceneMenu;     
        }

        // Simple mode also resets the camera to gamePosForEditor at zoom 1. It points the simple
        // palette at the type of the object being placed, if there is one.
        if(useSimple){

            camera2D.Pos(camera2D.gamePosForEditor);
            camera2D.ZoomForce(1f);
            if(objToPlace != null){
                editorMenuMainSimple.SetNewPaletteObj(objToPlace.gameplayClassType);
            }

        }
        
    }
    #endregion
    /// <summary>
    /// The mode is flipped before the names are copied. Entering simple mode pulls the advanced
    /// main menu's file name and reloads GM data. Leaving it pushes the simple save name back to
    /// the advanced menu.
    /// </summary>
    public void ToggleLevelEditorMode() {
        editorActiveSimple = !editorActiveSimple;
        SwitchEditor(editorActiveSimple);
        if(editorActiveSimple) {
            editorMenuMainSimple.UpdateSaveName(editorMenuMain.GetFileName());
            editorMenuToolsSimple.LoadGMData();
        } else{
            editorMenuMain.SetNewFileNameAll(editorMenuMainSimple.GetSaveName());
        }
    }

    /// <summary>
    /// Both the advanced tool menu and the simple main menu build their game-class art before
    /// editorLoadFinished is raised.
    /// </summary>
    private void FinishEditorLoadContent(){
        editorToolMenu.BuildGameclassesArt();
        editorMenuMainSimple.BuildGameclassesArt();

        editorLoadFinished = true;

    }

    /// <summary>
    /// Both loadState and nextLoadState are set, and isLoadingStarted is cleared. States outside 1
    /// to 8 keep the previous label.
    /// </summary>
    private void SetLoadState(int newState)
    {
        Debug.Log("MidGame::SetLoadState old state " + loadState + " new state " + newState);
        // This runs before the label and timestamp are updated, so it reports the stage that is
        // ending and how long that stage took.
        Debug.LogWarning("LoadStateTime " + loadStateString + " " + (Time.realtimeSinceStartup - lastLoadStateTime));
        lastLoadStateTime = Time.realtimeSinceStartup;
        loadState = nextLoadState = newState;
        isLoadingStarted = false;
        switch (loadState)
        {
            case 1:
                loadStateString = "Starting";
                break;
            case 2:
                loadStateString = "Textures";
                break;
            case 3:
                loadStateString = "Sounds and Music";
                break;
            case 4:
                loadStateString = "Pre-Menus";
                break;
            case 5:
                loadStateString = "Level Objects";
                break;
            case 6:
                loadStateString = "Menus";
                break;
            case 7:
                loadStateString = "Previews";
                break;
            case 8:
                loadStateString = "Levels";
                break;
        }
    }

    #region threaded load game


    /// <summary>
    /// This takes no arguments and only forwards to LoadOtherSounds.
    /// </summary>
    public void LoadOtherSoundsThread()
    {
        LoadOtherSounds();
    }
    #endregion threaded load game

}
