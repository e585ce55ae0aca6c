using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

namespace VelneBex
{
/// <summary>
/// A Triangle consists of three Vertices.
/// </summary>
public partial struct Triangle
{
	/// <summary>
	/// Holds only a raw native pointer. default(Triangle) and NullPtr both carry null.
	/// </summary>
	private unsafe MelsaRen.CTriangle *pTri;

	public unsafe Triangle(MelsaRen.CTriangle *pTri)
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

	public System.ValueType this[int id]
	{
		get
		{
			return GetVertex(id);
		}
		set
		{
			SetVertex(value, id);
		}

	}

#pragma warning disable 1591 // ignore missing comments for __native()

	public unsafe MelsaRen.CTriangle *__native()
	{
		return pTri;
	}

#pragma warning restore 1591

	public bool HasVertices
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			return GetVertex(0) != null && GetVertex(1) != null && GetVertex(2) != null;
		}
	}
	public unsafe MelsaRen.CTriangle *GetTriangle()
	{
		return pTri;
	}

	/// <summary>
	/// The corner id (0..2) as a boxed Vertex; null for a null triangle, a bad id or a missing corner.
	/// </summary>
	public unsafe System.ValueType GetVertex(int id)
	{
		if (pTri == null)
			return null;
		MelsaRen.CVertex* pV = pTri->GetVertex(id);
		if (pV == null)
			return null;
		return new Vertex(pV);
	}

	/// <summary>
	/// Sets corner id (0..2) to the boxed Vertex v. Ignored for a null triangle, null v or a vertex the
	/// native triangle refuses (another mesh, already a corner).
	/// </summary>
	public unsafe void SetVertex(System.ValueType v, int id)
	{
		if (pTri == null || ReferenceEquals(v, null))
			return;
		pTri->SetVertex(id, ((Vertex)v).__native());
	}
}

/// <summary>
/// A vertex is a point in a triangular mesh consisting of position, normal, texture and color.
/// </summary>
public partial struct Vertex
{

	/// <summary>
	/// The struct holds only a raw native pointer. Copies of a Vertex share one native vertex, so a
	/// setter called on a copy changes what the original sees.
	/// </summary>
	private unsafe MelsaRen.CVertex *pVertex;


	public static unsafe Vertex NullPtr
	{
		get
		{
			Vertex v;
			v.pVertex = null;
			return v;
		}
	}

	/// <summary>
	/// The position in the mesh's coordinate system; (0,0,0) for a null vertex, whose setter does
	/// nothing. Setting it bumps the mesh's position change number.
	/// </summary>
	public unsafe Vec3 Position
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				return pVertexNative->GetPosition();
			return new Vec3(0, 0, 0);
		}
		set
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				pVertexNative->SetPosition(value);
		}
	}

	/// <summary>
	/// The feature label bits of this vertex; 0 for a null vertex, whose setter does nothing.
	/// </summary>
	public unsafe FeatureLabel FeatureLabel
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				return (FeatureLabel)pVertexNative->GetFeatureLabel();
			return FeatureLabel.NONE;
		}
		set
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				pVertexNative->SetFeatureLabel((Int32)value);
		}
	}


	/// <summary>
	/// Compares positions, unlike Vertex-to-Vertex equality, which compares native identity.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	public static bool operator ==(Vertex v, Vec3 w)
	{
		return v.Position == w;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool operator ==(Vertex v1, Vertex v2)
	{
		// Equal only when both wrap the same native vertex. Two distinct vertices at the same
		// position are unequal here.
		return v1.pVertex == v2.pVertex;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool op_Equality(Vertex v1, ValueType v2)
	{
		// A null right side is never equal, even to a Vertex whose pointer is null.
		if (ReferenceEquals(null, v2))
			return false;

		// Unboxing throws InvalidCastException when v2 holds a boxed value of another type.
		return v1.pVertex == ((Vertex)v2).pVertex;
	}

	public static unsafe Vertex op_Implicit(ValueType v)
	{
		// A null argument yields a vertex with a null native pointer, the same as NullPtr.
		if (ReferenceEquals(v, null))
		{
			Vertex v22;
			v22 = new Vertex();
			return v22;
		}
		Vertex v2;
		MelsaRen.CVertex* pVertex = ((Vertex)v).pVertex;
		v2.pVertex = pVertex;
		return v2;
	}

	// computes the euclidean distance to vertex v in 3D
	public double distanceTo(Vertex v)
	{
		// For example, the distance from (0,0,0) to (3,4,0) is 5.
		Vec3 p = this.Position;
		Vec3 Distance = v.Position - p;
		return Distance.GetLength();
	}

// computes the euclidean distance to vetor v in 3D
	public double distanceTo(Vec3 v)
	{
		Vec3 p = this.Position;
		Vec3 Distance = v - p;
		return Distance.GetLength();
	}
	public double this[int i]
	{
		get
		{
			switch (i)
			{
				case 0:
					{
						Vec3 pos = Position;
						return pos.x;
					}
				case 1:
					{
						Vec3 pos = Position;
						return pos.y;
					}
				case 2:
					{
						Vec3 pos = Position;
						return pos.z;
					}
				default:
					// Only 0, 1 and 2 are valid indices; v[1] equals v.y.
					throw new Exception("Invalid Vec3 Index");
			}
		}
	}

	public double PositionX { get { return Position.x; } }
	public double PositionY { get { return Position.y; } }
	public double PositionZ { get { return Position.z; } }

	public double x
	{
		get
		{
			Vec3 pos = Position;
			return pos.x;
		}
	}

	public double y
	{
		get
		{
			Vec3 pos = Position;
			return pos.y;
		}
	}

	public double z
	{
		get
		{
			Vec3 pos = Position;
			return pos.z;
		}
	}
/// <summary>
/// Sets the color alpha channel (transparency) for this vertex.
/// </summary>
/// <param name="alphaAsByte">The alpha value as byte type. <c>0</c> is completly transparent, <c>255</c> is fully visible.</param>
	public unsafe void SetColorAlpha(byte alphaAsByte)
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		// With a null pointer, setters do nothing and getters return 0, 0.0f or UNDEFINED, so a
		// null vertex does not throw in these members.
		if (pVertexNative != null)
		{ 
			pVertexNative->SetColorA(alphaAsByte);
		}
	}


/// <summary>
/// Sets the color alpha channel (transparency) for this vertex.
/// </summary>
/// <param name="alphaFloat">The alpha value as float type. <c>0.0f</c> is completly transparent, <c>1.0f</c> is fully visible.</param>
	public unsafe void SetColorAlphaFloat(float alphaFloat)
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null)
		{ 
			pVertexNative->SetColorAFloat(alphaFloat);
		}
	}
/// <summary>
/// Gets the color alpha of this vertex.
/// </summary>
/// <returns>The alpha value as byte type. <c>0</c> is completly transparent, <c>255</c> is fully visible.</returns>
	public unsafe byte GetColorAlpha()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null)
		{ 
			return (byte)pVertexNative->GetColorA();
		}
		return 0;
	}

/// <summary>
/// Gets the color alpha of this vertex.
/// </summary>
/// <returns>The alpha value as float type. <c>0.0f</c> is completly transparent, <c>1.0f</c> is fully visible.</returns>
	public unsafe float GetColorAlphaFloat()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null)
		{ 
			return pVertexNative->GetColorAFloat();
		}
		return 0.0f;
	}

/// <summary>
/// Gets or sets the deformation weight. The deformation procedure regarding this vertex shouldnt be performed beyond this weight.
/// </summary>
/// <value>
/// The deformation weight.
/// </value>
	public unsafe float DeformationWeight
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				return pVertexNative->GetDeformationWeight();

			return 0.0f;
		}
		set
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				pVertexNative->SetDeformationWeight(value);
		}
	}
	public void ChangeFeatureLabel(FeatureLabel setTheseBits, FeatureLabel afterDeletingTheseBits)
	{
		// Bits are cleared before new ones are set, so a bit named in both masks ends up set. For
		// example, label 0b0110 with delete 0b0100 and set 0b0001 gives 0b0011.
		FeatureLabel = (FeatureLabel)(((Int32)FeatureLabel & ~(Int32)afterDeletingTheseBits)
					  | (Int32)setTheseBits);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public bool FeatureLabelExists(FeatureLabel fl)
	{
		// True when any bit of fl is present, not all of them. Asking for two bits when only one
		// is set still returns true.
		return (FeatureLabel & fl) != 0;
	}
	// Feature Labels can be combined, e.g. adding a feature to a vertex that already has another feature
	public void ActivateFeatureLabel(FeatureLabel fl)
	{
		FeatureLabel |= fl;
	}
	// Feature Labels can be combined, e.g. adding a feature to a vertex that already has another feature
	public void DeactivateFeatureLabel(FeatureLabel fl)
	{
		// Only the bits in fl are cleared; all other bits keep their value.
		FeatureLabel = (FeatureLabel)(Int32)(FeatureLabel & ~fl);
	}
/// <summary>
/// Gets or sets the type of the surface.
/// </summary>
/// <value>
/// The type of the surface.
/// </value>
	public unsafe SurfaceType SurfaceType
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				return (SurfaceType)pVertexNative->GetSurfaceType();
			return VelneBex.SurfaceType.UNDEFINED;
		}
		set
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				pVertexNative->SetSurfaceType((MelsaRen.SurfaceType)value);
		}
	}

	public unsafe int Number
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				return pVertexNative->GetNumber();

			return 0;
		}
		set
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative != null)
				pVertexNative->SetNumber(value);
		}
	}

	/// <summary>
	/// Determines if the vertex is at an open boundary of the mesh
	/// </summary>
	public unsafe bool IsBoundaryPoint
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			// Unlike the other getters, a null vertex reports true here and is treated as lying on
			// a boundary.
			if (pVertexNative == null)
				return true;

			return pVertexNative->IsBoundaryPoint();
		}
	}


	public unsafe Vertex(MelsaRen.CVertex* pVertex)
	{
		this.pVertex = pVertex;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static bool operator !=(Vertex v, Vec3 w)
	{
		return v.Position != w;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	public static unsafe bool operator !=(Vertex v1, Vertex v2)
	{
		return v1.pVertex != v2.pVertex;

	}

	public bool isNaN_Or_Infinity
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			Vec3 pos = Position;
			return pos.isNaN_Or_Infinity;
		}
	}

	public bool isInfinity
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			Vec3 pos = Position;
			return pos.isInfinity;
		}
	}

	public bool isNaN
	{
		[return: MarshalAs(UnmanagedType.U1)]
		get
		{
			Vec3 pos = Position;
			return pos.isNaN;
		}
	}


	public static Vec3 operator -(Vertex u, Vec3 v)
	{
		return u.Position - v;
	}

	public static Vec3 operator -(Vertex v)
	{
		return -v.Position;
	}

	public static Vec3 operator +(Vertex u, Vec3 v)
	{
		return u.Position + v;
	}

	
	public static Vec3 operator *(Vertex v, double d)
	{
		return v.Position * d;
	}

	public static Vec3 operator /(Vertex v, double d)
	{
		return v.Position / d;
	}

	public void op_AdditionAssignment(Vec3 v)
	{
		// Writes back through the Position setter, so every copy sharing this native vertex sees
		// the move.
		Position = Position + v;
	}

	public void op_MultiplicationAssignment(int d)
	{
		Position = Position * d;
	}

	public void op_MultiplicationAssignment(float d)
	{
		Position = Position * (double)d;
	}

	public void op_MultiplicationAssignment(double d)
	{
		Position = Position * d;
	}

	public void op_DivisionAssignment(int d)
	{
		// Dividing by int 2 halves each coordinate, because the divisor is converted to double
		// first.
		Position = Position / d;
	}

	public void op_DivisionAssignment(float d)
	{
		Position = Position / (double)d;
	}

	public void op_DivisionAssignment(double d)
	{
		Position = Position / d;
	}

#pragma warning disable 1591 // ignore missing comments for __native()

	public unsafe MelsaRen.CVertex* __native()
	{
		return pVertex;
	}

#pragma warning restore 1591

/// <summary>
/// Gets the neighborhood.
/// </summary>
/// <param name="maxEuclideanDistance">The maximum euclidean distance.</param>
/// <param name="stopOnTheseFeatureLabels">Stop expanding the neighborhood at the border of these Feature Labels. That excludes these vertices in the result.</param>
/// <param name="restrictToTheseFeatureLabels">Only search vertices of these Feature Labels.</param>
/// <returns>The computed neighborhood.</returns>
	public List<Vertex> GetNeighborhood(double maxEuclideanDistance
		, FeatureLabel stopOnTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
	{
		return GetNeighborhood(maxEuclideanDistance
			, stopOnTheseFeatureLabels, restrictToTheseFeatureLabels, SurfaceType.UNDEFINED);
	}

	/// <summary>
	/// Breadth-first over the mesh edges from this vertex (which comes first), up to maxEuclideanDistance
	/// from it. A restrictToSurfaceType of UNDEFINED means no restriction. Empty for a null vertex.
	/// </summary>
	public unsafe List<Vertex> GetNeighborhood(double maxEuclideanDistance
		, FeatureLabel stopOnTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels, SurfaceType restrictToSurfaceType)
	{
		List<Vertex> result = new List<Vertex>();
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative == null)
			return result;
		IntPtr[] found = pVertexNative->GetNeighborhood(maxEuclideanDistance
			, (Int32)stopOnTheseFeatureLabels, (Int32)restrictToTheseFeatureLabels, (MelsaRen.SurfaceType)restrictToSurfaceType);
		foreach (IntPtr p in found)
			result.Add(new Vertex((MelsaRen.CVertex*)p));
		return result;
	}



	public unsafe MelsaRen.CVertex *GetVertex()
	{
		return pVertex;
	}

	public unsafe int NeighborCount
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative == null) // nullptr protection
				return 0;

			return pVertexNative->GetNeighborCount();
		}
	}

	public unsafe int TriangleCount
	{
		get
		{
			MelsaRen.CVertex* pVertexNative = this.pVertex;
			if (pVertexNative == null) // nullptr protection
				return 0;

			return (int)pVertexNative->GetTriangleCount();
		}
	}

	public unsafe Vertex[] GetNeighbors()
	{
		// A null vertex has NeighborCount 0. The loop body dereferences the pointer unchecked, but
		// it never runs for a null vertex, and an empty array is returned.
		int num = NeighborCount;
		Vertex[] array = new Vertex[num];
		int num2 = 0;
		if (0 < num)
		{
			do
			{
				MelsaRen.CVertex* pVertexNative = this.pVertex;
				Vertex vertex;
				vertex.pVertex = pVertexNative->GetNeighbor(num2);
				array[num2] = vertex;
				num2++;
			}
			while (num2 < num);
		}
		return array;
	}
	// access a neighbor vertex via index
	public unsafe Vertex GetNeighborAt(int id)
	{
		// Ids at or past NeighborCount give a null vertex without calling native code. For a null
		// vertex, every id from 0 upward does so.
		if (NeighborCount <= id)
		{
			Vertex v22;
			v22.pVertex = null;
			return v22;
		}

		MelsaRen.CVertex* pVertexNative = this.pVertex;
		Vertex v;
		v.pVertex = pVertexNative->GetNeighbor(id);
		return v;
	}

	public unsafe Triangle[] GetTriangles()
	{
		int num = TriangleCount;
		Triangle[] array = new Triangle[num];
		int num2 = 0;
		if (0 < num)
		{
			do
			{
				MelsaRen.CVertex* pVertexNative = this.pVertex;
				Triangle triangle = new Triangle(pVertexNative->GetTriangle(num2));
				array[num2] = triangle;
				num2++;
			}
			while (num2 < num);
		}
		return array;
	}


	public unsafe Triangle GetTriangleAt(int id)
	{
		// Ids at or past TriangleCount give a triangle with a null pointer, as does every id from
		// 0 upward on a null vertex.
		if (TriangleCount <= id)
		{
			Triangle t = new Triangle(null);
			return t;
		}

		MelsaRen.CVertex* pVertexNative = this.pVertex;
		return new Triangle(pVertexNative->GetTriangle(id));
	}

	public unsafe double CalculateVoronoiArea()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null)
			return pVertexNative->CalculateVoronoiArea();

		return 0.0;
	}

	public unsafe double CalculateAMixed()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null) // nullptr protection
			return pVertexNative->CalculateAMixed();

		return 0.0;
	}

	public unsafe double GetNeighborDistanceAverage()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null) // nullptr protection
			return pVertexNative->GetNeighborDistanceAverage();

		return 0.0;
	}

	public unsafe double GetNeighborDistanceMaximum()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null) // nullptr protection
			return pVertexNative->GetNeighborDistanceMaximum();

		return 0.0;
	}

	public unsafe double GetNeighborDistanceMinimum()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null) // nullptr protection
			return pVertexNative->GetNeighborDistanceMinimum();


		return 0.0;
	}

	public unsafe double GetAreaOfTriangles()
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null) // nullptr protection
			return pVertexNative->GetAreaOfTriangles();

		return 0.0;
	}

	// Determines if the edge between this vertex and vertex v is an open boundary edge in the triangular mesh.
	[return: MarshalAs(UnmanagedType.U1)]
	public unsafe bool IsBoundaryEdge(System.ValueType v)
	{
		MelsaRen.CVertex* pVertexNative = this.pVertex;
		if (pVertexNative != null)
		{
			// v must be a boxed Vertex. Unboxing throws InvalidCastException for another type and
			// NullReferenceException for null. The three trailing arguments are always passed as
			// null.
			return pVertexNative->IsBoundaryEdge(((Vertex)v).pVertex, null, null, null);
		}
		return false;
	}




};

/// <summary>
/// Do not instantiate this interface directly!
/// </summary>
public partial class ITexture : IDisposable
{
	private unsafe void *pNative;

	public unsafe ITexture(ITexture t)
	{
		this.pNative = null;
		this.op_Assign(t);
	}


	/// <summary>
	/// Initializes a new instance of the <see cref="ITexture"/> class around a native texture pointer.
	/// Will not dispose the underlying texture on .Dispose(), the owner of the texture is responsible.
	/// </summary>
	/// <param name="pNative">The p native.</param>
	public unsafe ITexture(void *pNative)
	{
		this.pNative = pNative;
	}


	/// <summary>
	/// Initializes a new instance of the <see cref="ITexture"/> class.
	/// </summary>
	public unsafe ITexture()
	{
		this.pNative = null;
	}


	private void Destruct()
	{
		this.ReleaseNative();
	}

	/// <summary>
	/// Whether this wrapper holds the native texture (one hold, given back in ReleaseNative): so
	/// for the textures the Create* and LoadFromFile functions make, not for wrapped pointers.
	/// </summary>
	private bool m_OwnsNative;

	internal unsafe ITexture(void *pNative, bool ownsNative)
	{
		this.pNative = pNative;
		this.m_OwnsNative = ownsNative;
	}

	/// <summary>
	/// Makes this wrapper refer to the same native texture as t (none for null t), without
	/// holding it.
	/// </summary>
	public unsafe void op_Assign(ITexture t)
	{
		this.ReleaseNative();
		this.pNative = (t != null) ? t.pNative : null;
	}

	/// <summary>
	/// Drops the native texture pointer, giving back this wrapper's hold when it has one; the
	/// texture lives on while a mesh texture slot holds it.
	/// </summary>
	public unsafe void ReleaseNative()
	{
		if (this.m_OwnsNative)
		{
			Module1.Texture_Release((MelsaRen.Texture*)this.pNative);
			this.m_OwnsNative = false;
		}
		this.pNative = null;
	}

	/// <summary>
	/// The texture in slot textureId of the mesh, wrapped without holding it; null when the slot
	/// is empty, the id is not 0..3 or there is no mesh.
	/// </summary>
	public static unsafe ITexture GetFromMesh(MelsaRen.IMesh* pMesh, int textureId)
	{
		MelsaRen.Texture* texture = Module1.TextureSlot_GetTexture(Module1.Mesh_GetTextureSlot(pMesh, textureId));
		return (texture != null) ? new ITexture(texture) : null;
	}

	/// <summary>
	/// The texture's pixels as a bitmap; null for a null or empty texture.
	/// </summary>
	public static unsafe Bitmap SaveToBitmap(ITexture texture, [MarshalAs(UnmanagedType.U1)] bool flipY)
	{
		if (texture == null)
			return null;
		Bitmap bitmap = Module1.Texture_SaveToBitmap((MelsaRen.Texture*)texture.pNative, flipY);
		GC.KeepAlive(texture);
		return bitmap;
	}

	public unsafe Byte[] OriginalDataBlob
	{
		get { Byte[] r = Module1.Texture_GetOriginalDataBlob((MelsaRen.Texture*)this.pNative); GC.KeepAlive(this); return r; }
	}

	public unsafe string OriginalFileExtension
	{
		get { string r = Module1.Texture_GetOriginalFileExtension((MelsaRen.Texture*)this.pNative); GC.KeepAlive(this); return r; }
	}

	public unsafe bool FlippedVerticallyOnImport
	{
		get { bool r = Module1.Texture_IsFlippedVerticallyOnImport((MelsaRen.Texture*)this.pNative); GC.KeepAlive(this); return r; }
	}

	/// <summary>
	/// A wrapper holding the new native texture; null when none was made.
	/// </summary>
	private static unsafe ITexture Owning(MelsaRen.Texture* texture)
	{
		return (texture != null) ? new ITexture(texture, true) : null;
	}

	public static unsafe ITexture CreateFromBitmap(Viewer viewer, Bitmap bitmap, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel, [MarshalAs(UnmanagedType.U1)] bool flipY)
	{
		return Owning(Module1.Texture_CreateFromBitmap(bitmap, useAlphaChannel, flipY));
	}

	internal static unsafe ITexture CreateCubeMap(Bitmap[] faces)
	{
		return Owning(Module1.Texture_CreateCubeMap(faces));
	}

	/// <summary>
	/// Null when the file cannot be read as an image.
	/// </summary>
	public static unsafe ITexture LoadFromFile(Viewer viewer, string fileName, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel)
	{
		return Owning(Module1.Texture_LoadFromFile(fileName, useAlphaChannel));
	}

	public static unsafe ITexture CreateFalseColorTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag
		, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel, double rangeMin, double rangeMax)
	{
		return Owning(Module1.Texture_CreateFalseColor1D(invertedColors, (uint)colorMin_set_transparent_for_default_color.ToArgb(), (uint)colorMax_set_transparent_for_default_color.ToArgb()
			, false, textureWithAlphaChannel, rangeMin, rangeMax));
	}

	public static unsafe ITexture CreateFalseColorWithoutGreenTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag
		, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel, double rangeMin, double rangeMax)
	{
		return Owning(Module1.Texture_CreateFalseColor1D(invertedColors, (uint)colorMin_set_transparent_for_default_color.ToArgb(), (uint)colorMax_set_transparent_for_default_color.ToArgb()
			, true, textureWithAlphaChannel, rangeMin, rangeMax));
	}

	public static unsafe ITexture CreateTwoColorTexture1D(Viewer viewer, Color color1, Color color2, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
	{
		return Owning(Module1.Texture_CreateTwoColor1D((uint)color1.ToArgb(), (uint)color2.ToArgb(), textureWithAlphaChannel));
	}

	public static unsafe ITexture CreateFalseColorTexture1DTwoSided(Viewer viewer, Color colorBelow, Color colorZero, Color colorAbove
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
	{
		return Owning(Module1.Texture_CreateFalseColor1DTwoSided((uint)colorBelow.ToArgb(), (uint)colorZero.ToArgb(), (uint)colorAbove.ToArgb()
			, (uint)colorMin_set_transparent_for_default_color.ToArgb(), (uint)colorMax_set_transparent_for_default_color.ToArgb(), textureWithAlphaChannel));
	}

	/// <summary>
	/// Null for no colours.
	/// </summary>
	public static unsafe ITexture CreateDiscreteColorTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel, params Color[] arr)
	{
		uint[] colors = (arr != null) ? Array.ConvertAll(arr, c => (uint)c.ToArgb()) : null;
		return Owning(Module1.Texture_CreateDiscreteColor1D(colors, textureWithAlphaChannel));
	}


	/// <summary>
	/// Each access builds a fresh empty texture, so no instance is shared between callers.
	/// </summary>
	public static ITexture NullRef
	{
		get
		{
			return new ITexture();
		}
	}


#pragma warning disable 1591 // ignore missing comments for __native()

	public unsafe void *__native()
	{
		return pNative;
	}

#pragma warning restore 1591

	/// <summary>
	/// Returns the texture of a <see cref="ViewerObject"/> in case existing. Otherwise an empty <see cref="ITexture"/>.
	/// </summary>
	/// <param name="viewerObject">The <see cref="ViewerObject"/> which might contain textures.</param>
	/// <param name="textureId">The texture identifier.</param>
	/// <returns>ITexture.</returns>
	public static ITexture GetFromMesh(ViewerObject viewerObject, int textureId)
	{
		// A null viewer object yields null here, not an empty texture.
		if (viewerObject == null)
			return null;

		return viewerObject.GetTexture(textureId);
	}

	/// <summary>
	/// Returns the texture of a mesh in case existing. Otherwise an empty Texture.
	/// </summary>
	/// <param name="pMesh">The pMesh.</param>
	/// <param name="textureId">The texture identifier.</param>
	/// <returns>ITexture.</returns>
	public static unsafe ITexture GetFromMeshInterop(IntPtr pMesh, int textureId)
	{
		MelsaRen.IMesh *pCMesh = (MelsaRen.IMesh *)pMesh.ToPointer();
		return GetFromMesh(pCMesh, textureId);
	}


	/// <summary>
	/// Save the texture as a Bitmap file.
	/// </summary>
	/// <param name="flipY">Determines if the Image will be flipped on the Y axis.</param>
	/// <returns>Bitmap.</returns>	
	public Bitmap SaveToBitmap([MarshalAs(UnmanagedType.U1)] bool flipY)
	{
		return SaveToBitmap(this, flipY);
	}

	/// <summary>
	/// Save the texture as image file data.
	/// </summary>
	/// <param name="forcedFileFormatOrNullptrForDefault">The forced file format. If set, the original data is forced to convert to the new format (eg. when a png was loaded, but you want jpg to be result). If set to NULL, the file format gets guessed from the <see cref="OriginalFileExtension"/> or falls back to <c>ImageFormat.Jpeg</c> when conversion is necessary.</param>
	/// <returns>Tuple&lt;System.Byte[], ImageFormat&gt; - the data blob is the image file data, the ImageFormat is the format of the returned data. If no bitmap could be created, <c>null</c> is returned.</returns>
	public Tuple<Byte[], ImageFormat> SaveToImageFormat(ImageFormat forcedFileFormatOrNullptrForDefault)
	{
		System.IO.MemoryStream ms = null;

		// just in case it we don't need conversion
		if (OriginalDataBlob.Length > 0)
		{
			string ext = OriginalFileExtension;
			if (!string.IsNullOrWhiteSpace(ext))
			{
				ImageFormat fformat = GetImageFormatFromFileExtension(ext);
				if (fformat != null)
				{
					// The original file bytes are returned undecoded when their extension maps to
					// a known format and no other format is forced. A loaded png requested with
					// null or with Png comes back as the same bytes.
					if (forcedFileFormatOrNullptrForDefault == null || forcedFileFormatOrNullptrForDefault == fformat)
					{
						var result = new Tuple<Byte[], ImageFormat>(OriginalDataBlob.ToArray(), fformat);
						// Keeps this wrapper reachable until the blob has been copied, so the
						// garbage collector cannot finalize it while its native texture is still
						// being read.
						GC.KeepAlive(this);
						return result;
					}
				}
			}
		}


		// The re-encoding path builds the bitmap with the same vertical flip that was applied on
		// import.
		bool flipY = FlippedVerticallyOnImport;
		Bitmap bmp = SaveToBitmap(this, flipY);
		if (bmp != null)
		{
			// With no format forced and no usable original bytes, the result is encoded as JPEG.
			if (forcedFileFormatOrNullptrForDefault == null)
				forcedFileFormatOrNullptrForDefault = ImageFormat.Jpeg;

			var memoryStream = new System.IO.MemoryStream();
			try
			{
				ms = memoryStream;
				bmp.Save(ms, forcedFileFormatOrNullptrForDefault);
				ms.Position = 0;

				var result = new Tuple<Byte[], ImageFormat>(ms.ToArray(), forcedFileFormatOrNullptrForDefault);
				return result;
			}
			finally
			{
				if (ms != null)
				{
					ms.Dispose();
				}
				GC.KeepAlive(this);
			}

		}
		// This is reached only when no bitmap could be built. Callers then get null, not an empty
		// array.
		GC.KeepAlive(this);
		return null;


	}

	/// <summary>
	/// Gets the type of the image format from a file extension.
	/// </summary>
	/// <param name="ext">The extension.</param>
	/// <returns>
	/// ImageFormat or <c>null</c> if unknown
	/// </returns>
	public static System.Drawing.Imaging.ImageFormat GetImageFormatFromFileExtension(string ext)
	{
		if (ext == null)
			return null;

		// Whitespace is trimmed before the leading dots, so " .PNG" gives Png. TrimStart removes
		// every leading dot, so "..jpg" still gives Jpeg.
		string x = ext.Trim();
		x = x.TrimStart('.');
		// A blank string or a lone "." is empty at this point and yields null.
		if (x.Length == 0)
			return null;

		ImageFormat result = null;

		// Matching ignores case. Any extension other than jpg, jpeg, png, tif, tiff or bmp yields
		// null.
		if (string.Equals(x, "jpg", StringComparison.OrdinalIgnoreCase) || string.Equals(x, "jpeg", StringComparison.OrdinalIgnoreCase))
		{
			result = ImageFormat.Jpeg;
		}
		else if (string.Equals(x, "png", StringComparison.OrdinalIgnoreCase))
		{
			result = ImageFormat.Png;
		}
		else if (string.Equals(x, "tiff", StringComparison.OrdinalIgnoreCase) || string.Equals(x, "tif", StringComparison.OrdinalIgnoreCase))
		{
			result = ImageFormat.Tiff;
		}
		else if (string.Equals(x, "bmp", StringComparison.OrdinalIgnoreCase))
		{
			result = ImageFormat.Bmp;
		}

		return result;
	}

	/// <summary>
	/// Creates a 1 Dimensional Texture with color values derived from the standardized false color values
	/// of the range z in the current session. This is a one line uv map.
	/// </summary>
	/// <param name="viewer">The viewer.</param>
	/// <param name="invertedColors">Invert the colors of the texture.</param>
	/// <param name="colorMin_set_transparent_for_default_color">The minimum color.</param>
	/// <param name="colorMax_set_transparent_for_default_color">The maximum color.</param>
	/// <param name="mixInFlag">The mix in flag.</param>
	/// <returns>A <see cref="ITexture"/></returns>
	public static ITexture CreateFalseColorTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag)
	{
		return CreateFalseColorTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, mixInFlag, false
			, Double.NaN, Double.NaN);
	}

	public static ITexture CreateFalseColorTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag
		,[MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
	{
		return CreateFalseColorTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, mixInFlag, textureWithAlphaChannel
			, Double.NaN, Double.NaN);
	}

	public static ITexture CreateFalseColorTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color)
	{
		return CreateFalseColorTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, 0, false
			, Double.NaN, Double.NaN);
	}
	/// <summary>
	/// Creates a 1 Dimensional Texture with color values derived from the standardized false color values
	/// of the range z in the current session, except green color.
	/// </summary>
	/// <param name="viewer">The viewer.</param>
	/// <param name="invertedColors">Invert the colors of the texture.</param>
	/// <param name="colorMin_set_transparent_for_default_color">The minimum color.</param>
	/// <param name="colorMax_set_transparent_for_default_color">The maximum color.</param>
	/// <param name="mixInFlag">The mix in flag.</param>
	/// <returns>A <see cref="ITexture"/></returns>
	public static ITexture CreateFalseColorWithoutGreenTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag)
	{
		return CreateFalseColorWithoutGreenTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, mixInFlag, false
			, Double.NaN, Double.NaN);
	}

	public static ITexture CreateFalseColorWithoutGreenTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color, int mixInFlag
		,[MarshalAs(UnmanagedType.U1)] bool textureWithAlphaChannel)
	{
		return CreateFalseColorWithoutGreenTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, mixInFlag, textureWithAlphaChannel
			, Double.NaN, Double.NaN);
	}

	public static ITexture CreateFalseColorWithoutGreenTexture1D(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool invertedColors
		, Color colorMin_set_transparent_for_default_color, Color colorMax_set_transparent_for_default_color)
	{
		return CreateFalseColorWithoutGreenTexture1D(viewer, invertedColors
			, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, 0, false
			, Double.NaN, Double.NaN);
	}


	/// <summary>
	/// Creates texture with two colors.
	/// </summary>
	/// <param name="viewer">The viewer.</param>
	/// <param name="color1">The color1.</param>
	/// <param name="color2">The color2.</param>
	/// <returns>A <see cref="ITexture"/></returns>
	public static ITexture CreateTwoColorTexture1D(Viewer viewer, Color color1, Color color2)
	{
		return CreateTwoColorTexture1D(viewer, color1, color2, false);
	}

	/// <summary>
	/// Creates a texture with different colors above, below and zero. It will interpolate colors between areas below and zero and above and zero to colorMin and colorMax.
	/// </summary>
	/// <param name="viewer">The viewer.</param>
	/// <param name="colorBelow">color for values &lt; 0</param>
	/// <param name="colorZero">color for = 0</param>
	/// <param name="colorAbove">color for values &gt; 0</param>
	/// <param name="colorMin_set_transparent_for_default_color">The minimum value for colors.</param>
	/// <param name="colorMax_set_transparent_for_default_color">The maximum value for colors.</param>
	/// <returns>A <see cref="ITexture"/></returns>
	public static ITexture CreateFalseColorTexture1DTwoSided(Viewer viewer, System.Drawing.Color colorBelow, System.Drawing.Color colorZero, System.Drawing.Color colorAbove, System.Drawing.Color colorMin_set_transparent_for_default_color, System.Drawing.Color colorMax_set_transparent_for_default_color)
	{
		return CreateFalseColorTexture1DTwoSided(viewer, colorBelow, colorZero, colorAbove, colorMin_set_transparent_for_default_color, colorMax_set_transparent_for_default_color, false);
	}

	/// <summary>
	/// Create discrete color texture with the passed colors.
	/// </summary>
	/// <param name="viewer">The viewer.</param>
	/// <param name="arr">The arr.</param>
	/// <returns>A <see cref="ITexture"/></returns>
	public static ITexture CreateDiscreteColorTexture1D(Viewer viewer, params Color[] arr)
	{
		return CreateDiscreteColorTexture1D(viewer, false, arr);
	}

// Dispose method for the class
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// The disposing path and the finalizer path both release the native texture.
		if (disposing)
		{
			this.ReleaseNative();
			return;
		}
		this.ReleaseNative();
	}

// actual IDisposable implementation
	public void Dispose()
	{
		this.Dispose(true);
		// Called after the release so that no finalizer runs for an object that has already been
		// released.
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}



/// <summary>
/// Class FeatureLabelBackup.
/// In order to use this class properly, call the destructor after usage, like
/// <code>
/// using (FeatureLabelBackup b = ...)
///{
///  // use backup here
///}
///</code>
/// So you can be sure, that the backup gets released.
/// </summary>
public partial class FeatureLabelBackup : IDisposable
{
	/// <summary>
	/// Every method casts this pointer to one of two native backup types depending on m_FullBackup.
	/// The flag must match the kind of backup the pointer was created as.
	/// </summary>
	unsafe void *m_NativeBackup;
	bool m_FullBackup;

	private ViewerObject m_MeshObject;

	public ViewerObject ViewerObject { get { return m_MeshObject; } }


	private void Destruct()
	{
		this.ReleaseNative();
	}

	/// <summary>
	/// Backs up the feature labels of the object's mesh: all of them at once (fullBackup), or a manual
	/// backup that stores what is put into it. An object without a mesh gets no native backup.
	/// </summary>
	public unsafe FeatureLabelBackup(ViewerObject vo, [MarshalAs(UnmanagedType.U1)] bool fullBackup)
	{
		m_MeshObject = vo;
		m_FullBackup = fullBackup;
		m_NativeBackup = null;
		MelsaRen.IMesh* pMesh = (vo != null) ? vo.GetMesh() : null;
		if (pMesh != null)
		{
			if (fullBackup)
				m_NativeBackup = MelsaRen.IMesh.FeatureLabelBackup.Create(pMesh);
			else
				m_NativeBackup = MelsaRen.IMesh.FeatureLabelBackupManual.Create(pMesh);
		}
	}

	~FeatureLabelBackup()
	{
		this.Dispose(false);
	}

	/// <summary>
	/// Frees the native backup without restoring; further calls do nothing.
	/// </summary>
	public unsafe void ReleaseNative()
	{
		void* p = m_NativeBackup;
		m_NativeBackup = null;
		if (p == null)
			return;
		if (m_FullBackup)
			MelsaRen.IMesh.FeatureLabelBackup.Delete((MelsaRen.IMesh.FeatureLabelBackup*)p);
		else
			MelsaRen.IMesh.FeatureLabelBackupManual.Delete((MelsaRen.IMesh.FeatureLabelBackupManual*)p);
	}


	/// <summary>
	/// Clears the backup. If the feature label backups were full (all triangles), they will be freed automatically.
	/// </summary>
	/// This method simply frees the backup from memory.
	public unsafe void Clear()
	{
		// Only a manual backup is cleared here. For a full backup this call does nothing.
		if (m_FullBackup == false)
		{
			// The pointer is dereferenced without a null check.
			MelsaRen.IMesh.FeatureLabelBackupManual* pManualBackup = ((MelsaRen.IMesh.FeatureLabelBackupManual*)m_NativeBackup);
			pManualBackup->Clear();
			GC.KeepAlive(this);
		}
	}


	/// <summary>
	/// Restores the specified only restore these feature labels.
	/// </summary>
	/// <param name="onlyRestoreTheseFeatureLabels">The only restore these feature labels.</param>
	public unsafe void Restore(int onlyRestoreTheseFeatureLabels)
	{
		if (m_FullBackup)
		{
			MelsaRen.IMesh.FeatureLabelBackup *pBackup = ((MelsaRen.IMesh.FeatureLabelBackup*)m_NativeBackup);
			pBackup->Restore(onlyRestoreTheseFeatureLabels);
		}
		else
		{
			MelsaRen.IMesh.FeatureLabelBackupManual* pManualBackup = ((MelsaRen.IMesh.FeatureLabelBackupManual*)m_NativeBackup);
			pManualBackup->Restore(onlyRestoreTheseFeatureLabels);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Restores this instance.
	/// </summary>
	public unsafe void Restore()
	{
		if (m_FullBackup)
		{
			MelsaRen.IMesh.FeatureLabelBackup *pBackup = ((MelsaRen.IMesh.FeatureLabelBackup*)m_NativeBackup);
			pBackup->Restore();
		}
		else
		{
			MelsaRen.IMesh.FeatureLabelBackupManual* pManualBackup = ((MelsaRen.IMesh.FeatureLabelBackupManual*)m_NativeBackup);
			pManualBackup->Restore();
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Destroy the Backup and Frees it if neccessary.
	/// </summary>
	/// <param name="restoreOriginalLablesToMesh">If true, restores the stored original labels. If false, the original labels are getting deleted from this backup.</param>
	public unsafe void Destroy([MarshalAs(UnmanagedType.U1)] bool restoreOriginalLablesToMesh)
	{
		if (m_FullBackup)
		{
			MelsaRen.IMesh.FeatureLabelBackup *pBackup = ((MelsaRen.IMesh.FeatureLabelBackup*)m_NativeBackup);
			pBackup->Destroy(restoreOriginalLablesToMesh);
		}
		else
		{
			MelsaRen.IMesh.FeatureLabelBackupManual* pManualBackup = ((MelsaRen.IMesh.FeatureLabelBackupManual*)m_NativeBackup);
			pManualBackup->Destroy(restoreOriginalLablesToMesh);
		}
		GC.KeepAlive(this);
	}

	/// <summary>
	/// Activate certain FeatureLabels which are currently saved in this <see cref="FeatureLabelBackup"/> in the provided <see cref="ViewerObject"/> (<see cref="MelsaRen.IMesh"/>).
	/// </summary>
	/// <param name="fl">The fl.</param>
	public unsafe void ActivateFeatureLabelsFromBackupInCurrentMesh(FeatureLabel fl)
	{
		if (m_FullBackup)
		{
			MelsaRen.IMesh.FeatureLabelBackup *pBackup = ((MelsaRen.IMesh.FeatureLabelBackup*)m_NativeBackup);
			pBackup->ActivateFeatureLabelsFromBackupInMesh((Int32)fl);
		}
		else
		{
			MelsaRen.IMesh.FeatureLabelBackupManual* pManualBackup = ((MelsaRen.IMesh.FeatureLabelBackupManual*)m_NativeBackup);
			pManualBackup->ActivateFeatureLabelsFromBackupInMesh((Int32)fl);
		}
		GC.KeepAlive(this);
	}


// Dispose method for the class
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// The native backup is released on both the disposing path and the finalizer path.
		if (disposing)
		{
			this.ReleaseNative();
			return;
		}
		this.ReleaseNative();
	}

// actual IDisposable implementation
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
		GC.KeepAlive(this);
	}
}



public class FeatureLabelBackupList : IDisposable
{
	/// <summary>
	/// Holds one backup per ViewerObject, keyed by the dictionary's default equality for that type.
	/// </summary>
	readonly Dictionary<ViewerObject, FeatureLabelBackup> _backups = new Dictionary<ViewerObject, FeatureLabelBackup>();
	public FeatureLabelBackupList(IEnumerable<ViewerObject> meshes)
	{
		this.AddRange(meshes);
	}

	public FeatureLabelBackupList()
	{
	}

	public void AddRange(IEnumerable<ViewerObject> meshes)
	{
		if (meshes != null)
		{
			foreach (var mesh in meshes)
			{
				this.Add(mesh);
			}
		}
	}

	public void Add(ViewerObject vo)
	{
		// Null meshes and meshes already present are skipped. Adding the same mesh twice keeps the
		// first backup and the labels it stored.
		if (vo != null)
		{
			if (!_backups.ContainsKey(vo))
			{
				// Every entry is created with the second constructor argument set to true.
				_backups[vo] = new FeatureLabelBackup(vo, true);
			}
		}
	}

	private void Destruct()
	{
		this.DestoryAndClear();
	}


	private void DestoryAndClear()
	{
		// Disposal destroys with restoreOriginalLablesToMesh true, so each mesh gets its stored
		// labels back unless Clear or Destroy emptied the list first.
		this.Destroy(true);
		this._backups.Clear();
	}


	public void Restore(int onlyRestoreTheseFeatureLabels)
	{
		foreach (var backup in _backups.Values)
		{
			// Restores every mesh in dictionary enumeration order.
			backup.Restore(onlyRestoreTheseFeatureLabels);
		}
	}

	public void Restore()
	{
		foreach (var backup in _backups.Values)
		{
			backup.Restore();
		}
	}

	public void Destroy([MarshalAs(UnmanagedType.U1)] bool restoreOriginalLablesToMesh)
	{
		foreach (var backup in _backups.Values)
		{
			backup.Destroy(restoreOriginalLablesToMesh);
		}
		// Once the dictionary is empty, a later Destroy, Restore or Dispose does nothing for these
		// entries.
		this._backups.Clear();
	}

	public void Clear()
	{
		// Discards the stored labels without restoring them, so each mesh keeps its current
		// labels.
		Destroy(false);
		this._backups.Clear();
	}

	public IReadOnlyDictionary<ViewerObject, FeatureLabelBackup> Backups
	{
		get { return _backups; }
	}

	// Dispose method for the class
	protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
	{
		// Both paths restore the original labels to every mesh still in the list.
		if (disposing)
		{
			this.DestoryAndClear();
			return;
		}
		this.DestoryAndClear();
	}

	// actual IDisposable implementation
	public void Dispose()
	{
		this.Dispose(true);
		GC.SuppressFinalize(this);
	}

}
}
