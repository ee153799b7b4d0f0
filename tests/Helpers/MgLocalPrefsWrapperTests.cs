/*
 * Checks the local preferences wrapper: bools are stored as ints and enums as their names, and the
 * Reset methods write ints, bools, strings and enums only over keys already saved, while floats
 * are always written.
 */
using Xunit;
using W = MgLocalPrefsWrapper;
using L = MageAppUILang;

public class MgLocalPrefsWrapperTests : GameTest
{
    [Fact]
    public void BoolsAreSavedAsIntsAndEnumsByName()
    {
        W.SaveBool("b", true); W.SaveEnum("e", L.ru);
        Assert.True(W.GetBool("b", false));
        // The bool saved as true reads back as the int 1 under the same key.
        Assert.Equal(1, W.GetInt("b", 0));
        Assert.Equal(L.ru, W.GetEnum("e", L.en));
        Assert.Equal("ru", W.GetString("e", ""));
        // A key that was never saved returns the given default.
        Assert.Equal(L.de, W.GetEnum("none", L.de));
    }

    [Fact]
    public void ResetWritesOnlyExistingKeysButFloatsAlways()
    {
        W.SaveInt("i", 5); W.SaveBool("b", true); W.SaveString("s", "x"); W.SaveEnum("e", L.ru); W.SaveFloat("f", 2.5f);
        // The empty suffix hits the keys saved above; the suffix 2 names keys that were never
        // saved.
        foreach (var p in new[] { "", "2" })
        {
            W.ResetInt("i" + p, 7); W.ResetBool("b" + p, false); W.ResetString("s" + p, "d"); W.ResetEnum("e" + p, L.de); W.ResetFloat("f" + p, 4f);
        }
        Assert.Equal(7, W.GetInt("i", 0));
        Assert.False(W.GetBool("b", true));
        Assert.Equal("d", W.GetString("s", ""));
        Assert.Equal(L.de, W.GetEnum("e", L.en));
        Assert.Equal(4f, W.GetFloat("f", 0f));
        foreach (var k in new[] { "i2", "b2", "s2", "e2" }) Assert.False(W.HasKey(k));
        Assert.Equal(4f, W.GetFloat("f2", 0f));
    }
}
