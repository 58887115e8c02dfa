/*
 * Attaches a lazily created object of any class type to any object through a weak table, so the
 * attached data lives only as long as the object does. Each data type gets its own table.
 */
using System.Runtime.CompilerServices;
using Vintagestory.API.Common;

internal static class CWTExtentions
{
    public static TData GetCWTData<TData>(this object self) where TData : class, new()
    {
        return CWT<TData>.GetData(self);
    }

    private static class CWT<TData>
        where TData : class, new()
    {
        private static readonly ConditionalWeakTable<object, TData> cwt = new();

        public static TData GetData(object self)
        {
            // The first request for an object creates and stores a new instance, and later calls
            // return that same instance.
            if (!cwt.TryGetValue(self, out var data))
            {
                data = new TData();
                cwt.Add(self, data);
            }
            return data;
        }
    }
}
