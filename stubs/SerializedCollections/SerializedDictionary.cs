// Stand-in for AYellowpaper.SerializedCollections (the Serialized Dictionary package). Only its
// namespace is imported today.
using System.Collections.Generic;

namespace AYellowpaper.SerializedCollections
{
    public class SerializedDictionary<TKey, TValue> : Dictionary<TKey, TValue> { }
}
