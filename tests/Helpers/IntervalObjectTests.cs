/*
 * Checks an interval type: which points each of its four border kinds includes, that reversed
 * borders are swapped, that clamping ignores border kinds, and that random picks keep off an
 * excluded border.
 */
using PriveNix;
using Xunit;

public class IntervalObjectTests : GameTest
{
    /// <summary>
    /// Samples five points with the borders at 1 and 3: below, on the lower border, between, on the
    /// upper border and above, so the second and fourth entries show each border kind.
    /// </summary>
    static bool[] At(IntervalObject i) => new[] { i.Contains(0.5f), i.Contains(1f), i.Contains(2f), i.Contains(3f), i.Contains(3.5f) };

    [Fact]
    public void ContainsHonoursEachBorderKindAndReversedBordersAreSwapped()
    {
        Assert.Equal(new[] { false, true, true, true, false }, At(new IntervalObject(1, true, 3, true)));
        Assert.Equal(new[] { false, true, true, false, false }, At(new IntervalObject(1, true, 3, false)));
        Assert.Equal(new[] { false, false, true, true, false }, At(new IntervalObject(1, false, 3, true)));
        Assert.Equal(new[] { false, false, true, false, false }, At(new IntervalObject(1, false, 3, false)));
        Assert.Equal(new[] { false, true, true, true, false }, At(new IntervalObject(3, 1)));
        // Both borders are 2 and the lower one is excluded, so 2 fails even though the upper
        // border includes it.
        Assert.False(new IntervalObject(2, false, 2, true).Contains(2f));
        // ClampIn keeps to the closed range whatever the border kinds.
        var open = new IntervalObject(3, false, 1, false);
        Assert.Equal(3f, open.ClampIn(5f));
        Assert.Equal(1f, open.ClampIn(-5f));
    }

    [Fact]
    public void RandomElementStepsOnlyOffExcludedBorders()
    {
        var half = new IntervalObject(1, true, 3, false);
        // Over fifty draws, the included border 1 stays reachable while the excluded border 3 is
        // pulled in by 0.5, the second argument, to 2.5.
        for (int k = 0; k < 50; k++) Assert.InRange(half.RandomElement(5f, 0.5f), 1f, 2.5f);
    }
}
