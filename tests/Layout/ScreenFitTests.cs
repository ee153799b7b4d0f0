using System.Collections.Generic;
using System.Linq;
using PriveNix.Camera2D;
using PriveNix.DeviceCharacteristics;
using PriveNix.ObjectPlacement;
using UnityEngine;
using Xunit;
using static PriveNix.DeviceCharacteristics.DeviceAspectRatio;

// The layout components fit the scenes to 4:3, 16:9 and the notched 2436x1125 screen.
public class ScreenFitTests : GameTest
{
    // The notched screen's numbers as IPhoneXExtension's comments give them: 2000 content units over the
    // 2090-pixel safe zone, a 94-pixel bottom strip on a 1125-pixel height.
    const float UnitsPerPixel = 2000f / 2090f, NotchCamSize = 0.5f * 1125f * UnitsPerPixel;

    static GameObject Obj(string name, Transform parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent != null) go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static MeshRenderer Rend(GameObject go, float w, float h)
    {
        var r = go.AddComponent<MeshRenderer>();
        r.size = new Vector3(w, h, 0f);
        return r;
    }

    static Camera Cam(float x, float size, bool main)
    {
        var go = Obj(main ? "Main Camera" : "GUI Camera", null, x, 0f, -1000f);
        if (main) go.tag = "MainCamera";
        var cam = go.AddComponent<Camera>();
        cam.orthographicSize = size;
        return cam;
    }

    static void Near(float expected, float actual) => Assert.Equal(expected, actual, 0.05f);

    // The game screen's main camera: a 4:3 design of size 768 whose bottom edge stays put, and one exception
    // for every wider screen (Unknown stands for past the widest type).
    static CameraSizeController SizedCamera(Camera cam)
    {
        var csc = cam.gameObject.AddComponent<CameraSizeController>();
        csc.basicCameraSettings = new MgBasicCameraInputData(768f, FourToThree);
        csc.anchor = ObjectAnchor.LowerCenter;
        csc.exceptionList.Add(new CameraSizeController.CameraSizeException
            { orthographicSize = 576f, exceptionProportions = { SixteenToTen, SixteenToNine, NineteenHalfToNine, Unknown } });
        return csc;
    }

    [Fact]
    public void MainCameraIsSizedByAspectAndExceptionThenRegistered()
    {
        EngineHost.SetScreenSize(1920, 1080);
        var cam = Cam(0f, 768f, true);
        SizedCamera(cam);
        var stabilized = new List<UICameraType>();
        Messenger.AddListener<UICameraType>("CameraIsStabilizied", stabilized.Add);
        Assert.Null(CamerasManager.main);

        EngineHost.Frame();

        Near(576f, cam.orthographicSize);
        Near(-192f, cam.transform.position.y);
        Near(0f, cam.transform.position.x);
        Assert.Same(cam, CamerasManager.main.camComponent);
        Near(-768f, CamerasManager.main.ScreenRectInUnits.yMin);
        Near(2f * 576f * 1920f / 1080f, CamerasManager.main.ScreenRectInUnits.width);
        Assert.Equal(new[] { UICameraType.Main }, stabilized);
    }

    [Fact]
    public void NotchedScreenGetsUnsafeStripCollidersShiftedAnchorsAndItsOwnClip()
    {
        foreach (bool notched in new[] { false, true })
        {
            Restart();
            if (notched) EngineHost.SetScreenSize(2436, 1125);
            else EngineHost.SetScreenSize(1920, 1080);
            Assert.Equal(notched, IPhoneXExtension.isPhoneX);
            var cam = Cam(0f, notched ? NotchCamSize : 576f, true);
            var gui = Cam(5000f, 768f, false);
            var zones = Obj("UnsafeZones", null, 0f, 0f, -20f).AddComponent<IPhoneXColliders>();
            var corner = Obj("BottomRight").AddComponent<AnchorWidget>();
            corner.anchor = AnchorWidget.AnchorType.BottomRight;
            corner.offset[MageAppAspectRatio.AspectOthers] = new Vector3(-94f, 118f, 0f);
            corner.gameObject.AddComponent<IPhoneXAnchorWidgetShift>();
            var loose = Obj("Loose", null, -930f, 0f).AddComponent<IPhoneXAnchorWidgetShift>();
            var anim = Obj("Background").AddComponent<Animation>();
            var common = new AnimationClip("BCKG_IDLE", 6f);
            anim.AddClip(common, common.name);
            anim.clip = common;
            var swap = anim.gameObject.AddComponent<IPhoneXAnimation>();
            swap.commonClip = common;
            swap.iPhoneXClip = new AnimationClip("BCKG_IDLE_X", 6f);
            var bounds = gui.gameObject.AddComponent<CalculateGUIBounds>();
            bounds.guiCamera = gui;
            bounds.boards = new[] { new CalculateGUIBounds.BoardData() };
            bounds.iPhoneXBoard = Obj("IPhoneXBoard", gui.transform);
            Rend(bounds.iPhoneXBoard, 100f, 100f);
            var widget = Obj("Home", gui.transform).AddComponent<SpriteGUIWidget>();
            var guiShift = gui.gameObject.AddComponent<IPhoneXGUIShift>();
            guiShift.shift = new Vector2(60f, 0f);
            guiShift.widgets = new[] { widget };

            EngineHost.Frame();

            var names = anim.Cast<AnimationState>().Select(s => s.name).ToArray();
            if (!notched)
            {
                Assert.Empty(zones.GetComponents<BoxCollider>());
                Assert.Equal(new Vector3(-94f, 118f, 0f), corner.offset[MageAppAspectRatio.AspectOthers]);
                Near(-930f, loose.transform.position.x);
                Assert.Equal(new[] { "BCKG_IDLE" }, names);
                Assert.True(bounds.iPhoneXBoard == null);
                Assert.Equal(Vector2.zero, widget.AlignmentOffset);
                continue;
            }
            // Side strips of 165.6 at both edges, full height; the bottom strip (94 px scaled to the camera)
            // spans the 2000-unit safe width between them.
            float halfW = NotchCamSize * 2436f / 1125f, strip = 94f * UnitsPerPixel;
            var boxes = zones.GetComponents<BoxCollider>().Select(b => b.bounds).ToArray();
            Assert.Equal(3, boxes.Length);
            Near(-halfW, boxes[0].min.x); Near(-1000f, boxes[0].max.x); Near(2f * NotchCamSize, boxes[0].size.y);
            Near(1000f, boxes[1].min.x); Near(halfW, boxes[1].max.x);
            Near(-1000f, boxes[2].min.x); Near(1000f, boxes[2].max.x);
            Near(-NotchCamSize, boxes[2].min.y); Near(-NotchCamSize + strip, boxes[2].max.y);
            Near(-20f, boxes[2].center.z);
            // A right anchor moves in by the half-width beyond 1024 and up over the strip; a loose object on
            // the left moves out by the same.
            var offset = corner.offset[MageAppAspectRatio.AspectOthers];
            Near(-94f - (halfW - 1024f), offset.x); Near(118f + strip, offset.y);
            Near(1024f - 94f, corner.transform.position.x);
            Near(-930f - (halfW - 1024f), loose.transform.position.x);
            Near(strip, loose.transform.position.y);
            Assert.Equal(new[] { "BCKG_IDLE_X" }, names);
            // The GUI camera's strip board: full width, the strip's height, on the bottom edge.
            var board = bounds.iPhoneXBoard.GetComponent<Renderer>().bounds;
            Near(2f * 768f * 2436f / 1125f, board.size.x);
            Near(94f * 768f / 562.5f, board.size.y);
            Near(-768f, board.min.y);
            Near(5000f, board.center.x);
            Assert.Equal(new Vector2(60f, 0f), widget.AlignmentOffset);
        }
    }

    // The drawing screen's letter between the camera's bottom and the GUI's home button, on the notched screen.
    (Transform letters, Transform anchor, Renderer letter, LetterAnchor la) LetterScene(float letterHeight, Camera cam)
    {
        var gui = Cam(5000f, 768f, false);
        var home = Obj("Home", null, 5000f - 768f * gui.aspect + 94f, 650f);
        Rend(home, 120f, 120f);
        var letters = Obj("Letters", null, 0f, 0f, 10f).transform;
        var anchor = Obj("LetterAnchor", letters);
        var plain = Obj("Plain", anchor.transform);
        var letter = Obj("A", plain.transform);
        letter.AddComponent<LetterData>().extraHeightAboveLetter = 100f;
        var la = anchor.AddComponent<LetterAnchor>();
        la.letterCamera = cam;
        la.guiCamera = gui;
        la.plainLetterPTr = plain.transform;
        la.allLettersPTr = letters;
        la.homeBtnObj = home;
        return (letters, anchor.transform, Rend(letter, 800f, letterHeight), la);
    }

    // Band: from the camera's bottom plus the 94 px strip (scaled to size 768) up to the home button's
    // bottom (590), less 50; a letter taller than that is scaled down to it and centred.
    [Fact]
    public void LetterSitsBetweenBottomAndHomeButtonScaledWhenTooTall()
    {
        EngineHost.SetScreenSize(2436, 1125);
        var cam = Cam(0f, 768f, true);
        var (letters, anchor, letter, la) = LetterScene(1400f, cam);
        EngineHost.Frame();

        la.UpdatePosition();

        float bottom = -768f + 94f * 768f / 562.5f, scale = (590f - bottom - 50f) / 1400f, halfW = 768f * 2436f / 1125f;
        Near(scale, letters.localScale.x);
        Near(scale, letters.localScale.y);
        Near(-halfW + 0.15f * 2f * halfW + 400f * scale, anchor.position.x);
        Near(0.5f * (590f + bottom), anchor.position.y);
        Near(-halfW + 0.15f * 2f * halfW, letter.bounds.min.x);
        Near(bottom + 25f, letter.bounds.min.y);
        Near(590f - 25f, letter.bounds.max.y);

        // The letter camera raised by 300: the band and the letter go up with it.
        cam.transform.position = new Vector3(0f, 300f, -1000f);
        letters.localScale = Vector3.one;
        la.UpdatePosition();
        Near(0.5f * (590f + bottom) + 300f, anchor.position.y);
    }

    // The example's main scene, on the game screen: at 19.5:9 the main camera takes its exception's size and the letter,
    // at the notched left anchor (0.15 of the width), sits between the camera's bottom strip and the home button, which
    // the notch's shifts move to its 4:3 place plus 60; at 4:3 the camera and the letter (left anchor 0.1) are fitted again.
    [Fact]
    public void MainSceneFitsCameraAndLetterToTheNotchedScreenAndRefitsThemAt4To3()
    {
        EngineHost.SetScreenSize(2436, 1125);
        MainScene.Load();
        MainScene.TapLetter(1);
        MainScene.PlayUntil(() => Object.FindObjectOfType<GameController>()?.letterPlainPTr.childCount > 0);
        Camera cam = Camera.main, gui = GameObject.Find("GUI Camera").GetComponent<Camera>();
        var home = GameObject.Find("04_button:home").GetComponent<Renderer>();
        var letter = Object.FindObjectOfType<GameController>().letterPlainPTr.GetChild(0).GetComponent<Renderer>();
        float HomeBottom() => cam.ViewportToWorldPoint(gui.WorldToViewportPoint(home.bounds.min)).y;
        float halfW = 538f * 2436f / 1125f;
        Assert.Equal(538f, cam.orthographicSize);
        Near(-1024f + 94f + 60f, home.transform.position.x - gui.transform.position.x);
        Near(-halfW + 0.15f * 2f * halfW, letter.bounds.min.x);
        Assert.InRange(letter.bounds.min.y, -538f + 94f * 538f / 562.5f, letter.bounds.max.y);
        Assert.InRange(letter.bounds.max.y, letter.bounds.min.y, HomeBottom());

        EngineHost.SetScreenSize(2048, 1536);
        EngineHost.Frame();

        Assert.Equal(768f, cam.orthographicSize);
        Near(-1024f + 0.1f * 2048f, letter.bounds.min.x);
        Assert.InRange(letter.bounds.min.y, -768f, letter.bounds.max.y);
        Assert.InRange(letter.bounds.max.y, letter.bounds.min.y, HomeBottom());
        Assert.Empty(EngineHost.exceptions);
    }

    // SuperCam2 frames a character above a bottom banner covering a quarter of the GUI view: size
    // extents.y / (1 - 0.25), centre moved down by 0.25 of it; it gets there in its duration and back.
    [Fact]
    public void SuperCam2ArrivesAtFramedBoundsAndReturnsToSavedState()
    {
        var cam = Cam(0f, 768f, true);
        var gui = Cam(5000f, 768f, false);
        var sc = cam.gameObject.AddComponent<SuperCam2>();
        sc.cam = cam;
        sc.uiCam = gui;
        var banner = Obj("Banner", null, 5000f, -768f + 192f);
        Rend(banner, 2048f, 384f);
        sc.objectsBannerDown.Add(banner);
        var pers = Obj("Pers", null, 400f, 200f);
        Rend(pers, 300f, 600f);
        EngineHost.Frame();
        var saved = sc.saveCam();

        SuperCam2.Instance.focuson(0.5f, 1f, 1f, false, false, 0f, 0f, 0f, 0f, pers);
        EngineHost.Run(0.4f);
        Assert.True(sc.flying);
        Assert.InRange(cam.orthographicSize, 400.5f, 768f);
        EngineHost.Run(0.2f);

        Assert.False(sc.flying);
        Assert.Equal(400f, cam.orthographicSize, 0.01f);
        Assert.Equal(new Vector3(400f, 200f - 0.25f * 400f, -1000f), cam.transform.position);

        sc.loadCam(saved, 0.5f);
        EngineHost.Run(0.6f);
        Assert.False(sc.flying);
        Assert.Equal(768f, cam.orthographicSize);
        Assert.Equal(new Vector3(0f, 0f, -1000f), cam.transform.position);
    }
}
