/*
 * Checks shader switching by shader name. The alpha switch changes only materials with no colour
 * property: BiniUber ones move to their RGB+A variant when it exists, and others move to the
 * fading shader. The HSV switch picks the HSV shader in the same BiniUber folder, or a fallback.
 */
using UnityEngine;
using Xunit;

public class ShadersKeeperTests : GameTest
{
    /// <summary>
    /// Registers the shader with only a texture property, so a material on it has no colour.
    /// </summary>
    static Material Mat(string shader) { EngineHost.RegisterShader(shader, "_MainTex"); return new Material(Shader.Find(shader)); }

    [Fact]
    public void SetAlphaShaderSwitchesOnlyMaterialsWithoutColor()
    {
        EngineHost.RegisterShader("Unlit/AlphaSelfIllumWithFade", "_Color", "_MainTex");
        EngineHost.RegisterShader("Sprites/Default", "_Color", "_MainTex");
        var withColor = new Material(Shader.Find("Sprites/Default"));
        var plain = Mat("Unlit/Texture");
        var bini = Mat("BiniUber/RGBA/T/Color: full opacity");
        Mat("BiniUber/RGB+A/T/Color: full opacity");
        var biniNoVariant = Mat("BiniUber/RGBA/T/Color: tint");
        // A null material goes through the loop too, and the calls must get past it.
        foreach (var m in new[] { withColor, plain, bini, biniNoVariant, null }) ShadersKeeper.SetAlphaShader(m);
        Assert.Equal("Sprites/Default", withColor.shader.name);
        Assert.Equal("Unlit/AlphaSelfIllumWithFade", plain.shader.name);
        // RGBA becomes RGB+A with the rest of the name kept, because that shader is registered; no
        // RGB+A tint shader exists, so the tint material stays as it is.
        Assert.Equal("BiniUber/RGB+A/T/Color: full opacity", bini.shader.name);
        Assert.Equal("BiniUber/RGBA/T/Color: tint", biniNoVariant.shader.name);
    }

    [Fact]
    public void SetHSVShaderTakesTheBiniVariantInItsFolderOrTheHSVShader()
    {
        var bini = Mat("BiniUber/RGB/T/Color: full opacity");
        Mat("BiniUber/RGB/T/Color: HSV");
        Mat("BiniUber/RGBA/T/Color: HSV");
        var plain = Mat("Unlit/Texture");
        ShadersKeeper.SetHSVShader(bini);
        ShadersKeeper.SetHSVShader(plain);
        // The folder BiniUber/RGB/T is kept, and the part after "Color:" becomes HSV.
        Assert.Equal("BiniUber/RGB/T/Color: HSV", bini.shader.name);
        // Without Custom/ModifyHSV in the build the BiniUber HSV shader stands in.
        Assert.Equal("BiniUber/RGBA/T/Color: HSV", plain.shader.name);
    }
}
