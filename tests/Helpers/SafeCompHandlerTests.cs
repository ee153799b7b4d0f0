/*
 * Checks helpers that read component data without throwing: renderer bounds and sizes, the
 * combined bounds of an object's children, material alpha, animation clips and particles. Where
 * the object, component, material or name is missing, they return an empty Bounds, a zero vector,
 * 0, false, an empty string or null. Objects are looked up either directly or by name. The Rend
 * helper builds renderer objects at a set world position and size, and parents them so that scales
 * combine.
 */
using UnityEngine;
using Xunit;
using S = SafeCompHandler;

public class SafeCompHandlerTests : GameTest
{
    /// <summary>
    /// Builds a child of parent at a world position whose renderer is given a base size.
    /// </summary>
    static GameObject Rend(string name, Transform parent, Vector3 pos, Vector3 size)
    {
        var go = new GameObject(name, typeof(MeshRenderer));
        go.transform.parent = parent;
        go.transform.position = pos;
        go.GetComponent<Renderer>().size = size;
        return go;
    }

    [Fact]
    public void RendererBoundsAndSizeOrAnEmptyBoxAtTheOrigin()
    {
        // An object without a renderer, and a name that no object has, both give the default
        // Bounds.
        Assert.Equal(new Bounds(), S.GetRendBounds(new GameObject("bare")));
        Assert.Equal(new Bounds(), S.GetRendBounds("absent"));
        Assert.Equal(Vector3.zero, S.GetRendSize((GameObject)null, true));
        var parent = new GameObject("p");
        parent.transform.localScale = new Vector3(2, 2, 1);
        var go = Rend("r", parent.transform, new Vector3(1, 2, 0), new Vector3(1, 1, 0));
        go.transform.localScale = new Vector3(3, 1, 1);
        // A size of (1, 1) under the parent's scale 2 and the object's own 3 by 1 spans 6 by 2
        // around (1, 2), so min is (-2, 1, 0) and max (4, 3, 0).
        Assert.Equal(new Vector3(-2, 1, 0), S.GetRendBounds(go).min);
        Assert.Equal(new Vector3(4, 3, 0), S.GetRendBounds("r").max);
        // Only the object's own scale is taken away; the parent's stays (CalculateGUIBounds sets localScale from it).
        Assert.Equal(new Vector3(2, 2, 0), go.GetRendSize(true));
    }

    [Fact]
    public void GroupBoundsLeaveOutExcludedObjectsEvenTheFirst()
    {
        var menu = new GameObject("menu").transform;
        var a = Rend("a", menu, new Vector3(-10, 0, 0), Vector3.one);
        Rend("b", menu, Vector3.zero, Vector3.one);
        var c = Rend("c", menu, new Vector3(4, 0, 0), Vector3.one);
        // a at x -10, b at 0 and c at 4, each one unit wide, span -10.5 to 4.5, which is 15 wide.
        Assert.Equal(new Vector3(15, 1, 1), S.GetBoundsOfObjectGroupInWorldSpace(menu.gameObject).size);
        // Leaving out a, the first child, and a null entry, the box starts from b and covers only
        // b and c.
        var bounds = menu.gameObject.GetBoundsOfObjectGroupInWorldSpace(new[] { a, null });
        Assert.Equal(new Vector3(-0.5f, -0.5f, -0.5f), bounds.min);
        Assert.Equal(new Vector3(4.5f, 0.5f, 0.5f), bounds.max);
        // Excluding c leaves a and b, so the right edge is b's at 0.5.
        Assert.Equal(new Vector3(0.5f, 0.5f, 0.5f), menu.gameObject.GetBoundsOfObjectGroupInWorldSpace(new[] { c }).max);
        // An object with no renderers and a null exclusion list gives the empty Bounds.
        Assert.Equal(new Bounds(), new GameObject("empty").GetBoundsOfObjectGroupInWorldSpace(null));
    }

    [Fact]
    public void MaterialAlphaOrNeutralValues()
    {
        var go = Rend("m", null, Vector3.zero, Vector3.one);
        // The material has no shader but does have a colour, so only the alpha handling is tested.
        go.GetComponent<Renderer>().sharedMaterial = new Material((Shader)null) { color = new Color(0.5f, 0.25f, 1f) };
        var mat = S.GetObjMat(go);
        // Setting the alpha keeps red, green and blue and reports true; with a null material it
        // reports false and reads 0.
        Assert.True(S.SetMatAlpha(mat, 0.25f));
        Assert.Equal(new Color(0.5f, 0.25f, 1f, 0.25f), mat.color);
        Assert.Equal(0.25f, S.GetMatAlpha(mat));
        Assert.False(S.SetMatAlpha(null, 1f));
        Assert.Equal(0f, S.GetMatAlpha(null));
        Assert.Null(S.GetObjMat(new GameObject("bare")));
    }

    [Fact]
    public void AnimationsAndParticlesOrFalse()
    {
        var anim = new GameObject("anim", typeof(Animation)).GetComponent<Animation>();
        anim.AddClip(new AnimationClip("idle", 1f), "idle");
        anim.AddClip(new AnimationClip("jump", 2f), "jump");
        // Before any clip plays, the current clip name is empty.
        Assert.Equal("", S.GetPlayingAnimClip(anim));
        anim.Play("jump");
        Assert.Equal("jump", S.GetPlayingAnimClip(anim));
        Assert.Equal("", S.GetPlayingAnimClip(null));
        // Sampling sets the idle clip's time to 0.5 and leaves its state disabled, so the pose is
        // applied without the clip playing.
        Assert.True(S.SampleAnimation(anim, "idle", 0.5f));
        Assert.Equal(0.5f, anim["idle"].time);
        Assert.False(anim["idle"].enabled);
        // An unknown clip name fails whether or not a time is given.
        Assert.False(S.SampleAnimation(anim, "absent", 0f));
        Assert.False(S.SampleAnimation(anim, "absent"));
        var ps = new GameObject("sparks", typeof(ParticleSystem)).GetComponent<ParticleSystem>();
        // The particle system is found by its object's name and started.
        Assert.True(S.PlayObjParticles("sparks"));
        Assert.True(ps.isPlaying);
        Assert.False(S.PlayObjParticles("absent"));
    }
}
