/*
 * Project-wide settings asset, loaded once from Resources and reached through the static instance
 * property. Package, store and debug flags live in PrjPlatformSettings. These are kept in a
 * dictionary per runtime platform, with a shared default, and activePlatformSettings picks the
 * entry for the running platform. Most flags have public getters and private setters over
 * serialized backing fields, and FullInspector attributes order them in the editor. The
 * cross-promo debug buttons delete cached server files and bundles.
 */
using System;
using System.Collections.Generic;
using FullInspector;
using RENNOVIA;
using RENNOVIA.Services.CrossPromotion;
using RENNOVIA.Services.DynamicLinks;
using UnityEngine;

public class PrjSettings : BaseScriptableObject<FullInspector.FullSerializerSerializer> {
  /// <summary>
  /// Serializable so the same type can be stored inside the asset, both as the default and as the
  /// dictionary values.
  /// </summary>
  [Serializable]
  public class PrjPlatformSettings {
    /// <summary>
    /// MemberwiseClone copies field values only, so any reference-type field would be shared with
    /// the source.
    /// </summary>
    public PrjPlatformSettings ShallowCopy() {
      return (PrjPlatformSettings)this.MemberwiseClone();
    }

    /// <summary>
    /// Unlike most flags here, appStore, usingFBA, usingFBDL and usingYAM have public setters.
    /// </summary>
    [ShowInInspector]
    [InspectorOrder(1.1)]
    public MageAppStore appStore {
      get => this._appStore;
      set => this._appStore = value;
    }

    /// <summary>
    /// The hidden backing field is what gets serialized; the property above is the inspector's view
    /// of it. A new object starts with std.
    /// </summary>
    [SerializeField]
    [InspectorOrder(1.0)]
    [InspectorHidePrimary]
    private MageAppStore _appStore = MageAppStore.std;


    [InspectorOrder(3.11)]
    [ShowInInspector]
    public bool usingPush {
      get => this._usingPush;
      private set => this._usingPush = value;
    }

    [SerializeField]
    [InspectorOrder(3.1)]
    [InspectorMargin(8)]
    [InspectorHeader("Mage packages")]
    [InspectorHidePrimary]
    private bool _usingPush;


    [InspectorOrder(3.21)]
    [ShowInInspector]
    [InspectorTooltip("MAGE_ADS - On/off Ads")]
    public bool usingAds {
      get => this._usingAds;
      private set => this._usingAds = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(3.2)]
    [SerializeField] 
    private bool _usingAds;


    [InspectorHeader("3rd party packages")]
    [InspectorMargin(8)]
    [InspectorName("using IAP")]
    [InspectorOrder(6.11)]
    [ShowInInspector]
    public bool usingIAP {
      get => this._usingIAP;
      private set => this._usingIAP = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.1)]
    [SerializeField] 
    private bool _usingIAP;


    [InspectorName("using Play Maker")]
    [InspectorOrder(6.21)]
    [ShowInInspector]
    public bool usingPlayMaker {
      get => this._usingPlayMaker;
      private set => this._usingPlayMaker = value;
    }

    /// <summary>
    /// Play Maker, Anima 2d and Uni 2d default to on in a new object; every other flag defaults to
    /// false.
    /// </summary>
    [InspectorHidePrimary]
    [InspectorOrder(6.2)]
    [SerializeField] 
    private bool _usingPlayMaker = true;


    [InspectorOrder(6.31)]
    [InspectorName("using Anima 2d")]
    [ShowInInspector]
    public bool usingAnima2d {
      get => this._usingAnima2d;
      private set => this._usingAnima2d = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.3)]
    [SerializeField]
    private bool _usingAnima2d = true;


    [InspectorOrder(6.41)]
    [InspectorName("using Uni 2d")]
    [ShowInInspector]
    public bool usingUni2d {
      get => this._usingUni2d;
      private set => this._usingUni2d = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.4)]
    [SerializeField]
    private bool _usingUni2d = true;


    [InspectorOrder(6.51)]
    [ShowInInspector]
    public bool usingGalleryScreenshot {
      get => this._usingGalleryScreenshot;
      private set => this._usingGalleryScreenshot = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.5)]
    [SerializeField]
    private bool _usingGalleryScreenshot;


    [InspectorOrder(6.71)]
    [InspectorName("using FireBase Analytics")]
    [ShowInInspector]
    public bool usingFBA {
      get => this._usingFBA;
      set => this._usingFBA = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.7)]
    [SerializeField]
    private bool _usingFBA;


    [InspectorOrder(6.81)]
    [InspectorName("using FireBase Dynamic Links")]
    [ShowInInspector]
    public bool usingFBDL {
      get => this._usingFBDL;
      set => this._usingFBDL = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.8)]
    [SerializeField]
    private bool _usingFBDL;


    /// <summary>
    /// usingYAM reads and writes _usingYAP. Stored data follows the field name, so renaming the
    /// field would drop saved values.
    /// </summary>
    [InspectorOrder(6.91)]
    [InspectorName("using AppMetrika")]
    [ShowInInspector]
    public bool usingYAM {
      get => this._usingYAP;
      set => this._usingYAP = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(6.9)]
    [SerializeField]
    private bool _usingYAP;


    [InspectorOrder(20.11)]
    [InspectorTooltip("MAGE_DEBUG - расширенный вывод сообщений в консоль")]
    [ShowInInspector]
    public bool mageDebug {
      get => this._mageDebug;
      private set => this._mageDebug = value;
    }

    [InspectorMargin(8)]
    [InspectorHeader("Debug settings")]
    [InspectorHidePrimary]
    [InspectorOrder(20.1)]
    [SerializeField]
    private bool _mageDebug;


    [InspectorName("IAP Debug")]
    [InspectorOrder(20.21)]
    [InspectorTooltip("MAGE_IAP_DEBUG - тестовый режим для проверки IAP")]
    [ShowInInspector]
    public bool iapDebug {
      get => this._iapDebug;
      private set => this._iapDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.2)]
    [SerializeField]
    private bool _iapDebug;


    [InspectorOrder(20.41)]
    [InspectorTooltip("MAGE_PUSH_DEBUG - тестовый режим для проверки push notification")]
    [ShowInInspector]
    public bool pushDebug {
      get => this._pushDebug;
      private set => this._pushDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.4)]
    [SerializeField]
    private bool _pushDebug;


    [InspectorOrder(20.51)]
    [InspectorTooltip("MAGE_FS_DEBUG - тестовый режим для проверки file starage")]
    [ShowInInspector]
    public bool fileStorageDebug {
      get => this._fileStorageDebug;
      private set => this._fileStorageDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.5)]
    [SerializeField] 
    private bool _fileStorageDebug;


    [InspectorName("TV Debug")]
    [InspectorOrder(20.61)]
    [InspectorTooltip("MAGE_TV_DEBUG - test mode for TV")]
    [ShowInInspector]
    public bool tvDebug {
      get => this._tvDebug;
      private set => this._tvDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.6)]
    [SerializeField] 
    private bool _tvDebug;


    [InspectorName("Prefs Debug")]
    [InspectorOrder(20.73)]
    [InspectorMargin(4)]
    [InspectorTooltip("MAGE_PREFS_DEBUG - test mode for local prefs")]
    [ShowInInspector]
    public bool prefsDebug {
      get => this._prefsDebug;
      private set => this._prefsDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.72)]
    [SerializeField] 
    private bool _prefsDebug;


    [InspectorName("Analytics Debug")]
    [InspectorOrder(20.73)]
    [InspectorMargin(4)]
    [InspectorTooltip("Log analytics. Works only in debug build.")]
    [ShowInInspector]
    public bool analyticsDebug {
      get => this._analyticsDebug;
      private set => this._analyticsDebug = value;
    }

    [InspectorHidePrimary]
    [InspectorOrder(20.73)]
    [SerializeField]
    private bool _analyticsDebug;

    /// <summary>
    /// A plain public field serialized directly. Through InspectorShowIf it also controls whether
    /// the three delete buttons below are shown.
    /// </summary>
    [InspectorName("CP Debug")]
    [InspectorOrder(20.8)]
    [InspectorMargin(4)]
    [InspectorTooltip("Test tools for cross promo")]
    [ShowInInspector]
    public bool cpDebug;

    /// <summary>
    /// Each button removes a cache downloaded from the server. A missing file is only logged.
    /// </summary>
    [InspectorName("Delete appsidentifiersstate.json")]
    [InspectorOrder(20.81)]
    [InspectorButton]
    [InspectorShowIf(nameof(cpDebug))]
    [InspectorTooltip("Удалить загруженный с сервера файл")]
    public void DeleteAppsIdentifiersState() {
      DeleteFile(AppsIdentifiersState.localUri);
    }

    [InspectorName("Delete crosspromostate.json")]
    [InspectorOrder(20.82)]
    [InspectorButton]
    [InspectorShowIf(nameof(cpDebug))]
    [InspectorTooltip("Удалить загруженный с сервера файл для текущего стора")]
    public void DeleteCrossPromoState() {
      DeleteFile(CrossPromoState.localUri);
    }

    [InspectorName("Delete cp bundles")]
    [InspectorOrder(20.83)]
    [InspectorButton]
    [InspectorShowIf(nameof(cpDebug))]
    [InspectorTooltip("Удалить загруженные с сервера бандлы для текущего стора")]
    public void DeleteCPBundles() {
      // Bundle deletion goes through CrossBundleManager rather than DeleteFile, so that manager
      // handles its logging and errors.
      CrossBundleManager.DeleteCachedBundles();
    }

    /// <summary>
    /// Deletes the file only if it exists and logs the outcome. Exceptions from the existence check
    /// or the delete are caught and logged instead of propagating to the inspector.
    /// </summary>
    void DeleteFile(string path) {
      // assetName is the outer class's constant, so these messages are tagged PrjSettings.
      string logTag = assetName;
      try {
        if (System.IO.File.Exists(path)) {
          System.IO.File.Delete(path);
          CrossLogger.LogInfoMsg(logTag, "Deleted file at ", path, ".");
        } else {
          CrossLogger.LogInfoMsg(logTag, "No file to delete at ", path, ".");
        }
      } catch(Exception ex) {
        CrossLogger.LogErrorMsg(logTag, "Failed to delete file:",ex.Message,". Path = ",path,".");
      }
    }   
  }

  /// <summary>
  /// Also used as the log tag for load and delete messages.
  /// </summary>
  private const string assetName = "PrjSettings";
  private const string subPath = "Settings/";

  /// <summary>
  /// Holds the loaded asset, or the fallback, for every later read of instance.
  /// </summary>
  private static PrjSettings _instance;

  /// <summary>
  /// Lazily loads the asset from Resources/Settings/PrjSettings. If loading throws, the error is
  /// logged and an empty in-memory instance is used instead, so later reads see defaults and its
  /// _platformSettings dictionary is null.
  /// </summary>
  public static PrjSettings instance {
    get {
      try {
        // Unity's overloaded == treats a destroyed asset as null, so a destroyed asset is loaded
        // again.
        if(_instance==null) {
          _instance = MgUnityHelper.CreateFromResources<PrjSettings>(subPath, assetName, ".asset");
        }
      } catch(Exception ex) {
        CrossLogger.LogErrorMsg(assetName, "Failed to load settings: ", ex.Message);
        // _instance is now non-null, so later reads reuse this fallback and never retry the load.
        _instance = CreateInstance<PrjSettings>();
      }
      return _instance;
    }
  }
  
  /// <summary>
  /// The parameter hides the class constant of the same name. Passing Ads gives Ads, an underscore,
  /// the running platform's string, an underscore, and the active appStore's string.
  /// </summary>
  public static string GetAssetNameToActivePlatform(string assetName) {
    var appStore = instance.activePlatformSettings.appStore;
    return assetName + "_" + MgUnityHelper.platform.ConvertToString() + "_" + appStore.ConvertToString();
  }
  
  /// <summary>
  /// Code outside this class can only read the brand property; a new object starts with MAGE.
  /// </summary>
  [SerializeField]
  [InspectorOrder(1.0)]
  [InspectorHidePrimary]
  MageAppBrand _brand = MageAppBrand.MAGE;

  [InspectorOrder(1.01)]
  [ShowInInspector]
  [NotSerialized]
  public string rennoviaVersion => "1.2.2";

  [InspectorOrder(1.1)]
  [ShowInInspector]
  public MageAppBrand brand {
    get => this._brand;
    private set => this._brand = value;
  }

  [InspectorOrder(1.2)]
  [ShowInInspector]
  [NotSerialized]
  public MageAppPlatform activeRuntimePlatform => MgUnityHelper.platform;


  /// <summary>
  /// Per-platform overrides; a platform without an entry gets _defaultSettings.
  /// </summary>
  [SerializeField]
  [InspectorOrder(2.0)]
  [InspectorHidePrimary]
  Dictionary<MageAppPlatform, PrjPlatformSettings> _platformSettings;

  /// <summary>
  /// Shown first in the inspector and non-null in a new object, which gives activePlatformSettings
  /// its fallback.
  /// </summary>
  [SerializeField]
  [InspectorOrder(0.05)]
  [InspectorHidePrimary]
  [InspectorMargin(16)]
  PrjPlatformSettings _defaultSettings = new PrjPlatformSettings();

  [InspectorOrder(2.1)]
  [InspectorHeader("Platform dependency settings")]
  [InspectorDivider]
  [InspectorMargin(16)]
  [ShowInInspector]
  public PrjPlatformSettings activePlatformSettings {
    // The default settings stand in when the running platform has no entry or the dictionary
    // was never deserialized.
    get {
      // When the dictionary is null, the result is _defaultSettings itself, not a copy, so writing
      // appStore through it changes the defaults.
      return (this._platformSettings == null ? this._defaultSettings : this._platformSettings.SafeGet(MgUnityHelper.platform, this._defaultSettings));
    }
    private set {
      // SafeSet adds a missing entry, so a set followed by a get works for any platform.
      this._platformSettings.SafeSet(MgUnityHelper.platform, value);
    }
  }


  /// <summary>
  /// Instances come from CreateInstance or asset loading, as in the instance getter, rather than
  /// from new.
  /// </summary>
  public PrjSettings() {
  }
}
