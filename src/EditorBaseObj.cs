/*
 * Basic editor object that keeps position, scale, colour and source rectangle directly in
 * inherited fields and its own sourceRec. Its constructor switches collision on and generates a
 * new idLevel. Static helpers walk arrays of objects, skipping null and deleted slots, to save,
 * load, update, prep or delete them. XML saving opens an "obj" element carrying the id and leaves
 * it for SaveGameDataAll to close; loading hands the saved nodes back in the same order.
 */
using System.IO;
using System.Xml;
using UnityEngine;

public class EditorBaseObj : PigGameObj
{
    #region FIELDS

    protected float floatAngle;

    /// <summary>
    /// Kept equal to pos by both Pos setters here.
    /// </summary>
    public Vec2 floatPos = new Vec2();

    private Rectangle sourceRec;

    private Texture texture;

    private LevelObj currentLevel;

    protected bool cancelsBoostOnTouch;

    #endregion

    #region constructors

    public EditorBaseObj()
    {
        this.CollOn(true);
        this.idLevelGenerateNew();
    }

    #endregion

    #region public methods

    public override Rectangle SourceRec()
    {
        return this.sourceRec;
    }

    public override void SourceRec(Rectangle newRec)
    {
        this.sourceRec = newRec;
    }

    public override void LoadContent()
    {
    }

    public override void Destroy()
    {
    }

    public override int GetResource()
    {
        return 0;
    }

    public override void SetColor(float newRed, float newGreen, float newBlue, float newAlpha)
    {
        this.color.r = newRed;
        this.color.g = newGreen;
        this.color.b = newBlue;
        this.color.a = newAlpha;
    }

    public override Vec2 Pos()
    {
        return this.pos;
    }

    public override void Pos(Vec2 newPos)
    {
        this.floatPos.set(newPos);
        this.pos.set(newPos);
    }

    public override void Pos(float newX, float newY)
    {
        this.floatPos.x = newX;
        this.floatPos.y = newY;
        this.pos.x = newX;
        this.pos.y = newY;
    }

    public override Vec2 Scale()
    {
        return this.scale;
    }

    public override void Scale(Vec2 newScale)
    {
        this.scale.set(newScale);
    }

    public override void Scale(float newX, float newY)
    {
        this.scale.x = newX;
        this.scale.y = newY;
    }

    public override void Scale(float uniformValue)
    {
        this.scale.x = uniformValue;
        this.scale.y = uniformValue;
    }

    public override float Red()
    {
        return this.color.r;
    }

    public override void Red(float newRed)
    {
        this.color.r = newRed;
    }

    public override float Green()
    {
        return this.color.g;
    }

    public override void Green(float newGreen)
    {
        this.color.g = newGreen;
    }

    public override float Blue()
    {
        return this.color.b;
    }

    public override void Blue(float newBlue)
    {
        this.color.b = newBlue;
    }

    public override float Alpha()
    {
        return this.color.a;
    }

    public override void Alpha(float newAlpha)
    {
        this.color.a = newAlpha;
    }

    public override void SetColor(Color newColor)
    {
        this.color = newColor;
    }

    public override Color GetColor()
    {
        return this.color;
    }

    public override void DrawSpriteAnim(SpriteAnim drawAnim)
    {
        drawAnim.Draw(this.pos, this.angle, this.origin, this.scale, this.color);
    }

    public override void Draw()
    {
    }

    /// <summary>
    /// Each live object writes its opening "obj" element through SaveGameData(XmlWriter), and the
    /// element is closed here.
    /// </summary>
    public static void SaveGameDataAll(XmlWriter writer, EditorBaseObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                objList[i].SaveGameData(writer);
                try
                {
                    writer.WriteEndElement();
                }
                catch (IOException e)
                {
                    Debug.LogException(e);
                }
            }
        }
    }

    /// <summary>
    /// Pairs live objects with "obj" child nodes by position: the nth non-null, non-deleted object
    /// gets the nth node. The array must therefore hold the same live objects, in the same order,
    /// as when it was saved.
    /// </summary>
    public static void LoadGameDataAll(XmlNode gameData, EditorBaseObj[] objList)
    {
        XmlNodeList objNodes = gameData.SelectNodes("obj");
        int nodeIndex = 0;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                objList[i].LoadGameData(objNodes[nodeIndex++]);
            }
        }
    }

    /// <summary>
    /// Updates every live object and returns one past the index of the last live one, or 0 when
    /// none is live. Example: live objects at slots 0 and 3 of 6 give 4.
    /// </summary>
    public static int UpdateAll(FrameTime frameTime, GameObj[] objList)
    {
        int lastLiveIndex = -1;
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                lastLiveIndex = i;
                objList[i].Update(frameTime);
            }
        }
        return lastLiveIndex + 1;
    }

    public static void FinalLevelPrepAll(GameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                objList[i].FinalLevelPrep();
            }
        }
    }

    /// <summary>
    /// Marks each live object deleted and clears its slot, leaving already deleted slots as they
    /// are; the return value is 0.
    /// </summary>
    public static int DeleteAll(GameObj[] objList)
    {
        for (int i = 0; i < objList.Length; i++)
        {
            if (objList[i] != null && !objList[i].Deleted())
            {
                objList[i].Deleted(true);
                objList[i] = null;
            }
        }
        return 0;
    }

    public override void SaveGameData(StreamWriter file)
    {
        GameObj.WriteInt(file, this.id);
    }

    public override void LoadGameData(BinaryReader file)
    {
        this.id = GameObj.ReadInt(file);
    }

    /// <summary>
    /// Leaves the "obj" element open; the caller must write its end element, as SaveGameDataAll
    /// does.
    /// </summary>
    public void SaveGameData(XmlWriter writer)
    {
        try
        {
            writer.WriteStartElement("obj");
            writer.WriteAttributeString("id", this.id.ToString());
        }
        catch (IOException e)
        {
            Debug.LogException(e);
        }
    }

    /// <summary>
    /// Reads back the id attribute written by SaveGameData(XmlWriter); int.Parse throws a
    /// FormatException for a non-numeric id.
    /// </summary>
    public void LoadGameData(XmlNode gameData)
    {
        this.id = int.Parse(gameData.Attributes["id"].Value);
    }



    #endregion
}
