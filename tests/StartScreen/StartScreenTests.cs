using System.Collections.Generic;
using System.Linq;
using RENNOVIA.Services.CrossPromotion;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// The start screen's letter grid (the example's main scene).
public class StartScreenTests : GameTest
{
    static StartScreenController Ssc => Object.FindObjectOfType<StartScreenController>();
    static List<AlphabetsData.Letter> Letters => AlphabetsData.GetAlphabet(MageAppUILang.en).letters;

    // The grid's lines (content children named by number) and their items in slot order.
    static List<Transform> Lines() => Ssc.scrollViewCtrl.content.Cast<Transform>().Where(t => int.TryParse(t.name, out _)).ToList();
    static List<Transform> Items() => Lines().SelectMany(l => l.Cast<Transform>().Select(cell => cell.GetChild(0))).ToList();
    static float GridY => Ssc.scrollViewCtrl.content.anchoredPosition.y;

    static string[] DotsOn() => Ssc.upBtn.transform.parent.GetComponentsInChildren<LetterBlockNavigationBtn>(true)
        .Where(d => d.transform.Find("on").gameObject.activeSelf).Select(d => d.name).ToArray();

    static void Reload()
    {
        GameScreensSwitcher.LoadStartScreen();
        EngineHost.Run(4f);
    }

    // Screens: 4:3 (camera 768: 3 rows of 420 below the 120 margin), 16:9 (576: 2 rows), notched 2.17:1 (538: 2 rows).
    [Theory]
    [InlineData(2048, 1536, 3)]
    [InlineData(1920, 1080, 5)]
    [InlineData(2436, 1125, 5)]
    public void GridHoldsEveryLetterInThreeColumnsWithLocksAndBlocks(int width, int height, int blocks)
    {
        EngineHost.SetScreenSize(width, height);
        MainScene.Load();
        var ssc = Ssc;
        var lines = Lines();
        Assert.Equal(Enumerable.Range(1, 9).Select(i => i.ToString()), lines.Select(l => l.name));
        float cell = (3 * ssc.itemSize.x + 2 * ssc.distanceBetweenItems.x) / 3, row = ssc.itemSize.y + ssc.distanceBetweenItems.y;
        float firstY = Camera.main.orthographicSize - ssc.extraTopMargin - ssc.distanceBetweenItems.y - ssc.itemSize.y / 2;
        var items = Items();
        Assert.Equal(26, items.Count);
        for (int i = 1; i <= 26; i++)
        {
            var item = items[i - 1];
            Assert.Equal(i.ToString(), item.name);
            Assert.Equal(i, item.GetComponent<TouchOnLetter>().letterIndex);
            Assert.Equal(((i - 1) % 3 - 1) * cell, item.position.x, 1);
            Assert.Equal(firstY - (i - 1) / 3 * row, item.position.y, 1);
            Assert.NotNull(item.Find(Letters[i - 1].letter + "(Clone)"));
            Assert.NotNull(item.Find(Letters[i - 1].pers + "(Clone)/ACT_" + i));
            var lck = item.GetComponentInChildren<IAPUILetterLinkedLock>();
            Assert.Equal(i > FreeItemsDLCControl.NumberOfFreeItems, lck != null);
            if (lck != null) Assert.Equal(i, lck.letterIndex);
        }
        Assert.Equal(6, FreeItemsDLCControl.NumberOfFreeItems);
        var dots = ssc.upBtn.transform.parent.GetComponentsInChildren<LetterBlockNavigationBtn>(true);
        Assert.Equal(Enumerable.Range(1, blocks).Select(i => "Block_" + i), dots.OrderBy(d => d.blockIndex).Select(d => d.name));
        Assert.Equal(new[] { "Block_1" }, DotsOn());
        Assert.False(ssc.upBtn.activeSelf);
        Assert.True(ssc.downBtn.activeSelf);
        Assert.False(StartScreenController.lockTouch);
        // The first visit's pass: every character told its letter's state.
        Assert.False(GameProgress.NeedToGetLangProgress);
        Assert.Empty(Object.FindObjectsOfType<GetObjectDrawState>());
    }

    [Fact]
    public void SavedPaintingCountsAndTheGridOpensAtTheCurrentLetterWithNoLocksWhenAllIsUnlocked()
    {
        AppSettings.instance.customInApp.unlockAllContent = true;
        Painted(Letters[2].pers);
        MainScene.Load();
        Assert.Empty(Object.FindObjectsOfType<IAPUILetterLinkedLock>());
        Assert.Equal(new[] { 3 }, Enumerable.Range(1, 26).Where(GameProgress.GetLetterProgress));
        Assert.False(GameProgress.NeedToGetLangProgress);
        Assert.Equal(0f, GridY);

        // Letter 20 is in line 7: that line comes to the screen's middle; letter 26's line 9 would pass the end, so the
        // grid stops where its bottom meets the screen's (9 lines of 420 below the top margin: 3172 - 768).
        GameProgress.SetCurrentLetterIndex(20);
        Reload();
        Assert.Equal(0f, Lines()[6].position.y, 1);
        Assert.Equal(new[] { "Block_3" }, DotsOn());
        GameProgress.SetCurrentLetterIndex(26);
        Reload();
        Assert.Equal(2404f, GridY, 1);
    }

    [Fact]
    public void PromoIconsTakeTheirPlacesAndTheLettersMoveOn()
    {
        // Sorted, the duplicate dropped, 40 past the end of 26 letters and 2 icons dropped: icons in slots 4 and 11.
        Scenes.PromoConfig("11,4,4,40");
        MainScene.Load();
        var items = Items();
        Assert.Equal(28, items.Count);
        Assert.Equal(10, Lines().Count);
        Assert.NotNull(items[3].Find("promo_shapes"));
        Assert.NotNull(items[10].Find("promo_numbers"));
        var letters = items.Select(i => i.GetComponent<TouchOnLetter>()?.letterIndex ?? 0).ToArray();
        Assert.Equal(new[] { 1, 2, 3, 0, 4, 5, 6, 7, 8, 9, 0, 10 }, letters.Take(12));
        Assert.Equal(26, letters[27]);
        Assert.NotNull(items[27].Find(Letters[25].pers + "(Clone)/ACT_26"));
        Assert.Equal(4, Ssc.upBtn.transform.parent.GetComponentsInChildren<LetterBlockNavigationBtn>(true).Length);
        // The icon on screen plays (its idle at least every 6 s); the one below the screen (line 4) is stopped.
        var shown = items[3].Find("promo_shapes").GetComponent<Animation>();
        var below = items[10].Find("promo_numbers").GetComponent<Animation>();
        bool played = false;
        for (int f = 0; f < 6 * 30; f++, EngineHost.Frame()) { played |= shown.isPlaying; Assert.False(below.isPlaying); }
        Assert.True(played);

        // One place for two apps: the first app takes it, the other icon is not shown.
        Scenes.PromoConfig("4");
        Reload();
        items = Items();
        Assert.Equal(27, items.Count);
        Assert.NotNull(items[3].Find("promo_shapes"));
        Assert.Equal(4, items[4].GetComponent<TouchOnLetter>().letterIndex);
        Assert.DoesNotContain(Object.FindObjectsOfType<PromoIconCopy>(), i => i.name == "promo_numbers");
    }

    [Fact]
    public void ButtonsDotsAndDragMoveTheGridBetweenBlocks()
    {
        MainScene.Load();
        var ssc = Ssc;
        GameObject Dot(int n) => ssc.upBtn.transform.parent.Find("Block_" + n).gameObject;

        // Down (a second tap while the grid moves is ignored): block 2 starts at line 4, three lines of 420 below.
        Assert.True(MouseEmulator.TapCollider(ssc.downBtn));
        EngineHost.Frame();
        Assert.True(StartScreenController.lockTouch);
        MouseEmulator.TapCollider(ssc.downBtn);
        MouseEmulator.TapCollider(GameObject.Find("InfoBtn")); // OpenStartScreenUIView: no view while the grid is locked
        EngineHost.Run(1f);
        Assert.Equal(MageAppUIViewMode.None, GlobalSingletonBehaviour<AppState>.instance.uiViewMode);
        Assert.Equal(1260f, GridY, 1);
        Assert.Equal(new[] { "Block_2" }, DotsOn());
        Assert.True(ssc.upBtn.activeSelf && ssc.downBtn.activeSelf);
        Assert.False(StartScreenController.lockTouch);

        // The third block's dot: its line 7 would pass the end, so the grid stops at the bottom.
        Assert.True(MouseEmulator.TapCollider(Dot(3)));
        EngineHost.Run(1f);
        Assert.Equal(2404f, GridY, 1);
        Assert.Equal(new[] { "Block_3" }, DotsOn());
        Assert.False(ssc.downBtn.activeSelf);

        // Up, then a drag while the grid moves: the tween stops, the touch lock goes, the grid stays where the finger
        // left it (near the top: the first block's dot).
        Assert.True(MouseEmulator.TapCollider(ssc.upBtn));
        EngineHost.Frame();
        EngineHost.Frame();
        Assert.True(ssc.scrollViewCtrl.BeginDrag());
        Assert.False(StartScreenController.lockTouch);
        Assert.InRange(GridY, 1261f, 2400f);
        ssc.scrollViewCtrl.Drag(new Vector2(0f, 100f - GridY));
        ssc.scrollViewCtrl.EndDrag();
        EngineHost.Run(1f);
        Assert.Equal(100f, GridY, 1);
        Assert.Equal(new[] { "Block_1" }, DotsOn());
        Assert.False(ssc.upBtn.activeSelf);

        // The info view (now it opens) stops the grid's drag until it closes.
        Assert.True(MouseEmulator.TapCollider(GameObject.Find("InfoBtn")));
        EngineHost.Frame();
        Assert.False(ssc.scrollViewCtrl.BeginDrag());
        Assert.True(MouseEmulator.TapCollider(GameObject.Find("CloseInfo")));
        EngineHost.Frame();
        Assert.True(ssc.scrollViewCtrl.BeginDrag());
    }

    [Fact]
    public void AfterTheLastLetterTheStartScreenCelebratesThenUnlocks()
    {
        AppSettings.instance.customInApp.unlockAllContent = true;
        for (int i = 0; i < 25; i++) Painted(Letters[i].pers);
        MainScene.Load();
        MainScene.TapLetter(26);
        MainScene.PlayUntil(() => Object.FindObjectsOfType<SpriteGUIWidget>().Any(w => w.name.Contains("arrow") && w.gameObject.activeInHierarchy));
        Assert.True(GameProgress.GetLetterProgress(26));
        MainScene.Tap("arrow");

        HashSet<string> clips = new HashSet<string>(), bounced = new HashSet<string>();
        float lowest = 0f, unlockedAt = -1f, start = -1f;
        for (int f = 0; f < 30 * 20 && unlockedAt < 0f; f++)
        {
            EngineHost.Frame();
            var ssc = Ssc;
            if (ssc == null || !ssc.isActiveAndEnabled) continue;
            if (start < 0f) start = Time.time;
            foreach (var a in Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying && a.clip != null)) clips.Add(a.clip.name);
            bounced.UnionWith(Items().Where(i => i.GetComponent<Animation>()?.IsPlaying("LETTER_BOUNCE") == true).Select(i => i.name));
            lowest = Mathf.Max(lowest, GridY);
            if (!StartScreenController.lockTouch) unlockedAt = Time.time;
        }
        Assert.Subset(clips, new HashSet<string> { "MAIN_END_1", "WIN_1", "MAIN_END_2" });
        Assert.NotNull(GameObject.Find("Firework(Clone)"));
        Assert.Equal(26, bounced.Count);
        Assert.InRange(lowest, 2404f, 2600f); // to the end (with the ease's overshoot)
        // MAIN_END_2 starts 6.5 s in (MAIN_END_1's 6 s, WIN_1 ends a second before it, then 1.5 s); the screen unlocks after
        // it and half a second more (the grid returns to letter 26's place, the end, at once).
        Assert.InRange(unlockedAt - start, 11.4f, 12f);
        Assert.All(Items(), i => Assert.Null(i.GetComponent<Animation>()));
        Assert.False(StartScreenController.showGameFinalEffect);
    }

    // A number of the alphabet goes into the pool under its language, where the next load finds it.
    [Fact]
    public void APooledNumberIsLoadedOnceAndFoundUnderItsLanguage()
    {
        var first = AlphabetsData.GetLetter(1);
        first.letter = "1";
        EngineHost.RegisterResource("Letters/Plain/uni/" + first.uni, new GameObject(first.uni));
        var pool = new GameObject("LetterPool").transform;
        var one = PrefabLoader.LoadPlainLetterPrefab(1, pool);
        Assert.Same(one.transform, pool.Find("en/1"));
        Assert.Same(one, PrefabLoader.LoadPlainLetterPrefab(1, pool));
    }
}
