using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// The metadata of a mesh: named, typed values (see MetaData), kept apart from the vertices
    /// and triangles, so Clear keeps them and SwapContent swaps them only on request.
    /// </summary>
    public unsafe partial struct IMesh
    {
        internal SortedDictionary<string, MetaData> GetMetaDataEntries()
        {
            return (SortedDictionary<string, MetaData>)GCHandle.FromIntPtr(m_MetaData).Target;
        }

        /// <summary>
        /// Stores value under name, replacing an entry of any type. Throws ArgumentException for
        /// an empty name or a value that does not fit type (MetaData.ValueTypeOf).
        /// </summary>
        public void SetMetaData(string name, MetaData.MetaDataType type, object value)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentException("Meta data needs a name");
            }
            GetMetaDataEntries()[name] = new MetaData(type, MetaData.ToStored(type, value));
        }

        /// <summary>
        /// The entry, with its own copy of an array value; null when there is none.
        /// </summary>
        public MetaData GetMetaData(string name)
        {
            MetaData entry;
            if (name == null || !GetMetaDataEntries().TryGetValue(name, out entry))
            {
                return null;
            }
            return entry.Copy();
        }

        /// <summary>
        /// Null when name is missing or holds another type.
        /// </summary>
        public int? GetMetaData_Int(string name)
        {
            MetaData entry = GetMetaData(name);
            return entry != null && entry.Type == MetaData.MetaDataType.Int ? (int)entry.Value : null;
        }

        /// <summary>
        /// A null value removes the entry.
        /// </summary>
        public void SetMetaData_Int(string name, int? value)
        {
            if (value.HasValue)
            {
                SetMetaData(name, MetaData.MetaDataType.Int, value.Value);
            }
            else
            {
                RemoveMetaData(name);
            }
        }

        public double? GetMetaData_Double(string name)
        {
            MetaData entry = GetMetaData(name);
            return entry != null && entry.Type == MetaData.MetaDataType.Double ? (double)entry.Value : null;
        }

        public string GetMetaData_String(string name)
        {
            MetaData entry = GetMetaData(name);
            return entry != null && entry.Type == MetaData.MetaDataType.String ? (string)entry.Value : null;
        }

        /// <summary>
        /// A Direction entry, or with alsoAcceptNormalized also a DirectionNormalized one; null
        /// otherwise.
        /// </summary>
        public Vec3? GetMetaData_Direction(string name, bool alsoAcceptNormalized)
        {
            MetaData entry = GetMetaData(name);
            if (entry != null && (entry.Type == MetaData.MetaDataType.Direction
                || (alsoAcceptNormalized && entry.Type == MetaData.MetaDataType.DirectionNormalized)))
            {
                return (Vec3)entry.Value;
            }
            return null;
        }

        public bool HasMetaData(string name)
        {
            return name != null && GetMetaDataEntries().ContainsKey(name);
        }

        /// <summary>
        /// The names in ordinal order.
        /// </summary>
        public string[] GetMetaDataNames()
        {
            return GetMetaDataEntries().Keys.ToArray();
        }

        public bool RemoveMetaData(string name)
        {
            return name != null && GetMetaDataEntries().Remove(name);
        }

        /// <summary>
        /// Refused (false) when oldName is missing or newName is empty or taken; renaming to the
        /// same name succeeds without a change.
        /// </summary>
        public bool RenameMetaData(string oldName, string newName)
        {
            SortedDictionary<string, MetaData> entries = GetMetaDataEntries();
            MetaData entry;
            if (oldName == null || string.IsNullOrEmpty(newName) || !entries.TryGetValue(oldName, out entry))
            {
                return false;
            }
            if (oldName == newName)
            {
                return true;
            }
            if (entries.ContainsKey(newName))
            {
                return false;
            }
            entries.Remove(oldName);
            entries.Add(newName, entry);
            return true;
        }
    }
}
