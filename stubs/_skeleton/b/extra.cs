// SKELETON extra base types and namespaces
namespace DG.Tweening { public abstract class Tween { } }
namespace UnityEngine.Networking { internal class _ { } }
