// Stand-in for namespaces that src imports (using) but takes nothing from: TMPro, M4u, AdminScripts, Bini.Utils,
// MG.Secure, MTUnityPluginsSupport, ScenarioLogic; Mage and Beldero exist through Mage.Effects and Beldero.Utils.
// An empty `namespace X {}` is not visible from another assembly, so each one holds a single internal placeholder type.
namespace TMPro { internal static class ImportedNamespacePlaceholder { } }
namespace M4u { internal static class ImportedNamespacePlaceholder { } }
namespace AdminScripts { internal static class ImportedNamespacePlaceholder { } }
namespace Bini.Utils { internal static class ImportedNamespacePlaceholder { } }
namespace MG.Secure { internal static class ImportedNamespacePlaceholder { } }
namespace MTUnityPluginsSupport { internal static class ImportedNamespacePlaceholder { } }
namespace ScenarioLogic { internal static class ImportedNamespacePlaceholder { } }
