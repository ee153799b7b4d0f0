// Stand-in for the studio's app framework: its app-wide enums and effect parameter types.
using System;

// Names are the language codes used in paths and prefs keys; `ko` and after form the "ko+" group.
public enum MageAppUILang
{
    none, @default, en, ru, de, fr, es, it, pt, nl, sv, da, no, fi, pl, tr, zh, ko, ja
}

[Flags]
public enum MageAppUIViewMode
{
    None = 0, DummyView = 1, InAppView = 2, BuyFullVersionView = 4, ReviewView = 8, SceneObjectView = 16
}

public enum MageAppType { free, freemium, paid }

// std = "the store of the running platform" (see MgUnityExtension.AutoDetect).
public enum MageAppStore { std, apple, google, amazon }

public enum MageAppPlatform { ios, android, osx }

public enum MageAppBrand { MAGE }

public enum MageAppStorageServices { OVH }

public enum MageAppAspectRatio { Aspect4by3, Aspect3by2, Aspect16by10, Aspect16by9, Aspect19by9, AspectOthers }

namespace Mage.Effects
{
    // Screen fading: seconds to go from clear to dark (and back).
    [Serializable]
    public class FadingParams
    {
        public float fadingTime = 0.5f;
    }

    // Dimmed background behind a modal view (parental gate, promo banner).
    [Serializable]
    public class BackScreenParams { }
}
