/*
 * Wraps native mesh elements in small value types that hold only a raw pointer: Triangle holds a
 * CTriangle* and Vertex a CVertex*, so copies of either refer to the same native element. Vertex
 * reads and writes its attributes by passing its pointer to MelsaRen.CGlobal functions. Most of
 * these check for a null pointer first and then return 0, false, UNDEFINED or an empty array
 * instead of calling native code. Neighbors and adjacent triangles are fetched by asking for a
 * count and then for each index below it. Equality between two Vertex values compares pointers,
 * not positions.
 */
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System;
using MelsaRen;
using System.Runtime.CompilerServices;

namespace VelneBex
{
    unsafe public partial struct Triangle
    {
        /// <summary>
        /// The only state; a Triangle made by NullPtr or by new Triangle(null) carries a null here.
        /// </summary>
        private unsafe MelsaRen.CTriangle* pTri;
        public unsafe Triangle(MelsaRen.CTriangle* pTri)
        {
            this.pTri = pTri;
        }

        public static unsafe Triangle NullPtr
        {
            get
            {
                Triangle t;
                t.pTri = null;
                return t;
            }
        }

        /// <summary>
        /// Gets and sets corner vertices through GetVertex and SetVertex, typed as ValueType, so
        /// callers receive a boxed value.
        /// </summary>
        public ValueType this[int id]
        {
            get { return GetVertex(id); }
            set { SetVertex(value, id); }
        }

        /// <summary>
        /// Returns the raw pointer unchanged, as GetTriangle also does; it is null for NullPtr.
        /// </summary>
        public unsafe MelsaRen.CTriangle* __native()
        {
            return pTri;
        }

        /// <summary>
        /// True only when all three corners, indices 0 to 2, come back non-null from GetVertex.
        /// </summary>
        public bool HasVertices
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return (GetVertex(0) !=null && GetVertex(1) != null && GetVertex(2)!=null); }
        }

        public unsafe MelsaRen.CTriangle* GetTriangle()
        {
            return pTri;
        }
    }
    
    unsafe public partial struct Vertex
    {
        /// <summary>
        /// A Vertex with a null pointer, which the null-checked members below treat as having no
        /// data.
        /// </summary>
        public static unsafe Vertex NullPtr
        {
            get
            {
                Vertex v;
                v.pVertex = null;
                return v;
            }
        }

        unsafe public Vertex(MelsaRen.CVertex* pVertex)
        {
            this.pVertex = pVertex;
        }

        /// <summary>
        /// Comparing with a Vec3 compares position values, unlike Vertex-to-Vertex equality below.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator ==(Vertex v, Vec3 w) { return v.Position == w; }
        /// <summary>
        /// Identity, not geometry: two wrappers are equal exactly when they hold the same pointer,
        /// so two distinct vertices at one position compare unequal.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator ==(Vertex v1, Vertex v2) { return v1.pVertex == v2.pVertex; }
        /// <summary>
        /// A null reference gives false, and a boxed value that is not a Vertex makes the cast
        /// throw InvalidCastException.
        /// </summary>
        [SpecialName][return: MarshalAs(UnmanagedType.U1)]
        public static bool op_Equality(Vertex v1, ValueType v2)
        {
            if (object.ReferenceEquals(null, v2)) return false;
            unsafe { return v1.pVertex == ((Vertex)v2).pVertex; }
        }

        public double distanceTo(Vertex v)
        {
            return (v.Position - this.Position).GetLength();
        }

        public double distanceTo(Vec3 v)
        {
            return (v - this.Position).GetLength();
        }

        /// <summary>
        /// Indexes the position: 0 is x, 1 is y, 2 is z, and any other index throws.
        /// </summary>
        public double this[int i]
        {
            get
            {
                switch (i)
                {
                    case 0:return Position.x;
                    case 1:return Position.y;
                    case 2:return Position.z;
                    default:throw new Exception("Invalid Vec3 Index");
                }
            }
        }

        #region Values
        /// <summary>
        /// Does nothing when the pointer is null; the float overload below behaves the same.
        /// </summary>
        unsafe public void SetColorAlpha(byte alphaAsByte)
        {
            if(pVertex!=null)
                MelsaRen.CGlobal.VertexSetColorAlpha( pVertex,alphaAsByte);
        }
        unsafe public void SetColorAlphaFloat(float alphaFloat)
        {
            if(pVertex!=null)
                MelsaRen.CGlobal.VertexSetColorAlphaFloat( pVertex,alphaFloat);
        }
        /// <summary>
        /// Both alpha getters return 0 for a null pointer.
        /// </summary>
        unsafe public byte GetColorAlpha() { return (pVertex != null) ? MelsaRen.CGlobal.VertexGetColorAlpha(pVertex) : (byte)0; }
        unsafe public float GetColorAlphaFloat() { return (pVertex != null) ? MelsaRen.CGlobal.VertexGetColorAlphaFloat(pVertex) : 0.0f; }

        /// <summary>
        /// The setter drops the write without error when the pointer is null.
        /// </summary>
        unsafe public float DeformationWeight { get { return (pVertex != null) ? MelsaRen.CGlobal.MeshGetDeformationWeight(pVertex) : 0.0f; } 
            set { if(pVertex!=null) MelsaRen.CGlobal.MeshSetDeformationWeight(pVertex,value); } }

        /// <summary>
        /// Clears first, then sets. Because &amp; binds tighter than |, the result is (label &amp;
        /// ~afterDeletingTheseBits) | setTheseBits, so a bit named in both ends up set. Example:
        /// label 0110, delete 0010, set 1000 gives 0100 | 1000 = 1100.
        /// </summary>
        public void ChangeFeatureLabel(FeatureLabel setTheseBits, FeatureLabel afterDeletingTheseBits)
        {
            this.FeatureLabel = (this.FeatureLabel & ~(afterDeletingTheseBits) | (setTheseBits));
        }
        /// <summary>
        /// True when any bit of fl is set, not only when all of them are; an fl of 0 yields false.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool FeatureLabelExists(FeatureLabel fl) { return (!((this.FeatureLabel & fl) == 0)); }
        public void ActivateFeatureLabel(FeatureLabel fl) { this.FeatureLabel |= fl; }
        public void DeactivateFeatureLabel(FeatureLabel fl) { this.FeatureLabel &= ~(fl); }

        unsafe public SurfaceType SurfaceType
        {
            get { return (pVertex != null) ? (SurfaceType)MelsaRen.CGlobal.VertexGetSurfaceType(pVertex) : SurfaceType.UNDEFINED; }
            set { if(pVertex!=null) MelsaRen.CGlobal.VertexSetSurfaceType(pVertex, (MelsaRen.SurfaceType)value); }
        }

        unsafe public int Number
        {
            get { return (pVertex != null) ? MelsaRen.CGlobal.VertexGetNumber(pVertex) : 0; }
            set { if(pVertex!=null) MelsaRen.CGlobal.MeshSetVertexNumber(pVertex, value); }
        }
        
        /// <summary>
        /// Unlike the other null-checked members, a null pointer reports true here.
        /// </summary>
        unsafe public bool IsBoundaryPoint { [return: MarshalAs(UnmanagedType.U1)] get { if (pVertex == null) return true; else return MelsaRen.CGlobal.VertexIsBoundaryPoint(pVertex); } }
        #endregion Values
        
     #region Operators
        [return: MarshalAs(UnmanagedType.U1)]
        public static bool operator !=(Vertex v, Vec3 w) { return v.Position != w; }
        /// <summary>
        /// Negation of pointer identity, matching == above.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public static unsafe bool operator !=(Vertex v1, Vertex v2) { return !(v1.pVertex == v2.pVertex); }

#pragma warning disable HAA301
        public bool isNaN_Or_Infinity { [return: MarshalAs(UnmanagedType.U1)] get { return Position.isNaN_Or_Infinity; } }
        public bool isInfinity { [return: MarshalAs(UnmanagedType.U1)] get { return Position.isInfinity; } }
        public bool isNaN { [return: MarshalAs(UnmanagedType.U1)] get { return Position.isNaN; } }
#pragma warning restore HAA301
        /// <summary>
        /// Returns the difference of this.Position - v
        /// </summary>
        public static Vec3 operator -(Vertex u, Vec3 v) { return u.Position - v; }
        /// <summary>
        /// These arithmetic operators work on the position and yield a Vec3, not a Vertex.
        /// </summary>
        public static Vec3 operator -(Vertex v) { return -v.Position; }

        /// <summary>
        /// Returns the sum of this.Position + v
        /// </summary>
        public static Vec3 operator +(Vertex u, Vec3 v) { return u.Position + v; }
        public static Vec3 operator *(Vertex v, double d) { return v.Position * d; }
        public static Vec3 operator /(Vertex v, double d) { return v.Position / d; }

        /// <summary>
        /// Each compound-assignment method reads Position, computes a new Vec3 and assigns it back
        /// through the Position setter.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void op_AdditionAssignment(Vec3 v) { Position = Position + v; }
        [System.Runtime.CompilerServices.SpecialName]
        public void op_MultiplicationAssignment(int d) { Position = Position * d; }
        /// <summary>
        /// The float overloads widen the factor to double before applying it.
        /// </summary>
        [System.Runtime.CompilerServices.SpecialName]
        public void op_MultiplicationAssignment(float d) { Position = Position * (double)d; }
        [System.Runtime.CompilerServices.SpecialName]
        public void op_MultiplicationAssignment(double d) { Position = Position * d; }
        [System.Runtime.CompilerServices.SpecialName]
        public void op_DivisionAssignment(int d) { Position = Position / d; }
        [System.Runtime.CompilerServices.SpecialName]
        public void op_DivisionAssignment(float d) { Position = Position / (double)d; }
        [System.Runtime.CompilerServices.SpecialName]
        public void op_DivisionAssignment(double d) { Position = Position / d; }
        #endregion Operators

        #region Pointer
        public unsafe MelsaRen.CVertex* __native()
        {
            return pVertex;
        }
        #endregion Pointer
        
        #region Geometry
        /// <summary>
        /// Forwards to the four-argument overload with 0 as the last argument.
        /// </summary>
        unsafe public List<Vertex> GetNeighborhood(double maxEuclideanDistance, FeatureLabel stopOnTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
        {
            return this.GetNeighborhood(maxEuclideanDistance, stopOnTheseFeatureLabels, restrictToTheseFeatureLabels, 0);
        }
        #endregion Geometry
        
        unsafe public MelsaRen.CVertex* GetVertex()
        {
            return pVertex;
        }

        unsafe public int NeighborCount { get { return (pVertex == null) ? 0 : MelsaRen.CGlobal.VertexGetNeighborCount(pVertex); } }
        unsafe public int TriangleCount { get { return (pVertex == null) ? 0 : MelsaRen.CGlobal.VertexGetTriangleCount(pVertex); } }
        
        /// <summary>
        /// Reads NeighborCount once, allocates that many entries and fills each from the neighbor
        /// at that index. A null pointer gives a count of 0 and thus an empty array with no native
        /// call.
        /// </summary>
        unsafe public Vertex[] GetNeighbors()
        {
            int n = this.NeighborCount;
            Vertex[] theVector = new Vertex[n];
            {
                for (int nn = 0; nn < n; ++nn)
                {
                    Vertex vNew;
                    // Assigns the field directly, giving the same result as the pointer
                    // constructor.
                    vNew.pVertex = MelsaRen.CGlobal.VertexGetNeighborAt(pVertex, nn);
                    theVector[nn] = vNew;
                }
            }
            return theVector;
        }

        unsafe public Vertex GetNeighborAt(int id)
        {
            // An index at or above the count returns NullPtr without calling native code. With a
            // null pointer the count is 0, so every non-negative index lands here.
            if (NeighborCount <= id) return Vertex.NullPtr;
            return new Vertex(MelsaRen.CGlobal.VertexGetNeighborAt(pVertex, id));
        }


        /// <summary>
        /// Follows the same count-then-index pattern as GetNeighbors, applied to adjacent
        /// triangles.
        /// </summary>
        unsafe public Triangle[] GetTriangles()
        {
            int n = this.TriangleCount;
            Triangle[] theVector = new Triangle[n];
            {
                for (int nn = 0; nn < n; ++nn)
                {
                    theVector[nn] = new Triangle(MelsaRen.CGlobal.VertexGetTriangleAt(pVertex, nn));
                }
            }
            return theVector;
        }

        unsafe public Triangle GetTriangleAt(int id)
        {
            // An out-of-range index gives a Triangle wrapping null, the same as Triangle.NullPtr.
            if (TriangleCount <= id) return new Triangle(null);
            return new Triangle(MelsaRen.CGlobal.VertexGetTriangleAt(pVertex, id));
        }

        /// <summary>
        /// This and the following native measures return 0 for a null pointer, so 0 does not tell
        /// an empty wrapper from a real zero result.
        /// </summary>
        unsafe public double CalculateVoronoiArea()
        {
            if (pVertex != null) return MelsaRen.CGlobal.VertexCalculateVoronoiArea(pVertex);
            else return 0;
        }

        unsafe public double CalculateAMixed()
        {
            if (pVertex != null) return MelsaRen.CGlobal.VertexCalculateAMixed(pVertex);
            else return 0;
        }

        unsafe public double GetNeighborDistanceAverage()
        {
            if (pVertex != null) return MelsaRen.CGlobal.VertexGetNeighborDistanceAverage(pVertex);
            else return 0;
        }

        unsafe public double GetNeighborDistanceMaximum()
        {
           if(pVertex!=null) return MelsaRen.CGlobal.VertexGetNeighborDistanceMaximum(pVertex);
           else return 0;
        }


        unsafe public double GetNeighborDistanceMinimum()
        {
           if(pVertex!=null) return MelsaRen.CGlobal.VertexGetNeighborDistanceMinimum(pVertex);
           else return 0;
        }

        unsafe public double GetAreaOfTriangles()
        {
           if(pVertex!=null) return MelsaRen.CGlobal.VertexGetAreaOfTriangles(pVertex);
           else return 0;
        }
        
        /// <summary>
        /// Determines whether this vertex and the passed vertex are part of an edge that 
        /// is connected to only one triangle. Such edges usually lie on the boundary of meshes.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        unsafe public bool IsBoundaryEdge(ValueType v) 
        {
            // Passes both vertex pointers and null for the remaining three arguments. The cast
            // throws if v is not a boxed Vertex, and a null pointer on this side gives false.
            if (pVertex != null) return MelsaRen.CGlobal.IsBoundaryEdge(pVertex, ((Vertex)v).pVertex, null, null, null); 
            else return false;
        }

        /// <summary>
        /// Copies of the struct share this pointer.
        /// </summary>
        unsafe private MelsaRen.CVertex* pVertex;
    }
}
