using System;
using System.Collections.Generic;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// One named entry of a mesh's metadata: its type and its value. The value's CLR type follows
    /// from the type (see ValueTypeOf); the mesh keeps its own copy of array values.
    /// </summary>
    public class MetaData
    {
        public enum MetaDataType
        {
            Int,
            Int64,
            Double,
            String,
            Point,
            Direction,
            DirectionNormalized,
            Matrix4,
            PointArray,
            DirectionArray,
            DirectionArrayNormalized,
            IntArray,
            DoubleArray,
            ABox3,
            OBox3,
            Cylinder,
            AABox3_DOUBLE,
            AABox3_VEC4,
            AABox3_INT = Int // the name MetaDataViewer uses for Int
        }

        public MetaDataType Type { get; }

        public object Value { get; }

        public MetaData(MetaDataType type, object value)
        {
            Type = type;
            Value = value;
        }

        /// <summary>
        /// Int: int, Int64: long, Double: double, String: string, Point and the directions: Vec3,
        /// their arrays: Vec3[], IntArray: int[], Matrix4: float[] (16 entries), the boxes and the
        /// cylinder: double[] (their numbers in order).
        /// </summary>
        public static Type ValueTypeOf(MetaDataType type)
        {
            switch (type)
            {
                case MetaDataType.Int: return typeof(int);
                case MetaDataType.Int64: return typeof(long);
                case MetaDataType.Double: return typeof(double);
                case MetaDataType.String: return typeof(string);
                case MetaDataType.Point:
                case MetaDataType.Direction:
                case MetaDataType.DirectionNormalized: return typeof(Vec3);
                case MetaDataType.PointArray:
                case MetaDataType.DirectionArray:
                case MetaDataType.DirectionArrayNormalized: return typeof(Vec3[]);
                case MetaDataType.IntArray: return typeof(int[]);
                case MetaDataType.Matrix4: return typeof(float[]);
                default: return typeof(double[]);
            }
        }

        /// <summary>
        /// Checks value against type and returns the value to store: arrays copied, normalized
        /// directions normalized. Throws ArgumentException for a value of the wrong type, a null
        /// value, or a Matrix4 without 16 entries.
        /// </summary>
        internal static object ToStored(MetaDataType type, object value)
        {
            if (value == null || value.GetType() != ValueTypeOf(type))
            {
                throw new ArgumentException("Meta data of type " + type + " needs a value of type " + ValueTypeOf(type).Name);
            }
            if (type == MetaDataType.Matrix4 && ((float[])value).Length != 16)
            {
                throw new ArgumentException("Meta data of type Matrix4 needs 16 numbers");
            }
            if (type == MetaDataType.DirectionNormalized)
            {
                return ((Vec3)value).GetNormalized();
            }
            if (type == MetaDataType.DirectionArrayNormalized)
            {
                return Array.ConvertAll((Vec3[])value, d => d.GetNormalized());
            }
            Array array = value as Array;
            return array != null ? array.Clone() : value;
        }

        internal MetaData Copy()
        {
            Array array = Value as Array;
            return array != null ? new MetaData(Type, array.Clone()) : this;
        }
    }
}
