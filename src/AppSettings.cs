/*
 * Holds the app-wide configuration as one asset edited through FullInspector, split into nested
 * settings classes for app identity, scenes, services, UI, effects and per-project systems. A
 * lazily created static instance loads the asset from Resources under a platform-specific name,
 * and falls back to a blank instance if loading throws. AppInformation keys most identity values
 * by MageAppType (product name, bundle version, bundle ids, Google values, split binary) and reads
 * or writes the entry for its serialized active app type, so changing that one value switches all
 * of them together. Several nested classes reach back through AppSettings.instance, so their
 * results depend on that singleton.
 */
using System;
using System.Collections.Generic;
using RENNOVIA.FileStorage;
using RENNOVIA.Services.CrossPromotion;
using Mage;
using Mage.Effects;
using FullInspector;
using UnityEngine;

/// <summary>
/// Serialized through FullInspector's Full Serializer backend, which is what lets the Dictionary
/// fields below persist in the asset; Unity's own serializer does not store dictionaries.
/// </summary>
public class AppSettings : BaseScriptableObject<FullSerializerSerializer>
{
    #region другие настройки: File Storage, Effects и т.п.

    #region App Info

    /// <summary>
    /// Identity data for the build; pns and most AppInformation members resolve against its
    /// activeAppType.
    /// </summary>
    [InspectorCategory("App Info")]
	[InspectorMargin(16)]
	[InspectorHeader("Параметры Application")]
	[InspectorOrder(1)]
	[ShowInInspector]
	public AppInformation appInfo;

    #endregion App Info

    #region Scene

    [InspectorHeader("Конфигурация сцен")]
    [InspectorMargin(20)]
    [InspectorDivider]
    [InspectorTooltip("Параметры конфигурации сцен")]
    [ShowInInspector]
    [InspectorCategory("Scene")]
    [InspectorOrder(50)]
    public SceneSettings scene;
    /// <summary>
    /// Obsolete alias that returns the same object as scene, so edits made through either name
    /// reach the serialized field; the same pattern repeats for IAP, UI and Effect below.
    /// </summary>
    [Obsolete("use field: scene")]
    [InspectorHidePrimary]
    public SceneSettings Scene {
        get { return scene; }
    }

    #endregion Scene

    #region Services

    #region PushNotificationService

    /// <summary>
    /// One PNSSettings per app type; the primary field is hidden and edited through pnsList
    /// instead.
    /// </summary>
    [InspectorHidePrimary]
    [SerializeField]
    Dictionary<MageAppType, PNSSettings> _pnsList;
    /// <summary>
    /// Uses the plain indexer with the active app type, so a null dictionary or a missing entry for
    /// that type throws instead of yielding a default.
    /// </summary>
    public PNSSettings pns { get { return _pnsList[appInfo.activeAppType]; } }
    /// <summary>
    /// Same dictionary as _pnsList; the setter is private, so outside code can change the entries
    /// but cannot swap the dictionary.
    /// </summary>
    [InspectorCategory("Services")]
    [InspectorHeader("Push Notification Service")]
    [InspectorOrder(10)]
    [InspectorMargin(20)]
    [InspectorName("PNSList")]
    [ShowInInspector]
    public Dictionary<MageAppType, PNSSettings> pnsList {
        get { return _pnsList; }
        private set { _pnsList = value; }
    }

    #endregion PushNotificationService

    #region AppMetrica

    [InspectorCategory("Services")]
    [ShowInInspector]
    [InspectorHeader("AppMetrika")]
    [InspectorOrder(30)]
    [InspectorMargin(20)]
    public AppMetrikaSettings appMetrikaSettings;

    #endregion AppMetrica

    #region FileStorage

    [ShowInInspector]
    [InspectorCategory("Services")]
    [InspectorOrder(40)]
    [InspectorMargin(20)]
    [InspectorHeader("File storage services")]
    public FileStorageSettings FileStorage;

    #endregion FileStorage

    #region FireBase

    [InspectorCategory("Services")]
    [InspectorOrder(20)]
    [InspectorHeader("FireBase")]
    [InspectorMargin(20)]
    [ShowInInspector]
    public FireBaseSettings fireBaseSettings;

    #endregion FireBase

    #region IAP

    /// <summary>
    /// InspectorOrder sorts within a category, so under Services the IAP block (1) comes before
    /// push notifications (10), FireBase (20), AppMetrica (30), file storage (40) and promo (50),
    /// whatever the source order.
    /// </summary>
    [InspectorHeader("IAP: in-app purchases")]
	[InspectorMargin(20)]
	[InspectorName("IAP")]
	[InspectorCategory("Services")]
	[InspectorOrder(1)]
	[ShowInInspector]
	public IAPSettings iap;
    [Obsolete("use field: iap")]
    [InspectorHidePrimary]
    public IAPSettings IAP {
        get { return iap; }
    }

    #endregion IAP

    #region CrossPromoter

    [ShowInInspector]
    [InspectorOrder(50)]
    [InspectorCategory("Services")]
    [InspectorName("Promo")]
    [InspectorHeader("Cross promotion")]
    [InspectorMargin(20)]
    public PromoSettings promo;

    #endregion CrossPromoter

	#endregion Services

	#region UI

	[InspectorMargin(20)]
	[InspectorHeader("Параметры UI: язык, Resources, UIView")]
	[InspectorName("UI")]
	[InspectorCategory("UI")]
	[InspectorOrder(30)]
	[ShowInInspector]
	public UISettings ui;
    [Obsolete("use field: ui")]
    [InspectorHidePrimary]
    public UISettings UI {
        get { return ui; }
    }

    #endregion UI && UIEffects

    #region Effect

    /// <summary>
    /// Order 30.1 places the effects block right after the UI block (30) inside the UI category.
    /// </summary>
    [ShowInInspector]
    [InspectorMargin(20)]
    [InspectorOrder(30.1)]
    [InspectorHeader("Параметры Effects: fading")]
    [InspectorCategory("UI")]
    public EffectSettings effect;
    [Obsolete("use field: effect")]
    [InspectorHidePrimary]
    public EffectSettings Effect {
        get { return effect; }
    }

    #endregion Effect

    #endregion другие настройки: File Storage, Effects и т.п.

    #region flags & settings to customer projects: Rate System, Free Item System, etc.

    /// <summary>
    /// Order 1000 pushes the Custom DLC category after the app, service and UI sections; the
    /// productionBuild switch of this object clears test flags in freeItems, gameplayDLC and rate
    /// below.
    /// </summary>
    [InspectorMargin(16)]
    [InspectorCategory("Custom DLC")]
    [ShowInInspector]
    [InspectorOrder(1000)]
    [InspectorName("Custom DLC")]
    [InspectorHeader("Параметры загрузчика собственной информации приложения")]
    public CustomDLCSettings customDLC;

    [InspectorMargin(20)]
    [InspectorHeader("Параметры работы системы подсчета количества открытого контента")]
    [ShowInInspector]
    [InspectorCategory("Custom DLC")]
    [InspectorName("Free items")]
    public FreeItemsSettings freeItems;

    [InspectorMargin(20)]
    [ShowInInspector]
    [InspectorName("Gameplay")]
    [InspectorHeader("Другие параметры приложения")]
    [InspectorCategory("Custom DLC")]
    public GameplaySettings gameplayDLC;

    [InspectorName("Rate system")]
    [ShowInInspector]
    [InspectorMargin(20)]
    [InspectorHeader("Параметры работы системы мотивации пользователя на выставление оценок")]
    [InspectorCategory("Custom DLC")]
    public RateSystemSettings rate;

    #endregion flags & settings to customer projects: Rate System

    #region flags & settings to customer projects: Esc Button, In-App Purchase handler

    /// <summary>
    /// Order 1100 places the Custom UI category after Custom DLC.
    /// </summary>
    [InspectorMargin(16)]
    [ShowInInspector]
    [InspectorName("Android escape button")]
    [InspectorHeader("Параметры обработчика кнопки Escape на устройствах Android")]
    [InspectorOrder(1100)]
    [InspectorCategory("Custom UI")]
    public EscBtnProcessorSettings escapeBtn;

    [InspectorCategory("Custom UI")]
    [InspectorHeader("Дополнительные параметры работы встроенных покупок")]
    [InspectorName("In-App Purchases")]
    public CustomInAppSettings customInApp;

    #endregion flags & settings to customer projects: Esc Button, In-App Purchase handler

    #region AppSettings default
    #region constant

    const string appConfigFolderPath = "Assets/AppConfig/";
    /// <summary>
    /// Base asset name; assetFullName passes it through PrjSettings to get the name for the active
    /// platform.
    /// </summary>
    const string assetName = "AppSettings";
    /// <summary>
    /// Resources subfolder that instance loads the asset from.
    /// </summary>
    const string subPath = "Settings/";
    /// <summary>
    /// Matches a string made only of digits and dots, such as 1.2.3.4.
    /// </summary>
    const string bundleVersionPattern = @"^([\d\.]+)$";

    #endregion constant

    #region Nested class AppInformation

    /// <summary>
    /// Identity of the app for the active app type; most values live in dictionaries keyed by
    /// MageAppType, and the properties read or write only the entry for _activeAppType.
    /// </summary>
    [Serializable]
    public class AppInformation
    {
        #region constructor

        public AppInformation() { }

        #endregion constructor

        #region 1. CompanyName

        [ShowInInspector]
        [InspectorOrder(1.1)]
        public string companyName {
            // Returns a constant and has no setter, so the inspector shows it without a way to
            // edit it.
            get { return "Example Studio Ltd."; }
        }

        #endregion 1. CompanyName

        #region 1. ProductName

        [InspectorHidePrimary]
        [InspectorOrder(1.1)]
        [SerializeField]
        Dictionary<MageAppType, string> _productNames;
        [ShowInInspector]
        [InspectorOrder(1.11)]
        public string productName {
            get {
                // The dictionary is created on first use because it can come back null from the
                // asset; the getter therefore changes state, and SafeGet is given a fallback for a
                // missing active type.
                if(_productNames == null) _productNames = new Dictionary<MageAppType, string>();
                return _productNames.SafeGet(_activeAppType, "dummy");
            }
            set {
                if(_productNames == null) _productNames = new Dictionary<MageAppType, string>();
                _productNames.SafeSet(_activeAppType, value);
            }
        }

        #endregion 1. ProductName

        #region 2. BundleVersion

        #region activeAppType

        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(1.2)]
        private MageAppType _activeAppType = MageAppType.paid;
        [InspectorMargin(12)]
        [InspectorOrder(1.21)]
        [ShowInInspector]
        public MageAppType activeAppType {
            get { return _activeAppType; }
            private set {
                _activeAppType = value;
            }
        }

        #endregion activeAppType

        private Version GetVersion(string ver) {
            return MgCommonUtils.GetAppVersion(ver);
        }

        private int GetBundleCode(Version version) {
            return MgCommonUtils.GetAppBundleCode(version);
        }

        public int assetBundleCode {
            get {
                if(_bundleVersions == null) _bundleVersions = new Dictionary<MageAppType, string>();
                int code = MgCommonUtils.GetAssetBundleCode(GetVersion(_bundleVersions.SafeGet(_activeAppType, "1.0.0.0")));
                return code;
            }
        }
        /// <summary>
        /// Per-type version strings; the bundleVersion setter stores them reformatted to four
        /// components.
        /// </summary>
        [InspectorHidePrimary]
        [InspectorOrder(1.3)]
        [SerializeField]
        Dictionary<MageAppType, string> _bundleVersions;
        [ShowInInspector]
        [InspectorOrder(1.31)]
        public string bundleVersion
        {
            get {
                if(_bundleVersions == null) _bundleVersions = new Dictionary<MageAppType, string>();
                return _bundleVersions.SafeGet(_activeAppType, "1.0.0.0");
            }
            // Parses the input and stores Version.ToString(4), which writes
            // major.minor.build.revision and throws if the parsed Version leaves build or revision
            // undefined; only the active type's entry changes.
            private set {
                if(_bundleVersions == null) _bundleVersions = new Dictionary<MageAppType, string>();

                Version _version = GetVersion(value);
                string strVer = _version.ToString(4);
                _bundleVersions.SafeSet(_activeAppType, strVer);
            }
        }

        /// <summary>
        /// Goes through the private bundleVersion setter, so the new value is parsed and normalized
        /// for the active app type only.
        /// </summary>
        public void UpdateBuildVersion(string newVersion, bool updatePlayerSetings = true) {
            bundleVersion = newVersion;
        }

        #endregion 2. BundleVersion

        #region 2. PrerenderedIcon

        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(2.1)]
        bool _prerenderedIcon = true;
        [InspectorDivider]
        [ShowInInspector]
        [InspectorOrder(2.11)]
        [InspectorMargin(12)]
        public bool prerenderedIcon {
            get { return _prerenderedIcon; }
            private set { _prerenderedIcon = value; }
        }

        #endregion 2. PrerenderedIcon

        #region 3. BundleID

        /// <summary>
        /// Replaces _shortBundleIds with one entry for each of freemium, paid and free, which are
        /// exactly the keys the lazy getters below index; callers run it only when the dictionary
        /// is null, so stored values are never overwritten.
        /// </summary>
        void __InitShortBundlesId() {
            _shortBundleIds = new Dictionary<MageAppType, string>()
            {
                {MageAppType.freemium, "dummy"+MageAppType.freemium.ConvertToString()},
                {MageAppType.paid, "dummy" + MageAppType.paid.ConvertToString()},
                {MageAppType.free, "dummy" + MageAppType.free.ConvertToString()}
            };
        }

        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(2.3)]
        Dictionary<MageAppType, string> _shortBundleIds;
        /// <summary>
        /// ShortBundleId is any word or words unified with dot.
        /// </summary>
        [ShowInInspector]
        [InspectorOrder(2.31)]
        [InspectorDivider]
        [InspectorMargin(8)]
        public string shortBundleId {
            // Unlike the full and lite getters below, this one skips the lazy init, so it throws
            // when _shortBundleIds is null or lacks the active type.
            get { return _shortBundleIds[activeAppType]; }
            private set { _shortBundleIds[activeAppType] = value; }
        }

        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(2.35)]
        Dictionary<MageAppType, string> _prefixBundleId;
        [ShowInInspector]
        [InspectorOrder(2.36)]
        public string prefixBundleId
        {
            // Plain indexing: a null dictionary or missing active type throws, and nothing here
            // creates _prefixBundleId.
            get { return _prefixBundleId[activeAppType]; }
                private set
            {
                _prefixBundleId[activeAppType] = value;
            }
        }

        /// <summary>
        /// Same throwing lookup as prefixBundleId, but for any app type rather than the active one.
        /// </summary>
        public string GetPrefixBundleId(MageAppType appType)
        {
            return _prefixBundleId[appType];
        }

        /// <summary>
        /// Invariant-culture lowering, so the result does not change with the device locale.
        /// </summary>
        public string GetLowerInvariantPrefixBundleId()
        {
            return _prefixBundleId[activeAppType].ToLowerInvariant();
        }

        /// <summary>
        /// Set at most once, through UpdateAppTag.
        /// </summary>
        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(2.42)]
        string _appTag;

        /// <summary>
        /// Computed from prefix and short id, not stored; e.g. prefix "com.x" with short id "game"
        /// gives "com.x.game", and an empty short id gives the wildcard "com.x.*".
        /// </summary>
        [InspectorOrder(2.4)]
        [InspectorDivider]
        [InspectorTooltip("!C BundleIdentifier = prefixBundleId + shortBundleId")]
        [InspectorHeader("Application Bundle Identifier:")]
        [InspectorMargin(12)]
        [NotSerialized]
        [ShowInInspector]
        [InspectorIndent]
        public string bundleIdentifier {
            get {
                var _shortBundleId = shortBundleId;
                var result = !string.IsNullOrEmpty(_shortBundleId) ? prefixBundleId + "." + _shortBundleId : prefixBundleId + ".*";
                return result;
            }
        }

        [ShowInInspector]
        [InspectorIndent]
        [InspectorOrder(2.425)]
        [NotSerialized]
        [InspectorHeader("Application tag")]
        public string appTag
        {
            get { return _appTag; }
            private set { _appTag = value; }
        }

        /// <summary>
        /// Keeps the first non-empty tag: with _appTag empty, UpdateAppTag("a") stores "a", and a
        /// later UpdateAppTag("b") is ignored; null or empty input never changes anything.
        /// </summary>
        public void UpdateAppTag(string tag)
        {
            if (string.IsNullOrEmpty(tag)) return;
            if (!string.IsNullOrEmpty(_appTag)) return;
            _appTag = tag;
        }

        /// <summary>
        /// Same join as bundleIdentifier for any app type; a null short-id dictionary or a missing
        /// entry yields the ".*" wildcard, while a missing prefix still throws from
        /// GetPrefixBundleId.
        /// </summary>
        public string GetBundleIdentifier(MageAppType appType) {
            if(_shortBundleIds == null) {
                return GetPrefixBundleId(appType) + ".*";
            }
            var _shortBundleId = _shortBundleIds.SafeGet(appType, string.Empty);
            var result = !string.IsNullOrEmpty(_shortBundleId) ? GetPrefixBundleId(appType) + "." + _shortBundleId : GetPrefixBundleId(appType) + ".*";
            return result;
        }

        [InspectorHidePrimary]
        [InspectorOrder(3.1)]
        [SerializeField]
        Dictionary<MageAppType, string> _appIds;

        [InspectorIndent]
        [InspectorOrder(3.11)]
        [InspectorDivider]
        [InspectorTooltip("App ID приложения используется при поиске в AppStore, etc.")]
        [InspectorHeader("Application ID:")]
        [InspectorMargin(12)]
        [ShowInInspector]
        public string appId {
            // Mirrors bundleIdentifier; the empty setter discards anything assigned, so the
            // inspector field cannot change it.
            get { return bundleIdentifier; }
            private set { }
        }

        /// <summary>
        /// Same value as appId, and so as bundleIdentifier.
        /// </summary>
        public string appUrlScheme {
            get { return appId; }
        }

        /// <summary>
        /// Cached on first read and never cleared, so a later change to _activeAppType is not
        /// reflected in activeAppTypeStr.
        /// </summary>
        private string _activeAppTypeStr;
        public string activeAppTypeStr {
            get {
                if (_activeAppTypeStr == null) _activeAppTypeStr = _activeAppType.ConvertToString();
                return _activeAppTypeStr;
            }
        }

        #endregion 3. BundleID

        #region lite-full model for AppID

        /// <summary>
        /// When on (the default), fullVersionAppId points at the paid edition even for a freemium
        /// build.
        /// </summary>
        [InspectorHidePrimary]
        [SerializeField]
        [InspectorOrder(3.15)]
        bool _usingLiteFullModel = true;
        [InspectorDivider]
        [InspectorMargin(12)]
        [InspectorName("Using Lite-Full Model")]
        [InspectorIndent]
        [InspectorOrder(3.16)]
        [ShowInInspector]
        public bool usingLiteFullModel {
            get { return _usingLiteFullModel; }
            private set { _usingLiteFullModel = value; }
        }

        [InspectorOrder(3.2)]
        [InspectorTooltip("Используется в Lite версии: GetFullVersion, etc.!")]
        [InspectorComment(CommentType.Warning, "App ID полной версии приложения!")]
        [InspectorShowIf("usingLiteFullModel")]
        [InspectorMargin(12)]
        [ShowInInspector]
        [InspectorIndent]
        public string fullVersionAppId {
            // Paid id unless the lite-full model is off and the active type is freemium: model on
            // + freemium gives paid, model off + freemium gives freemium, model off + free gives
            // paid.
            get {
                return (usingLiteFullModel || activeAppType != MageAppType.freemium)
                    ? GetBundleIdentifier(MageAppType.paid)
                    : GetBundleIdentifier(MageAppType.freemium);
            }
            private set { }
        }

        [InspectorIndent]
        [InspectorOrder(3.21)]
        [InspectorMargin(12)]
        [ShowInInspector]
        [InspectorShowIf("usingLiteFullModel")]
        [InspectorComment(CommentType.Warning, "App ID лайт версии приложения!")]
        public string liteVersionAppId {
            get {
                // Ignores the lite-full flag: a freemium build gets its own freemium id, and every
                // other type gets the free id.
                return (activeAppType != MageAppType.freemium)
                    ? GetBundleIdentifier(MageAppType.free) : GetBundleIdentifier(MageAppType.freemium);
            }
            private set { }
        }

        /// <summary>
        /// Always builds the store URI from the paid identifier, whatever the lite-full setting or
        /// active type.
        /// </summary>
        public string GetFullVersionUri() {
            var appId = string.Empty;
            appId = GetBundleIdentifier(MageAppType.paid);
            return MgCommonUtils.GetAppStoreUriWithoutRef(appId);
        }

        /// <summary>
        /// Not serialized, so it starts empty after each load; once filled from fullVersionAppId it
        /// is not refreshed if the model flag or active type changes.
        /// </summary>
        [NonSerialized]
        string _fullVersionAppUrlScheme = string.Empty;
        [NotSerialized]
        public string fullVersionAppUrlScheme {
            get {
                if(string.IsNullOrEmpty(_fullVersionAppUrlScheme)) {
                    _fullVersionAppUrlScheme = fullVersionAppId;
                }
                return _fullVersionAppUrlScheme;
            }
        }
        /// <summary>
        /// Returns the cached identifier string itself, not a store URI like GetFullVersionUri.
        /// </summary>
        public string GetFullVersionAppUrl() {
            return fullVersionAppUrlScheme;
        }

        public string fullVersionShortBundleId {
            get {
                // Lazy init guarantees the freemium, paid and free keys exist, so the indexers
                // below find their key once the dictionary was null.
                if(_shortBundleIds == null) __InitShortBundlesId();
                // Picks freemium only when the lite-full model is off and the active edition is
                // freemium, as fullVersionAppId does.
                return (!_usingLiteFullModel && _activeAppType == MageAppType.freemium)
                ? _shortBundleIds[MageAppType.freemium]
                : _shortBundleIds[MageAppType.paid];
            }
        }
        /// <summary>
        /// Always returns the free entry, whereas liteVersionAppId switches to freemium for a
        /// freemium build.
        /// </summary>
        public string liteVersionShortBundleId {
            get {
                if(_shortBundleIds == null) __InitShortBundlesId();
                return _shortBundleIds[MageAppType.free];
            }
        }
        string GetShortBundleId(MageAppType appType) {
            if(_shortBundleIds == null) __InitShortBundlesId();
            return _shortBundleIds[appType];
        }

        /// <summary>
        /// Returns true when the argument equals the free, freemium or paid short id, checked in
        /// that order; a loaded dictionary that lacks one of those keys makes the indexer throw
        /// before the later checks run.
        /// </summary>
        public bool IsCurrentAppProduct(string shortBundleId) {
            if(_shortBundleIds == null) __InitShortBundlesId();
            var val = _shortBundleIds[MageAppType.free];
            if(val == shortBundleId) return true;
            val = _shortBundleIds[MageAppType.freemium];
            if(val == shortBundleId) return true;
            val = _shortBundleIds[MageAppType.paid];
            if(val == shortBundleId) return true;
            return false;
        }

        #endregion lite-full model for AppID

        #region googleProjectNumber

        /// <summary>
        /// Shown read-only; its getter indexes the active type directly and throws on a null
        /// dictionary or missing entry.
        /// </summary>
        [InspectorDisabled]
        [ShowInInspector]
        [InspectorOrder(7.1)]
        [InspectorTooltip("Project number from the Google cloud service")]
        [InspectorDivider]
        [InspectorMargin(12)]
        [InspectorShowIf("isAndroid")]
        public string googleProjectNumber {
            get { return _googleProjectNumber[_activeAppType]; }
            private set { _googleProjectNumber[_activeAppType] = value; }
        }

        [InspectorHidePrimary]
        [SerializeField]
        Dictionary<MageAppType, string> _googleProjectNumber;

        #endregion googleProjectNumber

        #region googlePublicKey

        [InspectorDisabled]
        [ShowInInspector]
        [InspectorOrder(7.2)]
        [InspectorTooltip("public key from the Android developer portal")]
        [InspectorShowIf("isAndroid")]
        public string googlePublicKey {
            // Same direct indexing as googleProjectNumber, with the same throwing cases.
            get { return _googlePublicKey[_activeAppType]; }
            private set { _googlePublicKey[_activeAppType] = value; }
        }

        [InspectorHidePrimary]
        [SerializeField]
        Dictionary<MageAppType, string> _googlePublicKey;

        /// <summary>
        /// Returns true unconditionally, so every field gated by InspectorShowIf("isAndroid") is
        /// shown.
        /// </summary>
        [NotSerialized]
        public bool isAndroid {
            get {
                return true;
            }
        }

        #endregion googlePublicKey

        #region split binary

        [InspectorShowIf("isAndroid")]
        [ShowInInspector]
        [InspectorMargin(10)]
        [InspectorOrder(7.5)]
        [InspectorHeader("APK Expansion")]
        public bool splitBinary {
            // Created on first use and seeded through DefValueForEnumKey with false, then the
            // active type's flag is read with a false fallback; the setter writes only the active
            // type.
            get {
                if(_splitBinary == null) _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey(false, false);
                var value = _splitBinary.SafeGet(_activeAppType, false);
                return value;
            }
            private set {
                if(_splitBinary == null) _splitBinary = new Dictionary<MageAppType, bool>().DefValueForEnumKey(false, false);
                _splitBinary.SafeSet(_activeAppType, value);
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        Dictionary<MageAppType, bool> _splitBinary;

        #endregion split binary
    }

    #endregion Nested class AppInformation

    #region Obsolete - Nested class SceneSettings

    /// <summary>
    /// Scene indices: logoIndex is fixed at 0, mainIndex defaults to 1 and can be set, bannerIndex
    /// defaults to -1.
    /// </summary>
    [Serializable]
    public class SceneSettings
    {
        [ShowInInspector]
        public int logoIndex {
            get {
                return 0;
            }
        }

        [InspectorHidePrimary]
        [SerializeField]
        int _mainIndex = 1;
        [ShowInInspector]
        public int mainIndex {
            get { return _mainIndex; }
            set { _mainIndex = value; }
        }

        [InspectorHidePrimary]
        [SerializeField]
        int _bannerIndex = -1;

        [InspectorHeader("It is index for scene with banner to Push-Cross Service")]
        [InspectorMargin(16)]
        [ShowInInspector]
        public int bannerIndex
        {
            get { return _bannerIndex; }
            // Empty setter, so bannerIndex keeps its stored value whatever is assigned.
            private set { }
        }
    }

    #endregion Nested class SceneSettings

    #region Nested class PNSSettings

    [Serializable]
	public class PNSSettings
	{
		#region PNS.enabled

		[InspectorHidePrimary]
		public bool enabled {
			// Computed on every read: false on TV, and otherwise true only from API level 16, e.g.
			// level 15 gives false.
			get {
				return (!SysUtilsProxy.isTV && SysUtilsProxy.apiLevel >= 16);
			}
		}

		#endregion PNS.enabled

		#region PNS.oneSignalAppId

		[InspectorMargin(1)]
		[InspectorDisabled]
		public string oneSignalAppId;

		#endregion PNS.oneSignalAppId

		#region PNS.timeWaitPushInit
		[InspectorMargin(2)]
        [InspectorHeader("Время ожидания Push инициализации (в сек.)")]
        [InspectorRange(0, 10)]
		public float timeWaitPushInit;
		#endregion PNS.TimeWaitPushInit
	}

	#endregion Nested class PNSSettings

	#region Nested class PromoSettings

	[Serializable]
	public class PromoSettings
	{

        /// <summary>
        /// Icon and banner logging: processing uses plain LogOptions, while analytics and animation
        /// use PromoUsageAnalyticsLog, which adds the bounding-box debug colors.
        /// </summary>
        [Serializable]
	    public class PromoUsageLog
	    {
	        public LogOptions processing;
            public PromoUsageAnalyticsLog analytics;
            public PromoUsageAnalyticsLog animation;
        }

        [Serializable]
        public class ProcessingAndAnalyticsLog
	    {
	        public LogOptions processing;
	        public LogOptions analytics;
	    }

	    [InspectorMargin(5)]
        [InspectorComment(CommentType.None, "Характер движения иконок по сцене.")]
		[InspectorOrder(0.4)]
		[ShowInInspector]
	    public IconMovementType iconMovementType;

	    [InspectorMargin(5)]
        [InspectorComment(CommentType.None, "Характер управления анимацией иконок.")]
		[InspectorOrder(0.5)]
		[ShowInInspector]
		public IconAnimationControlType iconAnimationControlType;

	    [InspectorMargin(5)]
	    [InspectorComment(CommentType.None, "(сек) Время ожидания перед загрузкой бандлов нового языка.")]
	    [SerializeField]
        [InspectorOrder(0.2)]
        [ShowInInspector]
	    public int loadNewLangDelay = 60;

	    [InspectorMargin(5)]
	    [InspectorComment(CommentType.None, "(сек) Время ожидания перед удалением неиспользуемых бандлов.")]
	    [SerializeField]
        [InspectorOrder(0.3)]
        [ShowInInspector]
	    public int unloadUnusedPromoDelay = 120;

	    [InspectorMargin(5)]
        [InspectorComment(CommentType.None, "Включить отправку аналитики при работе в редакторе.")]
        [InspectorOrder(0.9)]
        [ShowInInspector]
	    public bool sendAnalyticsInEditor;

        [InspectorMargin(5)]
		[InspectorComment(CommentType.None, "Вывод в консольку сообщений о процессе работы со встречкой.")]
		[InspectorOrder(1)]
		[ShowInInspector]
        public bool logMessages;

        [InspectorComment(CommentType.None, "Вывод сообщений о работе с конфигурационным файлом appsidentifiersstate.")]
        [InspectorOrder(1.1)]
        [InspectorShowIf("logMessages")]
        public LogOptions appIdentifiersStateLog;

        [InspectorComment(CommentType.None, "Вывод сообщений о работе с конфигурационным файлом crosspromostate. Processing - загрузка и использование, analytics - сообщения аналитики.")]
        [InspectorOrder(1.2)]
        [InspectorShowIf("logMessages")]
        public ProcessingAndAnalyticsLog crossPromoStateLog;

        [InspectorComment(CommentType.None, "Вывод сообщений о работе с иконками и баннерами. Processing - использование, analytics - сообщения аналитики, animation - работа с анимацией.")]
        [InspectorOrder(1.3)]
        [InspectorShowIf("logMessages")]
        public PromoUsageLog promoUsageLog;

        [InspectorComment(CommentType.None, "Вывод сообщений о работе с баннером после покупки. Processing - использование, analytics - сообщения аналитики.")]
        [InspectorOrder(1.4)]
        [InspectorShowIf("logMessages")]
        public ProcessingAndAnalyticsLog inappBannerUsageLog;

        [InspectorComment(CommentType.None, "Загрузка бандлов встречки. Processing - загрузка и использование, analytics - сообщения аналитики.")]
        [InspectorOrder(1.5)]
        [InspectorShowIf("logMessages")]
        public ProcessingAndAnalyticsLog loadingBundlesLog;

        #region PromoSettings.LogOptions

        /// <summary>
        /// Представление настроек вывода информации о работе Кроссмоушн в консоль.
        /// Переменные - это подсистемы, модификаторы и внутри каждого конкретный флаг.
        /// </summary>
        [Serializable]
	    public class LogOptions
	    {
            [SerializeField]
	        bool _enabled;
            [NotSerialized]
	        public bool enabled  {
	            // Reads the singleton on every call rather than the owning PromoSettings; e.g.
	            // _enabled true with promo.logMessages false gives false.
	            get { return AppSettings.instance.promo.logMessages && _enabled; }
	        }

            [InspectorShowIf("enabled")]
	        public Color messageColor = Color.cyan;
        }

        #endregion PromoSettings.LogOptions

        #region PromoSettings.PromoUsageAnalyticsLog
        /// <summary>
        /// Представление настроек вывода информации о работе Кроссмоушн в консоль.
        /// Переменные - это события.
        /// </summary>
        [Serializable]
        public class PromoUsageAnalyticsLog
        {
            [SerializeField]
            bool _enabled;
            [NotSerialized]
            public bool enabled
            {
                // Same master-switch rule as LogOptions.enabled, also through
                // AppSettings.instance.
                get { return AppSettings.instance.promo.logMessages && _enabled; }
            }

            [InspectorShowIf("enabled")]
            public Color messageColor = Color.cyan;

            [InspectorShowIf("enabled")]
            [InspectorComment(CommentType.None, "Отрисовка границ иконки, и цветовая сигнализация смены ее состояния видимости.")]
            [SerializeField]
            bool _drawIconBoundingBox;
            public bool drawIconBoundingBox
            {
                // Needs three flags together: promo.logMessages, this block's _enabled and
                // _drawIconBoundingBox.
                get { return enabled && _drawIconBoundingBox; }
            }

            [InspectorComment(CommentType.None, "Иконка видна пользователю.")]
            [InspectorShowIf("drawIconBoundingBox")]
            public Color iconIsVisibleColor = Color.green;

            [InspectorComment(CommentType.None, "Осуществляется переключение иконки между состояниями видимости.")]
            [InspectorShowIf("drawIconBoundingBox")]
            public Color iconIsChangingStateColor = Color.gray;

            [InspectorComment(CommentType.None, "Иконка не видна пользователю.")]
            [InspectorShowIf("drawIconBoundingBox")]
            public Color iconIsHiddenColor = Color.red;

            [InspectorComment(CommentType.None, "Цвет границ камеры.")]
            [InspectorShowIf("drawIconBoundingBox")]
            public Color cameraColor = Color.cyan;

            [InspectorComment(CommentType.None, "Цвет границ объектов, за которые иконка может спрятаться.")]
            [InspectorShowIf("drawIconBoundingBox")]
            public Color iconOverlappingObjectsColor = Color.magenta;
        }

        #endregion PromoSettings.PromoUsageAnalyticsLog
    }

    #endregion Nested class PromoSettings

	#region Nested class IAPSettings

	/// <summary>
	/// The enabled flag chooses which inspector fields appear: uiViewMode and uriPrefabs when on,
	/// getFullVersionViewMode and getFullVersionUriPrefabs when off.
	/// </summary>
	[Serializable]
	public class IAPSettings
	{
	#region IAPSettings.enabled

	[InspectorOrder(1)]
	public bool enabled = false;

	[InspectorOrder(2)]
	[InspectorName("UIView Mode")]
	[InspectorShowIf("enabled")]
	public MageAppUIViewMode uiViewMode = MageAppUIViewMode.InAppView;

    [InspectorOrder(2.1)]
    [InspectorName("Broadcast PlayMaker Events")]
    public bool broadcastPMEvents = true;

    /// <summary>
    /// Order 2.05 sorts it between uiViewMode (2) and broadcastPMEvents (2.1).
    /// </summary>
    [InspectorOrder(2.05)]
    [InspectorHideIf("enabled")]
	public MageAppUIViewMode getFullVersionViewMode = MageAppUIViewMode.BuyFullVersionView;

	/// <summary>
	/// Path string per UI language for the in-app view; edited through uriPrefabs.
	/// </summary>
	[InspectorOrder(3)]
	[InspectorHidePrimary]
	[SerializeField]
	Dictionary<MageAppUILang, string> _uriPrefabs;

	[InspectorOrder(3.1)]
	[InspectorShowIf("enabled")]
	[ShowInInspector]
	public Dictionary<MageAppUILang, string> uriPrefabs
	{
		get { return _uriPrefabs; }
		private set { _uriPrefabs = value; }
	}

    /// <summary>
    /// Same per-language map for the get-full-version view, shown only while IAP is off.
    /// </summary>
    [InspectorOrder(3.05)]
    [InspectorHidePrimary]
    [SerializeField]
    Dictionary<MageAppUILang, string> _uriGfVPrefabs;

    [InspectorOrder(3.15)]
    [InspectorHideIf("enabled")]
    [ShowInInspector]
    public Dictionary<MageAppUILang, string> getFullVersionUriPrefabs
    {
        get { return _uriGfVPrefabs; }
        private set { _uriGfVPrefabs = value; }
    }

    /// <summary>
    /// Defaults to the lower end of its inspector range.
    /// </summary>
    [InspectorOrder(4.1)]
    [InspectorRange(0.2f, 2.5f)]
    [InspectorTooltip("Задержка перед закрытием UIView InApp/GetFullVersion для создания эффектов")]
    public float timeWaitBeforeClose = 0.2f;

    #endregion IAPSettings.enabled
	}
    #endregion Nested class IAPSettings

    #region Nested class FileStorageSettings

    /// <summary>
    /// Each storage selector starts on the same service and is edited on its own.
    /// </summary>
    [Serializable]
	public class FileStorageSettings
	{
	    [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов оболочки")]
		[ShowInInspector]
		public MageAppStorageServices StorageForShell = MageAppStorageServices.OVH;
		
		[InspectorComment(CommentType.None, "Выбор сервиса хранения файлов для звуков")]
		[ShowInInspector]
		public MageAppStorageServices StorageForAudioLoader = MageAppStorageServices.OVH;

        [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов для Cross promotion")]
        [ShowInInspector]
		public MageAppStorageServices StorageForCrossPromo = MageAppStorageServices.OVH;
	    [InspectorComment(CommentType.None, "Выбор сервиса хранения файлов по умолчанию")]
	    [ShowInInspector]
	    public MageAppStorageServices defaultStorage = MageAppStorageServices.OVH;
	}

    #endregion Nested class FileStorageSettings

    #region FireBaseSettings

    [Serializable]
    public class FireBaseSettings
    {
        /// <summary>
        /// Both DynamicLinks values default to empty strings.
        /// </summary>
        [InspectorOrder(1)]
        [InspectorComment(CommentType.None, "Домен для DynamicLinks")]
        public string dynamicLinksDomain = string.Empty;

        [InspectorComment(CommentType.None, "ProviderToken для DynamicLinks")]
        [InspectorOrder(2)]
        public string ProviderToken = string.Empty;
    }

    #endregion FireBaseSettings
    #region Nested class UISettings

    [Serializable]
	public class UISettings
	{
        /// <summary>
        /// Threshold for supportedLang: fewer entries trigger a refill, and the setter accepts only
        /// a dictionary of exactly this size.
        /// </summary>
        const int langCount = 19;
        [SerializeField]
        [InspectorHidePrimary]
        Dictionary<MageAppUILang, bool> _supportedLang;

        [ShowInInspector]
        [InspectorShowIf("_isMultiLang")]
        public Dictionary<MageAppUILang, bool> supportedLang
        {
            get {
                // Refill path: every MageAppUILang value not yet present is added as false, then
                // en is forced to true; e.g. a stored {en: false, ru: true} comes back with all
                // other languages false, ru still true and en true. Once the count reaches
                // langCount nothing is touched, so en keeps its stored value.
                if(_supportedLang == null || _supportedLang.Count < langCount) {
                    if(_supportedLang == null) _supportedLang = new Dictionary<MageAppUILang, bool>();
                    var arrLang = Enum.GetValues(typeof(MageAppUILang));
                    foreach(MageAppUILang lang in arrLang) {
                        if(!_supportedLang.ContainsKey(lang)) {
                            _supportedLang.Add(lang, false);
                        }
                    }
                    _supportedLang[MageAppUILang.en] = true;
                }
                return _supportedLang;
            }
            private set {
                // Null input or any other size is dropped without notice, leaving the old
                // dictionary in place.
                if(value != null && value.Count == langCount) {
                    _supportedLang = value;
                }
            }
        }
        [SerializeField]
        [InspectorHidePrimary]
        bool _isMultiLang = true;
        [ShowInInspector]
		[InspectorComment(CommentType.None, "!R")]
		public bool isMultiLang {
            get { return _isMultiLang; }
            // Turning multi-language on resets the default to en and clears the cached string;
            // turning it off leaves defaultLang as it was.
            private set {
                _isMultiLang = value;
                if(_isMultiLang) {
                    _defaultLang = MageAppUILang.en;
                    _defaultLangStr = string.Empty;
                }
            }
        }

        [InspectorComment(CommentType.None, "Screen SleepTimeout.NeverSleep = -1 or SleepTimeout.SystemSetting = -2")]
        [InspectorRange(-2, 300)]
		public int sleepTimeout = -1;

		[SerializeField]
		[InspectorHidePrimary]
		MageAppUILang _defaultLang = MageAppUILang.en;

		/// <summary>
		/// Cache for defaultLangStr; the defaultLang and isMultiLang setters clear it.
		/// </summary>
		string _defaultLangStr = string.Empty;

        [ShowInInspector]
        [InspectorComment(CommentType.None, "!R")]
        public MageAppUILang defaultLang {
		    get { return _defaultLang; }
		    private set {
                // The cache is cleared before validation, so even a rejected value forces
                // defaultLangStr to be rebuilt.
                _defaultLangStr = string.Empty;
                if(_isMultiLang) {
                    // In multi-language mode the value must not be @default and must be marked
                    // true in supportedLang; going through the getter first fills any missing keys
                    // when the dictionary is short, and a rejected value is logged and the old
                    // default kept.
                    if(value != MageAppUILang.@default && supportedLang[value]) {
                        _defaultLang = value;
                    } else {
                        Debug.LogError(MgUnityExtension.AddTime("AppSettings:DefaultLang: '") + value + "' is not suppoerted lang!");
                    }
                } else {
                    // In single-language mode any value except @default is accepted without
                    // checking supportedLang.
                    if(value != MageAppUILang.@default) {
                        _defaultLang = value;
                    }
                }
            }
		}

		public string defaultLangStr {
			get {
				// Rebuilt lazily from defaultLang after any setter cleared it.
				if (string.IsNullOrEmpty(_defaultLangStr)) {
					_defaultLangStr = defaultLang.ConvertToString();
				}
				return _defaultLangStr;
			}
		}

		[ShowInInspector]
		[InspectorComment(CommentType.None, "Сайт: домашняя страница")]
		[InspectorMargin(12)]
		public string uriHome {
			get { return "http://studio.example"; }
		}
		[Obsolete("AppSettings.UI.Nested.cs - use property uriHome")]
		public string UrlHome {
			get { return uriHome; }
		}

		/// <summary>
		/// Resource paths end with a slash so names can be appended directly, as uriClick does.
		/// </summary>
		[ShowInInspector]
		[InspectorComment(CommentType.None, "Путь к текстовым assets в Resources")]
		public string uriTexts {
			get { return "UI/Texts/"; }
		}
		[Obsolete("AppSettings.UI.Nested.cs - use property uriTexts")]
		public string UriTexts {
			get { return uriTexts; }
		}

		[ShowInInspector]
		[InspectorComment(CommentType.None, "Путь к текстурам в Resources")]
		public string uriTextures {
			get { return "UI/Textures/"; }
		}
		[Obsolete("AppSettings.UI.Nested.cs - use property uriTextures")]
		public string UriTextures {
			get { return uriTextures; }
		}

		[ShowInInspector]
		[InspectorComment(CommentType.None, "Путь к звуковым эффектам в Resources")]
		public string uriSounds {
			get { return "UI/Sounds/"; }
		}
		[Obsolete("AppSettings.UI.Nested.cs - use property uriSounds")]
		public string UriSounds {
			get { return uriSounds; }
		}

		[InspectorComment(CommentType.None, "Имя аудиофайла клика")]
		[ShowInInspector]
		public string clickName {
			get { return _clickName; }
			// Null or empty input restores "SingleClick" instead of storing an empty name.
			private set {
				if(!string.IsNullOrEmpty(value)) {
					_clickName = value;
				} else {
					_clickName = "SingleClick";
				}
			}
		}
		/// <summary>
		/// Not serialized, so each load starts from "SingleClick".
		/// </summary>
		[NonSerialized]
		string _clickName = "SingleClick";
		[ShowInInspector]
		public string uriClick {
			get {
				// Concatenates the sounds folder and the click name, e.g. "UI/Sounds/" +
				// "SingleClick" gives "UI/Sounds/SingleClick".
				return uriSounds + clickName;
			}
		}
	}
	#endregion Nested class UISettings

	#region Nested class EffectSettings

	[Serializable]
	public class EffectSettings
	{
		[InspectorTooltip("Параметры по умолчанию для ScreenFading")]
		public FadingParams fading;
		[InspectorTooltip("Параметры по умолчанию для фона затемнения Parental Gate")]
		public BackScreenParams parentalGateBackScreen;
        [InspectorTooltip("Параметры по умолчанию для фона затемнения банера Cross Promotion")]
		public BackScreenParams crossPromoBannerBackScreen;
	}

	#endregion Nested class EffectSettings

    #region CustomServices

    #region CustomDLCSettings

    /// <summary>
    /// Settings for loading the app's own data from a server; productionBuild ties it to the test
    /// flags of the other custom systems.
    /// </summary>
    [Serializable]
    public class CustomDLCSettings
    {
        [InspectorComment(CommentType.None, "Отключить загрузку информации с сервера для этого билда")]
        [ShowInInspector]
        public bool disable;

        [InspectorHidePrimary]
        [SerializeField]
        bool _productionBuild;
        [InspectorComment(CommentType.None, "Билд для продакшена")]
        [ShowInInspector]
        public bool productionBuild {
            get {
                return _productionBuild;
            }
            set {

                // Acts only on a real change: switching to true runs DisableAllTestFlags, setting
                // true again does nothing, and switching back to false restores none of the
                // cleared flags.
                if (_productionBuild != value)
                {
                    _productionBuild = value;
                    if (_productionBuild)
                        DisableAllTestFlags();
                }
            }
        }

        /// <summary>
        /// Clears testMode here, the reset, ignore-version and logging flags of rate, freeItems and
        /// gameplayDLC, and rate.forceLanguage; the other sections are reached through
        /// AppSettings.instance, so they change on the singleton's data. Flags such as rate.disable
        /// are left alone.
        /// </summary>
        private void DisableAllTestFlags()
        {
            testMode = false;
            AppSettings.instance.rate.resetLocalDataAtAppStart = false;
            AppSettings.instance.rate.ignoreVersionOfServerData = false;
            AppSettings.instance.rate.forceLanguage = false;
            AppSettings.instance.rate.logMessages = false;
            AppSettings.instance.freeItems.resetLocalDataAtAppStart = false;
            AppSettings.instance.freeItems.ignoreVersionOfServerData = false;
            AppSettings.instance.freeItems.logMessages = false;
            AppSettings.instance.gameplayDLC.resetLocalDataAtAppStart = false;
            AppSettings.instance.gameplayDLC.ignoreVersionOfServerData = false;
            AppSettings.instance.gameplayDLC.logMessages = false;
        }
        [InspectorComment(CommentType.None, "Папка приложения")]
        [ShowInInspector]
        public string appFolder = "app_folder";

        [InspectorComment(CommentType.None, "Имя json файла с данными")]
        [ShowInInspector]
        public string fileName = "file_name";

        /// <summary>
        /// Defaults to true, so a new asset starts in test mode until productionBuild is switched
        /// on.
        /// </summary>
        [InspectorComment(CommentType.None, "Режим, при котором будет осуществляться подгрузка тестового файла")]
        [ShowInInspector]
        public bool testMode = true;
    }

    #endregion CustomDLCSettings

    #region FreeItemsSettings

    /// <summary>
    /// Both the reset and ignore-version flags default to true; productionBuild turns them off
    /// together with logging.
    /// </summary>
    [Serializable]
    public class FreeItemsSettings
    {
        [InspectorComment(CommentType.None, "Вывод в консоль сообщений, которыми система сопровождает работу")]
        [ShowInInspector]
        public bool logMessages;

        [InspectorShowIf("logMessages")]
        [InspectorComment(CommentType.None, "Префикс к сообщениям в консоли, демонстрирующий их принадлежность к этой системе")]
        [ShowInInspector]
        public string logMessagesPrefix = "Free items";

        [InspectorComment(CommentType.None, "Сброс сохраненных данных при каждом запуске приложения")]
        [ShowInInspector]
        public bool resetLocalDataAtAppStart = true;

        [InspectorComment(CommentType.None, "Проверка новизны версии информации на сервере пропускается")]
        [ShowInInspector]
        public bool ignoreVersionOfServerData = true;
    }

    #endregion FreeItemsSettings

    #region GameplaySettings

    /// <summary>
    /// Same flag layout and defaults as FreeItemsSettings, with its own log prefix.
    /// </summary>
    [Serializable]
    public class GameplaySettings
    {
        [InspectorComment(CommentType.None, "Вывод в консоль сообщений, которыми система сопровождает работу")]
        [ShowInInspector]
        public bool logMessages;

        [InspectorShowIf("logMessages")]
        [InspectorComment(CommentType.None, "Префикс к сообщениям в консоли, демонстрирующий их принадлежность к этой системе")]
        [ShowInInspector]
        public string logMessagesPrefix = "Gameplay";

        [InspectorComment(CommentType.None, "Сброс сохраненных данных при каждом запуске приложения")]
        [ShowInInspector]
        public bool resetLocalDataAtAppStart = true;

        [InspectorComment(CommentType.None, "Проверка новизны версии информации на сервере пропускается")]
        [ShowInInspector]
        public bool ignoreVersionOfServerData = true;
    }

    #endregion GameplaySettings

    #region RateSystemSettings

    /// <summary>
    /// disabledForTV defaults to true; productionBuild clears only its reset, ignore-version,
    /// forceLanguage and logging flags.
    /// </summary>
    [Serializable]
    public class RateSystemSettings
    {
        [InspectorComment(CommentType.None, "Отключить показ попрошайки для этого билда")]
        [ShowInInspector]
        public bool disable;

        [InspectorComment(CommentType.None, "Пока в TV нет механизма оценок и отзывов, попрошайка не имеет смысла. Она не загружается, и не показывается.")]
        [ShowInInspector]
        public bool disabledForTV = true;

        [InspectorComment(CommentType.None, "Вывод в консоль сообщений, которыми система сопровождает работу")]
        [ShowInInspector]
        public bool logMessages;

        [ShowInInspector]
        [InspectorShowIf("logMessages")]
        [InspectorComment(CommentType.None, "Префикс к сообщениям в консоли, демонстрирующий их принадлежность к этой системе")]
        public string logMessagesPrefix = "Rate system";

        [InspectorComment(CommentType.None, "Сброс сохраненных данных при каждом запуске приложения")]
        [ShowInInspector]
        public bool resetLocalDataAtAppStart = true;

        [InspectorComment(CommentType.None, "Проверка новизны версии информации на сервере пропускается")]
        [ShowInInspector]
        public bool ignoreVersionOfServerData = true;

        [InspectorComment(CommentType.None, "Оттестировать значения для определенного языка")]
        [ShowInInspector]
        public bool forceLanguage;

        /// <summary>
        /// Only shown while forceLanguage is on.
        /// </summary>
        [ShowInInspector]
        [InspectorComment(CommentType.None, "Язык, значения которого проверяются")]
        [InspectorShowIf("forceLanguage")]
        public MageAppUILang languageToTest;
    }

    #endregion RateSystemSettings

    #region EscBtnProcessorSettings

    [Serializable]
    public class EscBtnProcessorSettings
    {
        /// <summary>
        /// Name looked up in the scene to find the exit-menu container, so it must match the scene
        /// object's name.
        /// </summary>
        [InspectorComment(CommentType.None, "Как называется объект-контейнер для менюшки (для поиска в сцене)")]
        [ShowInInspector]
        public string containerObjName = "ExitUIViewContainer";
    }

    #endregion EscBtnProcessorSettings

    #region CustomInAppSettings

    [Serializable]
    public class CustomInAppSettings
    {
        /// <summary>
        /// Defaults to false.
        /// </summary>
        [InspectorComment(CommentType.None, "Открыть весь закрытый контент")]

        [ShowInInspector]
        public bool unlockAllContent;
    }

    #endregion CustomInAppSettings

    #region AppMetrikaSettings

    [Serializable]
    public class AppMetrikaSettings
    {
        /// <summary>
        /// Defaults to an empty string.
        /// </summary>
        [InspectorOrder(1)]
        [InspectorComment(CommentType.None, "Application KEY")]
        public string key = string.Empty;
    }

    #endregion AppMetrikaSettings
    #endregion CustomServices

    #region static class instance
    private static string assetNameSuffix
    {
        // Platform-specific name built from an empty base.
        get { return PrjSettings.GetAssetNameToActivePlatform(string.Empty); }
    }
    public static string assetFullName {
        // Platform-specific asset name built from assetName; instance loads the asset under this
        // name.
        get { return PrjSettings.GetAssetNameToActivePlatform(assetName); }
    }

    /// <summary>
    /// Singleton cache filled by the instance getter.
    /// </summary>
    static AppSettings _instance;
    /// <summary>
    /// AppSettings.instance.AppInfo.AppID;
    /// </summary>
    public static AppSettings instance {
        // Loads once from Resources under subPath with assetFullName and the ".asset" extension.
        // Any exception leads to a blank instance with field defaults, which is then cached; a
        // null result without an exception leaves _instance null, so the next access tries the
        // load again.
        get {
            try {
                if (_instance == null) {
                    //this is needed to set only one time for app lifetime

                    _instance = MgUnityHelper.CreateFromResources<AppSettings>(subPath, assetFullName, ".asset");
                }
            } catch {
                _instance = CreateInstance<AppSettings>();
            }
            return _instance;
        }
    }

    PrjSettings.PrjPlatformSettings _prjActivePlatformSettings;
    [ShowInInspector]

    [InspectorMargin(12)]
	[InspectorCategory("App Info")]
	[InspectorCategory("Services")]
	[InspectorOrder(100)]
	[InspectorDivider]
	[InspectorHeader("Active Runtime Platform")]
    [NotSerialized]
    public MageAppPlatform activePlatform {
        get { return MgUnityHelper.platform; }
    }

    #endregion static class instance

    #endregion AppSettings default
}
