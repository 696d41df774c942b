// Stand-in for Unity.Collections.ReadOnlyAttribute (Unity's Collections package).
using System;

namespace Unity.Collections
{
    [AttributeUsage(AttributeTargets.Field | AttributeTargets.Parameter)]
    public sealed class ReadOnlyAttribute : Attribute { }
}
