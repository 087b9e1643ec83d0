using Xunit;

public class ArrayHelperTests
{
	[Fact]
	public void ContainsFindsOnlyPresentValues()
	{
		Assert.True(ArrayHelper.Contains(3, new[] { 1, 2, 3 }));
		Assert.False(ArrayHelper.Contains('x', new[] { 'a', 'b' }));
		Assert.Equal(new[] { 'p', 'i' }, ArrayHelper.ArrayListToCharArray(new System.Collections.Generic.List<char> { 'p', 'i' }));
	}
}
