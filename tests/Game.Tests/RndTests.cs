/*
 * Rnd.R leaves out its upper bound (R(2, 5) gives 2 to 4, R(1f) stays below 1, R(3, 3) gives 3),
 * and Shuffle returns the same array, reordered.
 */
using System.Linq;
using Xunit;

public class RndTests : EngineTest
{
	[Fact]
	public void UpperBoundsAreLeftOutSoDrawsCanIndexArrays()
	{
		var ints = Enumerable.Range(0, 2000).Select(_ => Rnd.R(2, 5)).ToList();
		Assert.Equal(new[] { 2, 3, 4 }, ints.Distinct().OrderBy(i => i));
		Assert.All(Enumerable.Range(0, 2000).Select(_ => Rnd.R(1f)), f => Assert.InRange(f, 0f, 0.99999994f));
		Assert.Equal(3, Rnd.R(3, 3));
	}

	[Fact]
	public void ShuffleKeepsEveryItem()
	{
		int[] a = { 0, 1, 2, 3, 4, 5, 6, 7 };
		Assert.Same(a, Rnd.Shuffle(a));
		Assert.Equal(Enumerable.Range(0, 8), a.OrderBy(i => i));
	}
}
