using UnityEngine;
using Xunit;
using L = MageAppUILang;

// GameProgress: the start screen's pass (one RegisterLetterState per letter, from GetObjectDrawState),
// the letters the game screen completes, and the current letter per language (prefs currentLetter_<lang>).
public class GameProgressTests : GameTest
{
    // A character as the start screen holds it: one colouring zone, saved under SavedTextures/Pers<i>/zone.
    static ContourDrawable Pers(int i)
    {
        var pers = new GameObject("Pers" + i);
        new GameObject("zone", typeof(ContourDrawable)).transform.parent = pers.transform;
        return pers.GetComponentInChildren<ContourDrawable>();
    }

    [Fact]
    public void ThePassOverSavedPaintingsFinishesAfterOneCallPerLetterAndOnlyThenCanTheLastLetterComplete()
    {
        for (int i = 1; i <= 26; i++) if (i != 2) Pers(i).Paint(new Color32(200, 0, 0, 255), 0.5f);
        Restart();
        int finished = 0;
        GameProgress.FinishGettingLangProgressEvent += () => finished++;
        Assert.True(GameProgress.NeedToGetLangProgress);
        Assert.True(GameProgress.IsEmpty);
        GameProgress.RegisterLetterState(0, true);      // outside the alphabet: neither kept nor counted
        GameProgress.RegisterLetterState(27, true);
        for (int i = 1; i <= 26; i++)
        {
            var probe = Pers(i).transform.parent.gameObject.AddComponent<GetObjectDrawState>();
            probe.letterIndex = i;
            probe.delayInFrames = i == 26 ? 30 : 3 + i % 8;
        }
        EngineHost.Run(0.5f);
        Assert.True(GameProgress.NeedToGetLangProgress);
        Assert.Equal(0, finished);
        EngineHost.Run(1f);
        Assert.False(GameProgress.NeedToGetLangProgress);
        Assert.Equal(1, finished);
        // Progress loaded by the pass never counts as just finishing the alphabet.
        Assert.False(GameProgress.CompletedLastLetter);
        Assert.False(GameProgress.IsEmpty);
        Assert.True(GameProgress.GetLetterProgress(1));
        Assert.False(GameProgress.GetLetterProgress(2));
        Assert.True(GameProgress.GetLetterProgress(26));
        Assert.False(GameProgress.GetLetterProgress(27));

        // Russian has its own progress and its own pass; English is kept apart.
        AppState.instance.SwitchLang(L.ru);
        Assert.True(GameProgress.NeedToGetLangProgress);
        Assert.True(GameProgress.IsEmpty);
        Assert.False(GameProgress.GetLetterProgress(1));
        AppState.instance.SwitchLang(L.en);
        Assert.False(GameProgress.NeedToGetLangProgress);

        // The game screen completes the missing letter: the flag is read once.
        GameProgress.RegisterLetterState(1, true);
        Assert.False(GameProgress.CompletedLastLetter);
        GameProgress.RegisterLetterState(2, true);
        Assert.True(GameProgress.CompletedLastLetter);
        Assert.False(GameProgress.CompletedLastLetter);
        GameProgress.RegisterLetterState(2, true);
        Assert.False(GameProgress.CompletedLastLetter);
    }
}
