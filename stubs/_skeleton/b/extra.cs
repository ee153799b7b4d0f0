// SKELETON extra base types and namespaces
namespace DG.Tweening { public abstract class Tween { } }
namespace FullInspector { public abstract class BaseSerializer { } }
namespace TMPro { internal class _ { } } namespace M4u { internal class _ { } } namespace AdminScripts { internal class _ { } } namespace Bini.Utils { internal class _ { } } namespace MG.Secure { internal class _ { } }
namespace MTUnityPluginsSupport { internal class _ { } } namespace Mage { internal class _ { } } namespace Beldero { internal class _ { } } namespace ScenarioLogic { internal class _ { } } namespace UnityEngine.Networking { internal class _ { } }
