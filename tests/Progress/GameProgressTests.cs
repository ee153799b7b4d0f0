using Xunit;
using L = MageAppUILang;

// GameProgress: the start screen's pass (one RegisterLetterState per letter, from GetObjectDrawState),
// the letters the game screen completes, and the current letter per language (prefs currentLetter_<lang>).
public class GameProgressTests : GameTest
{
    [Fact]
    public void OnePassOfOneCallPerLetterFinishesTheLanguageAndOnlyThenCanTheLastLetterComplete()
    {
        int finished = 0;
        GameProgress.FinishGettingLangProgressEvent += () => finished++;
        Assert.True(GameProgress.NeedToGetLangProgress);
        Assert.True(GameProgress.IsEmpty);
        GameProgress.RegisterLetterState(0, true);      // outside the alphabet: neither kept nor counted
        GameProgress.RegisterLetterState(27, true);
        for (int i = 1; i <= 25; i++) GameProgress.RegisterLetterState(i, i != 2);
        Assert.True(GameProgress.NeedToGetLangProgress);
        Assert.Equal(0, finished);
        // Progress loaded by the pass never counts as just finishing the alphabet.
        GameProgress.RegisterLetterState(26, true);
        Assert.False(GameProgress.NeedToGetLangProgress);
        Assert.Equal(1, finished);
        Assert.False(GameProgress.CompletedLastLetter);
        Assert.False(GameProgress.IsEmpty);
        Assert.True(GameProgress.GetLetterProgress(1));
        Assert.False(GameProgress.GetLetterProgress(2));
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

    [Fact]
    public void CurrentLetterIsKeptPerLanguageAcrossARestart()
    {
        Assert.Equal(1, GameProgress.GetCurrentLetterIndex());
        GameProgress.SetCurrentLetterIndex(3);
        AppState.instance.SwitchLang(L.ru);
        Assert.Equal(1, GameProgress.GetCurrentLetterIndex());
        GameProgress.SetCurrentLetterIndex(5);
        MgLocalPrefsWrapper.TriggerSaveToFile();   // the game screen switcher saves at each screen load
        Restart();
        Assert.Equal(L.ru, AppStateProxy.CurrentLang);
        Assert.Equal(5, GameProgress.GetCurrentLetterIndex());
        AppState.instance.SwitchLang(L.en);
        Assert.Equal(3, GameProgress.GetCurrentLetterIndex());
        Assert.Equal(3, MgLocalPrefsWrapper.GetInt("currentLetter_en", 0));
    }
}
