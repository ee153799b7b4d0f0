// SKELETON extra base types and namespaces
namespace UnityEngine.Networking { internal class _ { } }
