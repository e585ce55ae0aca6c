using System;

namespace VelneBex
{
    /// <summary>
    /// One hit of a ray cast or nearest-point search: the object that was hit, the vertex nearest
    /// to the hit (-1 when there is none), the hit location and the ray, both in world
    /// coordinates, and a free Tag for menus. Built with only an object, it stands for the whole
    /// object: no vertex, and a NaN location.
    /// </summary>
    public class ObjectPartInfo
    {
        public ViewerObject obj;
        public int VertexID;
        public Vec3 LocationGlobal;
        public Ray RayGlobal;
        public object Tag;

        public ObjectPartInfo(ViewerObject obj)
        {
            this.obj = obj;
            VertexID = -1;
            LocationGlobal = Vec3.NaN;
        }

        public ViewerObject ViewerObject
        {
            get { return obj; }
        }

        /// <summary>
        /// Distance from the origin of the ray that found this part to the hit location.
        /// </summary>
        double DistanceToRayOrigin
        {
            get { return (LocationGlobal - RayGlobal.Origin).GetLength(); }
        }

        /// <summary>
        /// Nearer hits sort first. Null entries sort last.
        /// </summary>
        public static int CompareObjectPartInfoByDistanceToRayOrigin(ObjectPartInfo a, ObjectPartInfo b)
        {
            if (a == null || b == null)
            {
                return CompareNulls(a, b);
            }
            return a.DistanceToRayOrigin.CompareTo(b.DistanceToRayOrigin);
        }

        /// <summary>
        /// As CompareObjectPartInfoByDistanceToRayOrigin, but each hit is first brought nearer by
        /// its object's render depth offset in world units, so an object drawn in front of others
        /// is also picked before them. Example: hits at 10 and 12, the second object with an
        /// offset of 5: the second sorts first (7 against 10).
        /// </summary>
        public static int CompareObjectPartInfoByDistanceToRayOriginWithRenderOffsetWorldUnits(ObjectPartInfo a, ObjectPartInfo b)
        {
            if (a == null || b == null)
            {
                return CompareNulls(a, b);
            }
            double da = a.DistanceToRayOrigin - RenderOffsetOf(a);
            double db = b.DistanceToRayOrigin - RenderOffsetOf(b);
            return da.CompareTo(db);
        }

        static double RenderOffsetOf(ObjectPartInfo part)
        {
            return part.obj == null ? 0.0 : part.obj.RenderDepthOffsetInWorldUnits;
        }

        static int CompareNulls(ObjectPartInfo a, ObjectPartInfo b)
        {
            if (a == null)
            {
                return b == null ? 0 : 1;
            }
            return -1;
        }
    }
}
