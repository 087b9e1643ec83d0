/// <summary>
/// Used as an owner tag; the shared instance on CalnoLioBase is compared by reference in hit tests.
/// </summary>
public sealed class Intelligence : GameObj
{

	public Intelligence(){
	
	}
}
