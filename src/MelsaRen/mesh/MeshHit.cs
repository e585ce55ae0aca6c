using System.Runtime.InteropServices;
using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// One answer of a ray or nearest-point query on a mesh (Module1.Object3D_FindRay... /
    /// Object3D_FindNearestPoint...): the triangle, its corner nearest to the found point, the
    /// point in world and in mesh coordinates, the world face normal (unit, in the triangle's
    /// winding), the world distance to the ray origin or query point, and the barycentric weights
    /// of corners 1 and 2 (corner 0 has 1 - U - V).
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public unsafe struct MeshHit
    {
        public CTriangle* Triangle;
        public CVertex* Vertex;
        public Vec3 Location;
        public Vec3 LocationLocal;
        public Vec3 Normal;
        public double Distance;
        public double U;
        public double V;
    }
}
