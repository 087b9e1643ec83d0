/// <summary>
/// Holds a fixed-size array of effects, allocated by LoadContent, which must run before NewFxSpark.
/// NewFxSpark drops an effect into the next null or deleted slot found from a round-robin cursor
/// and returns false when every slot is busy. Update stores the count UpdateAllClearOnDelete
/// returns, and Draw and DrawAlways use it as their limit.
/// </summary>
public sealed class FxListManager
{
	public int currentMaxFx;

	private int maxFx;

	private int fxIndex;

	public FxObj[] fxList;

	public FxListManager(int newMax)
	{
		maxFx = newMax;
	}

	public void LoadContent()
	{
		fxIndex = 0;
		fxList = new FxObj[maxFx];
	}

	public bool NewFxSpark(FxObj newFx)
	{
		return NewFxSparkInternal(newFx, fxList);
	}

	public void DeleteAll()
	{
		fxIndex = 0;
		PigGameObj.DeleteAll(fxList);
		currentMaxFx = 0;
	}

	public void Draw()
	{
		PigGameObj.DrawAll(fxList, currentMaxFx);
	}

	public void DrawAlways()
	{
		PigGameObj.DrawAllAlways(fxList, currentMaxFx);
	}

	public void Update(FrameTime frameTime)
	{
		currentMaxFx = PigGameObj.UpdateAllClearOnDelete(frameTime, fxList);
	}

	/// <summary>
	/// Example: a pool of 4, cursor at 2, slot 2 busy and slot 3 free. The effect goes to slot 3
	/// and the cursor wraps to 0.
	/// </summary>
	private bool NewFxSparkInternal(FxObj newFx, FxObj[] useList)
	{
		int addResult = -1;
		for (int i = 0; i < useList.Length; i++)
		{
			if (useList[fxIndex] == null || useList[fxIndex].Deleted())
			{
				addResult = fxIndex;
				useList[fxIndex] = newFx;
				fxIndex++;
				if (fxIndex >= useList.Length)
				{
					fxIndex = 0;
				}
				break;
			}
			fxIndex++;
			if (fxIndex >= useList.Length)
			{
				fxIndex = 0;
			}
		}
		return addResult > -1;
	}
}
