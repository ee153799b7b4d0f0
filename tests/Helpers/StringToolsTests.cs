/*
 * Checks the string parsers and mergers: underscore-separated language and number pairs to a
 * per-language dictionary and back, integer lists, fixed slots of positive integers, and tolerant
 * parsers that keep the current value or a default when the text does not parse.
 */
using System.Collections.Generic;
using Xunit;
using L = MageAppUILang;

public class StringToolsTests : GameTest
{
    [Fact]
    public void LangDictionaryParsesPairsAndMergesBack()
    {
        var d = StringTools.ParseStringIntoLangDictionary<int>("en_6_ru_8");
        Assert.Equal(new Dictionary<L, int> { [L.en] = 6, [L.ru] = 8 }, d);
        // Merging writes the pairs back in the same form, so the parsed string returns unchanged.
        Assert.Equal("en_6_ru_8", StringTools.MergeLangDictionaryIntoString(d));
        // A number with no language before it, a second number in a row and a repeated language are skipped.
        Assert.Equal(new Dictionary<L, int> { [L.en] = 3, [L.de] = 1 }, StringTools.ParseStringIntoLangDictionary<int>("5_xx_7_en_3_4_en_9_de_1"));
        var flags = StringTools.ParseStringIntoLangDictionary<bool>("en_2_ru_0");
        Assert.Equal(new Dictionary<L, bool> { [L.en] = true, [L.ru] = false }, flags);
        // A round trip through the merged string keeps every flag.
        Assert.Equal(flags, StringTools.ParseStringIntoLangDictionary<bool>(StringTools.MergeLangDictionaryIntoString(flags)));
    }

    [Fact]
    public void IntSequencesKeepOnlyIntegersAndPositivesFillSlots()
    {
        // Pieces that are not integers are dropped, including x and the empty piece between the
        // two underscores.
        Assert.Equal(new List<int> { 1, -3 }, StringTools.ParseStringIntoIntList("1_x__-3"));
        Assert.Equal("1_-3", StringTools.MergeIntListIntoString(new List<int> { 1, -3 }));
        // With three slots, 0 and -2 are not positive and are skipped, 5 and 7 fill the first two
        // slots, and the last keeps -1, the filler used when none is given.
        Assert.Equal(new[] { 5, 7, -1 }, StringTools.GetPositiveIntsFromSequence("0_5_-2_7", '_', 3));
        // Positives beyond the slot count are left out, so 8 has no place.
        Assert.Equal(new[] { 4, 9 }, StringTools.GetPositiveIntsFromSequence("4_9_8", '_', 2));
        // The fourth argument sets the filler, here 0.
        Assert.Equal(new[] { 0, 0 }, StringTools.GetPositiveIntsFromSequence("a_b", '_', 2, 0));
        // Zero slots give null, not an empty array.
        Assert.Null(StringTools.GetPositiveIntsFromSequence("1", '_', 0));
    }

    [Fact]
    public void TolerantParsingKeepsTheGivenValueOnFailure()
    {
        int v = -1;
        // A failed parse leaves the ref value as it was.
        Assert.False("x".TryParseInt(ref v));
        Assert.Equal(-1, v);
        Assert.True("12".TryParseInt(ref v));
        Assert.Equal(12, v);
        var list = new List<int> { 9 };
        // A single bad piece fails the whole sequence, and the list is left untouched.
        Assert.False("a_b".TryParseIntSequence('_', ref list));
        Assert.Equal(new List<int> { 9 }, list);
        // Case is ignored for TRUE, 1 reads as true and 0 as false; 2 and empty text both give
        // true when the default is true.
        Assert.True(StringTools.ParseBool("TRUE", false));
        Assert.True(StringTools.ParseBool("1", false));
        Assert.False(StringTools.ParseBool("0", true));
        Assert.True(StringTools.ParseBool("2", true));
        Assert.True(StringTools.ParseBool("", true));
        Assert.Equal(L.ru, StringTools.ParseEnum("ru", L.en));
        Assert.Equal(L.en, StringTools.ParseEnum("xx", L.en));
    }
}
