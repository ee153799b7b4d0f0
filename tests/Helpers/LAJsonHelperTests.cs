/*
 * Checks the JSON helpers that read typed values with a fallback, and that turn a string node of
 * language and number pieces into a per-language dictionary.
 */
using System.Collections.Generic;
using Xunit;
using H = LAJsonHelper;
using L = MageAppUILang;

public class LAJsonHelperTests : GameTest
{
    [Fact]
    public void TypedValuesOrTheDefaultForNullOrWrongType()
    {
        var j = new JSONObject("{\"n\": 7, \"f\": 6.7, \"b\": true, \"s\": \"ru\", \"bad\": \"xx\", \"nul\": null}");
        Assert.Equal(7, H.ParseJsonInt(j["n"]));
        // The float 6.7 reads as 6, truncated, and a string gives -1, the fallback when none is
        // passed.
        Assert.Equal(6, H.ParseJsonInt(j["f"]));
        Assert.Equal(-1, H.ParseJsonInt(j["s"]));
        Assert.Equal(3, H.ParseJsonInt(j["nul"], 3));
        Assert.True(H.ParseJsonBool(j["b"]));
        // The number 7 is not a bool, so the given default, true, comes back.
        Assert.True(H.ParseJsonBool(j["n"], true));
        Assert.Equal(L.ru, H.ParseJsonEnum(j["s"], L.en));
        Assert.Equal(L.en, H.ParseJsonEnum(j["bad"], L.en));
        // A number node is not read as an enum, so the fallback en is returned.
        Assert.Equal(L.en, H.ParseJsonEnum(j["n"], L.en));
        Assert.True(H.JsonObjIsNull(j["nul"]));
        Assert.True(H.JsonObjIsNull(null));
        Assert.False(H.JsonObjIsNull(j["n"]));
    }

    [Fact]
    public void LangDictionaryFromAStringNode()
    {
        // Numbers before any language go under none; a second value for a language is skipped.
        Assert.Equal(new Dictionary<L, int> { [L.none] = 6, [L.en] = 10, [L.ru] = 2 },
            H.ParseJsonStringIntoLangDictionary<int>(new JSONObject("\"6_en_10__11_xx_ru_2\"")));
        // Booleans come from the numbers: 0 gives false and 3 gives true.
        Assert.Equal(new Dictionary<L, bool> { [L.en] = false, [L.ru] = true },
            H.ParseJsonStringIntoLangDictionary<bool>(new JSONObject("\"en_0_ru_3\"")));
        // A node that is not a string gives an empty dictionary rather than an error.
        Assert.Empty(H.ParseJsonStringIntoLangDictionary<int>(new JSONObject("5")));
    }
}
