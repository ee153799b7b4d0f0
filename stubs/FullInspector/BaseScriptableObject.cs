// Stand-in for the Full Inspector plug-in: serializer-typed ScriptableObject base; its data is read by UnityJson.
using UnityEngine;

namespace FullInspector
{
    public abstract class BaseSerializer { }

    // Full Inspector's default serializer choice; here every settings asset is JSON read by UnityJson.
    public sealed class FullSerializerSerializer : BaseSerializer { }

    public abstract class BaseScriptableObject<TSerializer> : ScriptableObject where TSerializer : BaseSerializer { }
}
