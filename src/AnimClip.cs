/// <summary>
/// Data for one animation clip, covering a frame range and a looping flag.
/// </summary>
public sealed class AnimClip
{
	public bool Looping;

	public int FrameEnd = 16;

	public int FrameStart = 1;
	
	public int clipIndex;

	public const float playSpeedMult = 1f;
		
	public AnimClip()
	{
	}
}
