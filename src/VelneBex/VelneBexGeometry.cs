using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using MelsaRen;


namespace VelneBex
{
    [Serializable]
    unsafe public partial struct ABox3
    {
        /// <summary>
        /// Union of all non-empty boxes in the list; a null or empty list, or one with only empty
        /// boxes, gives EmptyBox.
        /// </summary>
        public ABox3(List<ABox3> boxes)
        {
            this = EmptyBox;
            if (boxes == null || boxes.Count == 0) return;

            // The first non-empty box seeds the result so ExtendBy starts from real bounds; the
            // loop below extends it again by that same box, which is harmless.
            int validBox = 0;
            while (validBox < boxes.Count)
            {
                if (!boxes[validBox].IsEmpty)
                {
                    this = boxes[validBox];
                    break;
                }
                ++validBox;
            }
            // Empty boxes are skipped because their infinite corners would otherwise be added as
            // points.
            for (int i = validBox; i < boxes.Count; ++i)
            {
                if (!boxes[i].IsEmpty)
                    ExtendBy(boxes[i]);
            }
        }

        public ABox3(Vec3 Min, Vec3 Max)
        {
            m_Min = Min;
            m_Max = Max;
        }

        public Vec3 Center { get { return (m_Max + m_Min) / 2.0; } }

        /// <summary>
        /// Scales each axis about the center by the matching component of s, e.g. min 0, max 4, s
        /// 0.5 gives min 1, max 3.
        /// </summary>
        public ABox3 GetScaled(Vec3 s)
        {
            ABox3 box;
            Vec3 v;
            v = Center + (m_Min - Center).MultiplyComponents(s);
            box.m_Min = v;
            v = Center + (m_Max - Center).MultiplyComponents(s);
            box.m_Max = v;

            return box;
        }

        /// <summary>
        /// Uniform scale about the center; d of 2 on [0,4] gives [-2,6]. A negative d swaps min and
        /// max, so the result reads as empty.
        /// </summary>
        public ABox3 GetScaled(double d)
        {
            ABox3 box;
            Vec3 v;
            Vec3 center = Center;
            v = center + (m_Min - center) * d;
            box.m_Min = v;
            v = center + (m_Max - center) * d;
            box.m_Max = v;

            return box;
        }

        public Vec3 Min { get { return m_Min; } set { m_Min = value; } }

        public Vec3 Max { get { return m_Max; } set { m_Max = value; } }

        /// <summary>
        /// Min at +infinity and max at -infinity make IsEmpty true and let the first ExtendBy point
        /// replace both corners.
        /// </summary>
        public static ABox3 EmptyBox 
        {
            get
            {
                ABox3 box;
                box.m_Min = Vec3.PositiveInfinity;
                box.m_Max = Vec3.NegativeInfinity;
                return box;
            }
        }
        public void MakeEmpty()
        {
            m_Min = Vec3.PositiveInfinity;
            m_Max = Vec3.NegativeInfinity;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Intersect(ABox3 box)
        {
            // Empty boxes never intersect anything, even each other.
            if (IsEmpty || box.IsEmpty) return false;

            if (!GetIntersection(box).IsEmpty) return true;
            return false;
        }

        /// <summary>
        /// Bounds are inclusive, so a point on a face or corner counts as inside. NaN coordinates
        /// fail every comparison and give false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool Intersect(Vec3 p)
        {
            if (IsEmpty) return false;

            if (p.x >= m_Min.x && p.y >= m_Min.y && p.z >= m_Min.z &&
                p.x <= m_Max.x && p.y <= m_Max.y && p.z <= m_Max.z)
                return true;
            return false;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Vec3 p) { return Intersect(p); }

        public bool IsEmpty
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A box with min above max on any single axis is empty; a zero-size box (min equal
                // to max) is not.
                if (m_Min.x > m_Max.x || m_Min.y > m_Max.y || m_Min.z > m_Max.z)
                    return true;

                return false;
            }
        }

        public void ExtendBy(Vec3 v)
        {
            // An empty box becomes the single point v rather than growing from its infinite
            // corners.
            if (IsEmpty)
            {
                m_Min = v;
                m_Max = v;
            }
            else
            {
                if (m_Min.x > v.x) m_Min.x = v.x;
                if (m_Max.x < v.x) m_Max.x = v.x;

                if (m_Min.y > v.y) m_Min.y = v.y;
                if (m_Max.y < v.y) m_Max.y = v.y;

                if (m_Min.z > v.z) m_Min.z = v.z;
                if (m_Max.z < v.z) m_Max.z = v.z;
            }
        }

        /// <summary>
        /// Extending by both corners covers the whole box. For an empty argument the corners are
        /// infinite, so callers skip empty boxes first.
        /// </summary>
        public void ExtendBy(ABox3 box)
        {
            ExtendBy(box.m_Min);
            ExtendBy(box.m_Max);
        }

        /// <summary>
        /// Extends the ABox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="x">by x to the left, and x to the right.</param>
        /// <param name="y">by y left and up and y right and down.</param>
        /// <param name="z">by z toward the observer and away.</param>
        public ABox3 GetExtendedAxisLengthOffset(double x, double y, double z)
        {
            ABox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(x, y, z);
            return substituteM;
        }
        /// <summary>
        /// Extends the ABox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="v">This vector gives the per-axis-value to extend the ABox3.</param>
        public ABox3 GetExtendedAxisLengthOffset(Vec3 v)
        {
            ABox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(v);
            return substituteM;
        }
        public ABox3 GetExtendedAxisLengthOffset(double v)
        {
            ABox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(v, v, v);
            return substituteM;
        }
        /// <summary>
        /// Extends the ABox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="v">This vector gives the per-axis-value to extend the ABox3.</param>
        public void ExtendAxisLengthOffset(Vec3 v)
        {
            ExtendAxisLengthOffset(v.x, v.y, v.z);
        }

        /// <summary>
        /// Extends the ABox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="x">by x to the left, and x to the right.</param>
        /// <param name="y">by y left and up and y right and down.</param>
        /// <param name="z">by z toward the observer and away.</param>
        public void ExtendAxisLengthOffset(double x, double y, double z)
        {
            // Grows each axis by the given amount on both sides, so the length grows by twice it:
            // x 1 on [0,4] gives [-1,5]. Negative amounts shrink the box and can make it empty.
            Vec3 vec = new Vec3(x, y, z);
            m_Min = m_Min - vec;
            m_Max.op_AdditionAssignment(vec);
        }
        public void ExtendAxisLengthOffset(double v)
        {
            ExtendAxisLengthOffset(v, v, v);
        }

        unsafe public void __fromNative(void* pAbox3)
        {
            __fromNative((MelsaRen.NativeBox3*)pAbox3);
        }

        unsafe public void __toNative(void* pAbox3)
        {
            __toNative((MelsaRen.NativeBox3*)pAbox3);
        }

        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly)
        {
            return GetNearestPoint(point, onSurfaceOnly, out _);
        }

        /// <summary>
        /// Half-extent along the world axis closest to the given direction, e.g. extents (4,2,6)
        /// and direction (0,0,-1) give (0,0,3).
        /// </summary>
        public Vec3 GetAxis(Vec3 axisThatCorrespondsToThis)
        {
            return Vec3.Axis(GetAxisId(axisThatCorrespondsToThis)).MultiplyComponents((this.Extends) * 0.5);
        }

        public Vec3 GetAxis(int axisID)
        {
            return Vec3.Axis(axisID).MultiplyComponents((this.Extends) * 0.5);
        }

        /// <summary>
        /// Returns the index (0 x, 1 y, 2 z) of the largest absolute component. On ties x wins over
        /// y and z, and y wins over z.
        /// </summary>
        public int GetAxisId(Vec3 axisThatCorrespondsToThisDirection)
        {
            double dAbsAxisCorrespondingToThis_z = Math.Abs(axisThatCorrespondsToThisDirection.z);
            double dAbsAxisCorrespondingToThis_y = Math.Abs(axisThatCorrespondsToThisDirection.y);
            double dAbsAxisCorrespondingToThis_x = Math.Abs(axisThatCorrespondsToThisDirection.x);

            if (dAbsAxisCorrespondingToThis_x < dAbsAxisCorrespondingToThis_y)
            {
                if (dAbsAxisCorrespondingToThis_y < dAbsAxisCorrespondingToThis_z)
                    return 2;

                return 1;
            }
            else if (dAbsAxisCorrespondingToThis_x < dAbsAxisCorrespondingToThis_z)
            {
                return 2;
            }

            return 0;
        }

        public double DiagonalLength { get { return this.Extends.GetLength(); } }

        /// <summary>
        /// Full size per axis (max minus min), not half-size; on an empty box the components are
        /// negative infinity.
        /// </summary>
        public Vec3 Extends { get { return m_Max-m_Min; } }

       /*
        * Data
        */
        private Vec3 m_Min, m_Max;
    }


    [Serializable]
    unsafe public partial struct OBox3
    {
        #region Constructors

        /// <summary>
        /// Same union logic as the ABox3 list constructor, but each box is converted to OBox3
        /// first.
        /// </summary>
        public OBox3(List<ABox3> boxes)
        {
            this = EmptyBox;
            if (boxes == null || boxes.Count == 0) return;

            int validBox = 0;
            while (validBox < boxes.Count)
            {
                if (!boxes[validBox].IsEmpty)
                {
                    this = (OBox3)boxes[validBox];
                    break;
                }
                ++validBox;
            }
            for (int i = validBox; i < boxes.Count; ++i)
            {
                if (!boxes[i].IsEmpty)
                    ExtendBy(boxes[i], false);
            }
        }


        public OBox3(Matrix4 MatrixFromStandardBox)
        {
            _MatrixFromStandardBox = MatrixFromStandardBox;
        }
        #endregion Constructors

        #region Attributes
        /// <summary>
        /// A box has the same edge topology oriented or not, so the axis-aligned edge list is
        /// shared.
        /// </summary>
        public static List<KeyValuePair<int, int>> EdgeIDs { get { return ABox3.EdgeIDs; } }

        /// <summary>
        /// Use this box for all intents of display and transformation. The actual orientation 
        /// of the box and thus the OBox3 itself lie in the matrix.
        /// </summary>
        public Matrix4 MatrixFromStandardBox { get { return _MatrixFromStandardBox; } set { _MatrixFromStandardBox = value; } }

        public Vec3 GetNearestPoint(Vec3 point, [MarshalAs(UnmanagedType.U1)] bool onSurfaceOnly)
        {
            bool ignored = false;
            return GetNearestPoint(point, onSurfaceOnly, ref ignored);
        }

        #region Transformation methods
        /// <summary>
        /// Scales the coordinate axes of the OBox3. The box is scaled from its center.
        /// For non-uniform scaling, the scaled box may only be represented as an OBox3 where
        /// there is no shearing for the transformations that were previously applied. 
        /// </summary>
        public OBox3 GetScaled(double s)
        {
            return GetScaled(new Vec3(s, s, s));
        }

        /// <summary>
        /// Transforms the OBox3 from the coordinate system space of this box to the standard box.
        /// </summary>
        public Matrix4 MatrixToStandardBox
        {
            // Computed anew on every access; an empty box has a zero matrix, which cannot be
            // inverted.
            get { return _MatrixFromStandardBox.Inverse(); } 
            set { _MatrixFromStandardBox = value.Inverse(); }
        }
        #endregion

        public static OBox3 EmptyBox
        {
            get
            {
                OBox3 box;
                // The zero matrix marks an empty oriented box.
                box._MatrixFromStandardBox = Matrix4.Zero;
                return box;
            }
        }
        public void MakeEmpty()
        {
            this = EmptyBox;
        }
        /// <summary>
        /// Extends the OBox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="x">by x to the left, and x to the right.</param>
        /// <param name="y">by y left and up and y right and down.</param>
        /// <param name="z">by z toward the observer and away.</param>
        public OBox3 GetExtendedAxisLengthOffset(double x, double y, double z)
        {
            OBox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(x, y, z);
            return substituteM;
        }

        public OBox3 GetExtendedAxisLengthOffset(Vec3 v)
        {
            OBox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(v);
            return substituteM;
        }
        public OBox3 GetExtendedAxisLengthOffset(double v)
        {
            OBox3 substituteM = this;
            substituteM.ExtendAxisLengthOffset(v, v, v);
            return substituteM;
        }

        /// <summary>
        /// Extends the OBox3 without changing its position.
        /// </summary>
        /// 
        /// <param name="v">This vector gives the per-axis-amounts to extend the OBox3.</param>
        public void ExtendAxisLengthOffset(Vec3 v)
        {
            ExtendAxisLengthOffset(v.x, v.y, v.z);
        }

        public void ExtendAxisLengthOffset(double v)
        {
            ExtendAxisLengthOffset(v, v, v);
        }

        public Vec3 GetAxis(Vec3 axisThatCorrespondsToThis)
        {
            return GetAxis(GetAxisId(axisThatCorrespondsToThis));
        }

        public double DiagonalLength { get { return Diagonal.GetLength(); } }

        [return: MarshalAs(UnmanagedType.U1)]
        public bool Contains(Vec3 p) { return Intersect(p); }

        public Vec3 AxisLengths
        {
            get
            {
                // Each axis length is the length of the transformed axis vector from GetAxis, so
                // it reflects scaling in the matrix.
                double zLength = GetAxis(2).GetLength();
                double yLength = GetAxis(1).GetLength();
                double xLength = GetAxis(0).GetLength();

                return new Vec3(xLength, yLength, zLength);
            }
        }
        #endregion Attributes

        /*
        * Data
        */
        private Matrix4 _MatrixFromStandardBox;
    }



    /// <summary>
    /// Center plus three axis vectors, serialisable; NaN, infinite or zero values mark a part as
    /// missing.
    /// </summary>
    [Serializable]
    unsafe public struct OBox3CenterAndAxisRepresentation
    {

        public OBox3CenterAndAxisRepresentation(Vec3 center, Vec3 axisX, Vec3 axisY, Vec3 axisZ)
        {
            AxisX = axisX;
            AxisY = axisY;
            AxisZ = axisZ;

            _center = center;
            // A NaN or infinite center is treated as not given, rather than being stored as a real
            // value.
            _centerIsSpecified = !center.isNaN_Or_Infinity;
        }

        [System.Xml.Serialization.XmlIgnore]
        public bool AxisXSpecified { [return: MarshalAs(UnmanagedType.U1)] get { return !AxisX.isNaN_Or_Infinity && !AxisX.isZeroVector; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool AxisYSpecified { [return: MarshalAs(UnmanagedType.U1)] get { return !AxisY.isNaN_Or_Infinity && !AxisY.isZeroVector; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool AxisZSpecified { [return: MarshalAs(UnmanagedType.U1)] get { return !AxisZ.isNaN_Or_Infinity && !AxisZ.isZeroVector; } }

        /// <summary>
        /// An invalid value only clears the flag, leaving the old center stored but reported as
        /// unspecified.
        /// </summary>
        public Vec3 Center { get { return _center; } set { if (!value.isNaN_Or_Infinity) { _center = value; _centerIsSpecified = true; } else _centerIsSpecified = false; } }
        [System.Xml.Serialization.XmlIgnore]
        public bool CenterSpecified { [return: MarshalAs(UnmanagedType.U1)] get { return _centerIsSpecified; } }

        /// <summary>
        /// Creates an OBox3 structure based on the data of this OBox3CenterAndAxisRepresentation.
        /// If one value is missing (Center, AxisX...), then an empty box is returned.
        /// To find out whether values are missing, you can use the methods AxisXSpecified, AxisYSpecified, AxisZSpecified, CenterSpecified.
        /// </summary>
        public OBox3 GetOBox3()
        {
            OBox3 ret = default(OBox3);
            // All four parts must be valid; the OBox3 is built only then, otherwise the
            // zero-matrix empty box is returned.
            if (_centerIsSpecified && !AxisX.isNaN_Or_Infinity && !AxisX.isZeroVector &&
                !AxisY.isNaN_Or_Infinity && !AxisY.isZeroVector &&
                !AxisZ.isNaN_Or_Infinity && !AxisZ.isZeroVector)
                return (new OBox3(_center, AxisX, AxisY, AxisZ));

            ret.MatrixFromStandardBox = Matrix4.Zero;
            return (ret);
        }

        public OBox3CenterAndAxisRepresentation GetTransformed(Matrix4 mat)
        {
            // Axes are directions, so translation is left out; the center goes through the full
            // matrix.
            Vec3 axisZ = mat.MultDirMatrix(AxisZ);
            Vec3 axisY = mat.MultDirMatrix(AxisY);
            Vec3 axisX = mat.MultDirMatrix(AxisX);

            Vec3 center;
            if (_centerIsSpecified)
            {
                Vec3 c = _center;
                center = mat.Mult(c);
            }
            else
                center = Vec3.NaN;

            return new OBox3CenterAndAxisRepresentation(center, axisX, axisY, axisZ);
        }

        /*
        * Data Members
        */

        public Vec3 AxisX;
        public Vec3 AxisY;
        public Vec3 AxisZ;

        private Vec3 _center;
        private bool _centerIsSpecified;
    }
}
