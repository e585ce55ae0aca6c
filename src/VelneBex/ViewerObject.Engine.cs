using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using MelsaRen;

namespace VelneBex
{
    /// <summary>
    /// The ViewerObject's engine side: the native Object3D (mesh and transformation) it holds, the
    /// mesh, box and centre queries, the appearance values the renderer reads, the child objects,
    /// the mesh-changed processing and the construction and destruction of the native state.
    /// </summary>
    public partial class ViewerObject
    {
        const string MeshWorkIssue = "Mesh primitives, saving meshes, mesh copy/merge/extract, textures, markers";
        const string PickingIssue = "Picking, objects under the cursor, polygon selection cut, distance colouring";

        #region native object
        /// <summary>
        /// The native object: the mesh (or none) and the transformation to world coordinates. Created
        /// by the constructor, freed by Dispose or the finalizer.
        /// </summary>
        [NonSerialized]
        unsafe Object3D* m_pObject3D;
        [NonSerialized]
        unsafe IMesh* m_pVolumeMesh;
        [NonSerialized]
        bool m_DeleteVolumeMeshWhenViewerObjectDies;

        protected ViewerObject(Viewer viewer)
        {
            m_SharedPropertyReferenceObject = null;
            FlatShadingOnlyBackupParameter = FlatShadingParameter.FlatShading;
            m_dontCreateContextMenuEntry = false;
            m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            unsafe
            {
                constructorInitializeViewerObject(viewer, null);
            }
        }

        ~ViewerObject()
        {
            Dispose(false);
        }

        /// <summary>
        /// Takes pObject as this object's native object, or with null a new one holding a new empty
        /// mesh; takes an ID from the viewer (none without a viewer) and sets the default
        /// appearance. The object is not added to the viewer here.
        /// </summary>
        unsafe void constructorInitializeViewerObject(Viewer viewer, Object3D* pObject)
        {
            m_ViewerRef = viewer;
            m_pObject3D = (pObject != null) ? pObject : Object3D.Create(ObjectManager.create_new_typed_mesh());
            m_ViewerObjectID = (viewer != null) ? viewer.AcquireNextViewerObjectID(this) : 0;
            StoreViewerObjectInObject3D();
            m_ObjectCreationTime = DateTime.Now;
            m_MultiThreadModificationLockObject = new object();
            m_RenderMaterial = RenderMaterial.GetDefaultRenderMaterial(Color.LightGray);
            m_IlluminationEnabled = true;
            m_IlluminationFactorOnMouseOver = 1.0;
            m_IsMouseCollider = true;
            m_IlluminationColorSelectedAdd = Color.FromArgb(0, 60, 60, 0);
            m_IlluminationColorPickableAdd = Color.FromArgb(0, 0, 30, 30);
            m_IlluminationColorBusyAdd = Color.FromArgb(0, 60, 0, 0);
            m_IlluminationColorUserInteractionAdd = Color.FromArgb(0, 0, 60, 0);
            m_IlluminationColorNotPickableSubtract = Color.FromArgb(0, 40, 40, 40);
            m_IlluminationColorFreeformingAllowedAdd = Color.FromArgb(0, 0, 0, 60);
            m_IlluminationColorMouseOverAdd = Color.FromArgb(0, 30, 30, 30);
            // The same handlers that deserialization binds (OnDeserializing), bound once here.
            OnPickableChanged += DefaultOnPickableChangedEvent;
            OnMouseInOut += DefaultOnMouseInOutEvent;
            GetContextMenuStripContent += CreateContextMenuStripContent;
            OnRestartAfterDeserialization += CatchOnRestartAfterDeserializationEvent;
            updateIlluminationColorToObject3d(true);
        }

        /// <summary>
        /// Records this object's ID and a weak reference to it in the native object, through which
        /// a viewer finds the ViewerObject of a native object.
        /// </summary>
        unsafe void StoreViewerObjectInObject3D()
        {
            Object3D* pObject = m_pObject3D;
            if (pObject != null)
            {
                pObject->SetViewerObjectID(m_ViewerObjectID);
                pObject->SetViewerObjectReference(new WeakReference(this));
            }
        }

        /// <summary>
        /// Frees the native object with its mesh (a shared mesh only loses this holder) and the
        /// volume mesh when this object owns it. Further calls do nothing.
        /// </summary>
        unsafe void ReleaseNativeObject3D()
        {
            Object3D* pObject = m_pObject3D;
            m_pObject3D = null;
            Object3D.Delete(pObject);
            IMesh* pVolume = m_pVolumeMesh;
            m_pVolumeMesh = null;
            if (m_DeleteVolumeMeshWhenViewerObjectDies)
            {
                IMesh.Delete(pVolume);
            }
        }

        /// <summary>
        /// Dispose(true): leaves the viewer (giving back the ID), the parent and the children, drops
        /// the mesh-changed handlers and frees the native object. Runs once.
        /// </summary>
        void Destruct()
        {
            if (m_ViewerObjectDisposed)
            {
                return;
            }
            m_ViewerObjectIsDisposing.Increment();
            try
            {
                Viewer viewer = m_ViewerRef;
                if (viewer != null)
                {
                    if (viewer.IsAddedObject(this))
                    {
                        viewer.RemoveObject(this, false);
                    }
                    viewer.ReleaseViewerObjectID(m_ViewerObjectID);
                }
                ChildObjectParentInAnyViewer = null;
                foreach (ViewerObject child in m_ChildObjects.ToArray())
                {
                    child.m_ChildObjectParent = null;
                }
                m_ChildObjects.Clear();
                if (m_OnMeshChangedEventHandlerInformation != null)
                {
                    lock (m_OnMeshChangedEventHandlerInformation)
                    {
                        m_OnMeshChangedEventHandlerInformation.Clear();
                    }
                }
                ReleaseNativeObject3D();
                m_ViewerObjectDisposed = true;
            }
            finally
            {
                m_ViewerObjectIsDisposing.Decrement();
            }
        }

        /// <summary>
        /// Dispose(false), from the finalizer: only the native memory is freed, managed objects may
        /// already be gone.
        /// </summary>
        void ReleaseOnFinalize()
        {
            ReleaseNativeObject3D();
        }

        public unsafe Object3D* GetObject3D()
        {
            return m_pObject3D;
        }

        public unsafe Object3D* ___GetObject3DPointer()
        {
            return m_pObject3D;
        }

        public unsafe IMesh* GetMesh()
        {
            Object3D* pObject = m_pObject3D;
            return (pObject != null) ? pObject->GetMesh() : null;
        }

        /// <summary>
        /// This object's mesh with one more holder registered, for an object that shares it
        /// (SetSharedMesh): the mesh is freed with its last holder.
        /// </summary>
        unsafe IMesh* GetViewerObjectCPP_PointerAdded()
        {
            return IMesh.AddOwner(GetMesh());
        }

        /// <summary>
        /// Makes mesh this object's mesh, or a copy of it with copyMesh. The old mesh is deleted
        /// unless deleteOldMesh is false (null means true); then its former holder keeps it.
        /// </summary>
        public unsafe void SetMesh(IMesh* mesh, bool copyMesh, bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
        {
            Object3D* pObject = m_pObject3D;
            if (pObject == null)
            {
                return;
            }
            IMesh* old = pObject->GetMesh();
            pObject->SetMesh(mesh, copyMesh, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur ?? true);
            if (pObject->GetMesh() != old)
            {
                OnObject3DReferenceChangedEvent invoker = m_OnObject3DReferenceChanged;
                if (invoker != null) invoker(this);
                NotifyMeshChanged(false, true, true);
            }
        }

        public unsafe IMesh* GetVolumeMesh()
        {
            return m_pVolumeMesh;
        }

        /// <summary>
        /// Holds volumeMesh next to the surface mesh; with deleteVolumeMeshWhenViewerObjectDies this
        /// object frees it (and a former one it owned is freed when replaced).
        /// </summary>
        public unsafe void SetVolumeMesh(IMesh* volumeMesh, bool deleteVolumeMeshWhenViewerObjectDies)
        {
            IMesh* old = m_pVolumeMesh;
            if (old != volumeMesh && m_DeleteVolumeMeshWhenViewerObjectDies)
            {
                IMesh.Delete(old);
            }
            m_pVolumeMesh = volumeMesh;
            m_DeleteVolumeMeshWhenViewerObjectDies = deleteVolumeMeshWhenViewerObjectDies;
        }

        unsafe IMesh* GetOrCreateMesh()
        {
            IMesh* mesh = GetMesh();
            if (mesh == null)
            {
                SetMesh(ObjectManager.create_new_typed_mesh(), false, true);
                mesh = GetMesh();
            }
            return mesh;
        }

        public unsafe void ClearMesh()
        {
            IMesh* mesh = GetMesh();
            if (mesh != null)
            {
                mesh->Clear();
                NotifyMeshChanged(false, true, true);
            }
        }

        /// <summary>
        /// Makes this mesh a copy of src (content and metadata); null src clears it.
        /// </summary>
        public unsafe void CopyMeshFrom(IMesh* src)
        {
            IMesh* mesh = GetOrCreateMesh();
            if (mesh != null && mesh != src)
            {
                mesh->CopyFrom(src);
                NotifyMeshChanged(false, true, true);
            }
        }

        public unsafe void SwapMeshContentData(IMesh* other, bool alsoSwapMetaData)
        {
            IMesh* mesh = GetMesh();
            if (mesh != null && other != null && mesh != other)
            {
                mesh->SwapContent(other, alsoSwapMetaData);
                NotifyMeshChanged(false, true, true);
            }
        }

        /// <summary>
        /// Takes over the vertices and triangles of src, which is left empty (its metadata too is
        /// exchanged with alsoSwapMetaData); this mesh's old content is freed.
        /// </summary>
        public unsafe void SetMeshContent(IMesh* src, bool alsoSwapMetaData)
        {
            IMesh* mesh = GetOrCreateMesh();
            if (mesh != null && src != null && mesh != src)
            {
                mesh->Clear();
                mesh->SwapContent(src, alsoSwapMetaData);
                NotifyMeshChanged(false, true, true);
            }
        }

        /// <summary>
        /// Appends the vertices of src that pass the feature label filters, moved by
        /// transformation, and the triangles between them.
        /// </summary>
        public unsafe void CopyIntoMesh(IMesh* src, Matrix4 transformation, bool keepVertexNumbers,
                                        FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
        {
            IMesh* mesh = GetOrCreateMesh();
            if (mesh == null || src == null || src == mesh)
            {
                return;
            }
            float* m = stackalloc float[16];
            for (int i = 0; i < 16; i++)
            {
                m[i] = (float)transformation[i];
            }
            mesh->CopyInto(src, m, keepVertexNumbers, (int)ignoreTheseFeatureLabels, (int)restrictToTheseFeatureLabels);
            NotifyMeshChanged(false, true, true);
        }

        /// <summary>
        /// Makes this object's mesh a new one holding the meshes of viewerObjects (this object
        /// may be one of them), each placed where it stands in the world, in this object's
        /// coordinates; the old mesh is deleted as with SetMesh. Null objects are skipped. The new
        /// mesh keeps this object's metadata; with mergeMetaData the merged meshes' entries are added.
        /// </summary>
        public unsafe void SetMeshByMerging(List<ViewerObject> viewerObjects, bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur, bool keepVertexNumbers, bool mergeMetaData)
        {
            if (viewerObjects == null)
            {
                return;
            }
            int count = viewerObjects.Count;
            IMesh*[] sources = new IMesh*[count];
            float[] matrices = new float[Math.Max(1, count * 16)];
            Matrix4 fromWorld = MatrixFromWorld;
            for (int i = 0; i < count; i++)
            {
                ViewerObject vo = viewerObjects[i];
                sources[i] = (vo != null) ? vo.GetMesh() : null;
                Matrix4 m = (vo != null) ? vo.MatrixToWorld * fromWorld : Matrix4.Identity;
                for (int k = 0; k < 16; k++)
                {
                    matrices[i * 16 + k] = (float)m[k];
                }
            }
            IMesh* merged = ObjectManager.create_new_typed_mesh();
            IMesh* own = GetMesh();
            if (own != null)
            {
                foreach (KeyValuePair<string, MetaData> entry in own->GetMetaDataEntries())
                {
                    merged->GetMetaDataEntries()[entry.Key] = entry.Value.Copy();
                }
            }
            float** pm = stackalloc float*[Math.Max(1, count)];
            fixed (IMesh** ps = sources)
            fixed (float* pf = matrices)
            {
                for (int i = 0; i < count; i++)
                {
                    pm[i] = pf + i * 16;
                }
                Module1.Mesh_Merge(merged, ps, pm, count, keepVertexNumbers, mergeMetaData);
            }
            SetMesh(merged, false, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
            GC.KeepAlive(viewerObjects);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// A new object (same viewer, not added, same matrix) with the part of this mesh that the
        /// feature label filters keep (Mesh_ExtractPart); the vertex label filter applies with
        /// restrictByPointLabels. This mesh is unchanged.
        /// </summary>
        public unsafe ViewerObject ExtractMeshPart(FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels, int numberOfSplits,
            bool restrictByPointLabels, bool restrictByTriangleLabels, FeatureLabel triangleLabelFilterAND,
            FeatureLabel restrictToTheseVertexLabels, FeatureLabel restrictToTheseTriangleLabels)
        {
            ViewerObject part = new ViewerObject(m_ViewerRef, ObjectManager.create_new_typed_mesh(), false);
            part.MatrixToWorld = MatrixToWorld;
            Module1.Mesh_ExtractPart(part.GetMesh(), GetMesh(), (int)ignoreTheseFeatureLabels, (int)restrictToTheseFeatureLabels,
                restrictByPointLabels ? (int)restrictToTheseVertexLabels : 0, restrictByTriangleLabels, (int)triangleLabelFilterAND, (int)restrictToTheseTriangleLabels);
            GC.KeepAlive(this);
            return part;
        }

        public unsafe int VertexCount
        {
            get
            {
                IMesh* mesh = GetMesh();
                return (mesh != null) ? mesh->GetVertexCount() : 0;
            }
        }

        public unsafe int TriangleCount
        {
            get
            {
                IMesh* mesh = GetMesh();
                return (mesh != null) ? mesh->GetTriangleCount() : 0;
            }
        }

        public unsafe int LastMeshChangedNumber_PositionData
        {
            get
            {
                IMesh* mesh = GetMesh();
                return (mesh != null) ? mesh->GetChangeNumberPositionData() : 0;
            }
        }

        public unsafe int LastMeshChangedNumber_IndexData
        {
            get
            {
                IMesh* mesh = GetMesh();
                return (mesh != null) ? mesh->GetChangeNumberIndexData() : 0;
            }
        }

        public unsafe int LastTransformationChangedNumber
        {
            get
            {
                Object3D* pObject = m_pObject3D;
                return (pObject != null) ? pObject->GetTransformationChangeNumber() : 0;
            }
        }
        #endregion

        #region mesh data
        public unsafe int? GetMeshData_Int(string name)
        {
            IMesh* mesh = GetMesh();
            return (mesh != null) ? mesh->GetMetaData_Int(name) : null;
        }

        /// <summary>
        /// Stores value under name in the mesh's metadata; null removes the entry. No mesh, no effect.
        /// </summary>
        public unsafe void SetMeshData_Int(string name, int? value)
        {
            IMesh* mesh = GetMesh();
            if (mesh != null)
            {
                mesh->SetMetaData_Int(name, value);
            }
        }

        public unsafe double? GetMeshData_Double(string name)
        {
            IMesh* mesh = GetMesh();
            return (mesh != null) ? mesh->GetMetaData_Double(name) : null;
        }

        public unsafe string GetMeshData_String(string name)
        {
            IMesh* mesh = GetMesh();
            return (mesh != null) ? mesh->GetMetaData_String(name) : null;
        }

        public unsafe Vec3? GetMeshData_Direction(string name, bool alsoAcceptNormalizedDirection)
        {
            IMesh* mesh = GetMesh();
            return (mesh != null) ? mesh->GetMetaData_Direction(name, alsoAcceptNormalizedDirection) : null;
        }
        #endregion

        #region transformation, box and centre
        /// <summary>
        /// The transformation from the object's (mesh) coordinates to world coordinates; identity
        /// once the native object is gone. Setting a different one raises OnViewerObjectLocationChanged
        /// with the former Location and the mesh-changed notice for the coordinate system.
        /// </summary>
        public unsafe Matrix4 MatrixToWorld
        {
            get
            {
                Object3D* pObject = m_pObject3D;
                if (pObject == null)
                {
                    return Matrix4.Identity;
                }
                float* m = stackalloc float[16];
                pObject->GetMatrixToWorld(m);
                Matrix4 r = Matrix4.Zero;
                for (int i = 0; i < 16; i++)
                {
                    r[i] = m[i];
                }
                return r;
            }
            set
            {
                Object3D* pObject = m_pObject3D;
                if (pObject == null)
                {
                    return;
                }
                OnViewerObjectLocationChangedEvent invoker = m_OnViewerObjectLocationChanged;
                Vec3 oldLocation = (invoker != null) ? Location : Vec3.Zero;
                int before = pObject->GetTransformationChangeNumber();
                float* m = stackalloc float[16];
                for (int i = 0; i < 16; i++)
                {
                    m[i] = (float)value[i];
                }
                pObject->SetMatrixToWorld(m);
                if (pObject->GetTransformationChangeNumber() != before)
                {
                    if (invoker != null) invoker(this, oldLocation);
                    NotifyMeshChanged(true, false, false);
                }
            }
        }

        public Matrix4 MatrixFromWorld
        {
            get { return MatrixToWorld.Inverse(); }
        }

        /// <summary>
        /// Moves the object by transformationMatrix after its current transformation (the mesh
        /// itself is unchanged).
        /// </summary>
        public virtual void Transform(Matrix4 transformationMatrix)
        {
            MatrixToWorld = MatrixToWorld * transformationMatrix;
        }

        /// <summary>
        /// The axis-aligned box of the mesh in world coordinates; EmptyBox without vertices.
        /// </summary>
        public unsafe ABox3 BoundingBox
        {
            get
            {
                ABox3 box = ABox3.EmptyBox;
                IMesh* mesh = GetMesh();
                if (mesh == null)
                {
                    return box;
                }
                Matrix4 toWorld = MatrixToWorld;
                int n = mesh->GetVertexCount();
                for (int i = 0; i < n; i++)
                {
                    box.ExtendBy(toWorld.Mult(mesh->GetVertex(i)->GetPosition()));
                }
                return box;
            }
        }

        /// <summary>
        /// The centre of the world bounding box; for an object without vertices the origin of its
        /// coordinate system in world coordinates.
        /// </summary>
        public Vec3 GetCenter()
        {
            ABox3 box = BoundingBox;
            if (box.IsEmpty)
            {
                return MatrixToWorld.Mult(Vec3.Zero);
            }
            return box.Center;
        }

        /// <summary>
        /// The box around the mesh (world coordinates) whose Z axis is viewDirection and whose X and
        /// Y axes span the plane across it; EmptyBox without vertices or with a zero direction. The
        /// axes passed to OBox3 are half-axes (half the edge length times unit axis).
        /// </summary>
        public unsafe OBox3 GetBoundingBoxO_XY(Vec3 viewDirection)
        {
            IMesh* mesh = GetMesh();
            Vec3 z = viewDirection.GetNormalized();
            if (mesh == null || mesh->GetVertexCount() == 0 || z.isNaN_Or_Infinity || z.isZeroVector)
            {
                return OBox3.EmptyBox;
            }
            // X is the world X axis laid into the plane across z (the world Y axis when z runs
            // along X), so a view along Z gives the world X and Y axes.
            Vec3 x = new Vec3(1, 0, 0);
            if (Math.Abs(z.Dot(x)) > 0.999)
            {
                x = new Vec3(0, 1, 0);
            }
            x = (x - z * z.Dot(x)).GetNormalized();
            Vec3 y = z.Cross(x);
            Matrix4 toWorld = MatrixToWorld;
            ABox3 local = ABox3.EmptyBox;
            int n = mesh->GetVertexCount();
            for (int i = 0; i < n; i++)
            {
                Vec3 p = toWorld.Mult(mesh->GetVertex(i)->GetPosition());
                local.ExtendBy(new Vec3(p.Dot(x), p.Dot(y), p.Dot(z)));
            }
            Vec3 c = local.Center;
            Vec3 e = local.Extends * 0.5;
            Vec3 center = x * c.x + y * c.y + z * c.z;
            return new OBox3(center, x * e.x, y * e.y, z * e.z);
        }

        /// <summary>
        /// The extent of the mesh along directionInGlobalCS: SpanMax minus SpanMin.
        /// </summary>
        public double GetSizeInDirection(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS, bool normalizeDirection)
        {
            return GetSpanMax(directionInGlobalCS, centerLocationInGlobalCS, normalizeDirection)
                 - GetSpanMin(directionInGlobalCS, centerLocationInGlobalCS, normalizeDirection);
        }

        /// <summary>
        /// The largest (p - centre)·direction over the world positions p of the vertices; 0 without
        /// vertices. With normalizeDirection the direction is made unit length first.
        /// </summary>
        public double GetSpanMax(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS, bool normalizeDirection)
        {
            return GetSpan(directionInGlobalCS, centerLocationInGlobalCS, normalizeDirection, true);
        }

        /// <summary>
        /// The smallest (p - centre)·direction, as GetSpanMax.
        /// </summary>
        public double GetSpanMin(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS, bool normalizeDirection)
        {
            return GetSpan(directionInGlobalCS, centerLocationInGlobalCS, normalizeDirection, false);
        }

        unsafe double GetSpan(Vec3 direction, Vec3 center, bool normalizeDirection, bool max)
        {
            IMesh* mesh = GetMesh();
            if (mesh == null || mesh->GetVertexCount() == 0)
            {
                return 0.0;
            }
            Vec3 d = normalizeDirection ? direction.GetNormalized() : direction;
            Matrix4 toWorld = MatrixToWorld;
            double result = max ? double.MinValue : double.MaxValue;
            int n = mesh->GetVertexCount();
            for (int i = 0; i < n; i++)
            {
                double s = (toWorld.Mult(mesh->GetVertex(i)->GetPosition()) - center).Dot(d);
                result = max ? Math.Max(result, s) : Math.Min(result, s);
            }
            return result;
        }

        /// <summary>
        /// Has the viewer zoom to this object, seen along viewDirection (a zero vector keeps the
        /// current direction); with makeSoSmallThatAnyRotationIsInView small enough that no rotation
        /// takes it out of view. Without a viewer nothing happens.
        /// </summary>
        public virtual void ZoomToObject(bool makeSoSmallThatAnyRotationIsInView, Vec3 viewDirection)
        {
            Viewer viewer = m_ViewerRef;
            if (viewer != null)
            {
                viewer.ZoomToObject(this, makeSoSmallThatAnyRotationIsInView, viewDirection);
            }
        }

        /// <summary>
        /// Distance from point to the object's Location.
        /// </summary>
        public double distanceTo(Vec3 point)
        {
            return Location.distanceTo(point);
        }

        /// <summary>
        /// A hash of the vertex positions (moved to world coordinates with
        /// applyTransformationToMeshVertices, and rounded to multiples of positionRounding when it is
        /// positive) and of the triangles' corner indices, with the counts and MatrixToWorld.
        /// </summary>
        public unsafe MeshGeometryHashWithMatrix GetMeshGeometryHashWithMatrix(bool applyTransformationToMeshVertices, float positionRounding)
        {
            MeshGeometryHashWithMatrix r = new MeshGeometryHashWithMatrix();
            Matrix4 toWorld = MatrixToWorld;
            r.m_TransformationMatrix = toWorld;
            IMesh* mesh = GetMesh();
            r.nVerts = (mesh != null) ? mesh->GetVertexCount() : 0;
            r.nTris = (mesh != null) ? mesh->GetTriangleCount() : 0;
            using (var md5 = System.Security.Cryptography.MD5.Create())
            using (var ms = new System.IO.MemoryStream())
            using (var w = new System.IO.BinaryWriter(ms))
            {
                for (int i = 0; i < r.nVerts; i++)
                {
                    Vec3 p = mesh->GetVertex(i)->GetPosition();
                    if (applyTransformationToMeshVertices)
                    {
                        p = toWorld.Mult(p);
                    }
                    for (int c = 0; c < 3; c++)
                    {
                        double v = p.Get(c);
                        if (positionRounding > 0)
                        {
                            v = Math.Round(v / positionRounding) * positionRounding;
                        }
                        w.Write(v);
                    }
                }
                for (int t = 0; t < r.nTris; t++)
                {
                    CTriangle* tri = mesh->GetTriangle(t);
                    for (int c = 0; c < 3; c++)
                    {
                        w.Write(tri->GetVertex(c)->GetIndex());
                    }
                }
                w.Flush();
                byte[] hash = md5.ComputeHash(ms.ToArray());
                r.HashBytes = (sbyte[])(Array)hash;
            }
            return r;
        }
        #endregion

        #region names, file name, type
        string m_Name;
        string m_FileName;

        public string Name
        {
            get { return m_Name; }
            set
            {
                if (m_Name != value)
                {
                    m_Name = value;
                    OnPropertyChanged("Name");
                }
            }
        }

        /// <summary>
        /// The short name; Name when no short name was set.
        /// </summary>
        public string NameShort
        {
            get { return m_NameShort ?? m_Name; }
            set { m_NameShort = value; }
        }

        public string FileName
        {
            get { return m_FileName; }
            set { m_FileName = value; }
        }

        public ViewerObjectType Type
        {
            get { return m_Type; }
            set { m_Type = value; }
        }

        /// <summary>
        /// Whether fileName has the extension of one of the engine's encrypted mesh formats (none
        /// when the engine names no such extension).
        /// </summary>
        public static unsafe bool IsConfidentialFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return false;
            }
            string extension = System.IO.Path.GetExtension(fileName).TrimStart('.');
            foreach (string crypto in new[] { NativeModule.ToManagedString(NativeModule.CryptoMeshLoadExtension()), NativeModule.ToManagedString(NativeModule.CryptoMeshSaveExtension()),
                NativeModule.ToManagedString(NativeModule.CryptoMeshExtensionNesting()), NativeModule.ToManagedString(NativeModule.CryptoPointCloudWithNormalsExtension()) })
            {
                if (!string.IsNullOrEmpty(crypto) && string.Equals(extension, crypto.TrimStart('.'), StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion

        #region appearance (values the renderer reads)
        bool m_Visible = true;
        double m_Opacity = 1.0;
        DrawStyle3D m_DrawStyle3D = DrawStyle3D.TriangleMesh;
        double m_RenderDepthOffset;
        double m_RenderDepthOffsetInWorldUnits;
        bool m_RenderEffectEnabled;
        string m_RenderEffectName;
        bool m_Lighting = true;
        bool m_CastShadow;
        float m_HideDistantObjects = float.MaxValue;
        bool? m_InvisibleAutoHideObstructionStatus;
        [NonSerialized]
        Color m_IlluminationColorCurrent;
        [NonSerialized]
        RenderMaterial m_RenderMaterialCurrent;

        /// <summary>
        /// Setting a new value applies VisibleFalseMeansDrawStyle3DHidden and raises the visibility
        /// change.
        /// </summary>
        public bool Visible
        {
            get { return m_Visible; }
            set
            {
                if (m_Visible != value)
                {
                    m_Visible = value;
                    DoVisibleFalseMeansDrawStyle3DHiddenInternalUpdate(value);
                    RaiseOnVisibilityChanged();
                }
            }
        }

        bool m_UseVertexColoring;

        /// <summary>
        /// Whether the renderer colours the mesh by its vertex colours; a new value raises
        /// OnUseVertexColoringChanged.
        /// </summary>
        public bool UseVertexColoring
        {
            get { return m_UseVertexColoring; }
            set
            {
                if (m_UseVertexColoring != value)
                {
                    m_UseVertexColoring = value;
                    InvokeOnUseVertexColoringChanged();
                }
            }
        }

        /// <summary>
        /// Announces data of the mesh that was changed in place: position and index changes raise
        /// the mesh-changed notice; colours and textures are read by the renderer at its next draw,
        /// which is asked for in every case.
        /// </summary>
        public void Refresh(bool positionData, bool indexData, bool colorData, bool textureData)
        {
            if (positionData || indexData)
                NotifyMeshChanged(false, positionData, indexData);
            m_ViewerRef?.EnforceDrawLater();
        }

        /// <summary>
        /// Setting a new value raises OnOpacityChanged.
        /// </summary>
        public double Opacity
        {
            get { return m_Opacity; }
            set
            {
                if (m_Opacity != value)
                {
                    m_Opacity = value;
                    OnOpacityChangedEventHandler invoker = m_OnOpacityChanged;
                    if (invoker != null) invoker(this);
                }
            }
        }

        /// <summary>
        /// Setting a new style raises the visibility change (Hidden counts as invisible).
        /// </summary>
        public DrawStyle3D DrawStyle3D
        {
            get { return m_DrawStyle3D; }
            set
            {
                if (m_DrawStyle3D != value)
                {
                    m_DrawStyle3D = value;
                    RaiseOnVisibilityChanged();
                }
            }
        }

        public double RenderDepthOffset
        {
            get { return m_RenderDepthOffset; }
            set { m_RenderDepthOffset = value; }
        }

        public double RenderDepthOffsetInWorldUnits
        {
            get { return m_RenderDepthOffsetInWorldUnits; }
            set { m_RenderDepthOffsetInWorldUnits = value; }
        }

        public bool RenderEffectEnabled
        {
            get { return m_RenderEffectEnabled; }
        }

        public string RenderEffectName
        {
            get { return m_RenderEffectName; }
        }

        /// <summary>
        /// Sets the render effect by name (null or empty: none) and raises OnRenderEffectChanged on a
        /// change. While render effects are disabled (RenderEffectDisabledLock) only clearing is taken.
        /// </summary>
        public void SetRenderEffect(string renderEffectName)
        {
            if (string.IsNullOrEmpty(renderEffectName))
            {
                renderEffectName = null;
            }
            else if (m_RenderEffectDisabledLock.Value > 0)
            {
                return;
            }
            if (m_RenderEffectName != renderEffectName)
            {
                m_RenderEffectName = renderEffectName;
                m_RenderEffectEnabled = renderEffectName != null;
                InvokeOnRenderEffectChanged();
            }
        }

        public RenderMaterial RenderMaterial
        {
            get { return m_RenderMaterial; }
            set
            {
                bool colorChanged = m_RenderMaterial.ColorDiffuse.ToArgb() != value.ColorDiffuse.ToArgb();
                m_RenderMaterial = value;
                updateIlluminationColorToObject3d(true);
                OnRenderMaterialChanged();
                if (colorChanged)
                {
                    InvokeOnColorChangedEvent();
                }
            }
        }

        /// <summary>
        /// The diffuse colour of RenderMaterial.
        /// </summary>
        public Color ColorDiffuse
        {
            get { return m_RenderMaterial.ColorDiffuse; }
            set
            {
                RenderMaterial m = m_RenderMaterial;
                m.ColorDiffuse = value;
                RenderMaterial = m;
            }
        }

        /// <summary>
        /// The specular colour of RenderMaterial.
        /// </summary>
        public Color ColorSpecular
        {
            get { return m_RenderMaterial.ColorSpecular; }
            set
            {
                RenderMaterial m = m_RenderMaterial;
                m.ColorSpecular = value;
                RenderMaterial = m;
            }
        }

        public bool Lighting
        {
            get { return m_Lighting; }
            set { m_Lighting = value; }
        }

        public bool CastShadow
        {
            get { return m_CastShadow; }
            set { m_CastShadow = value; }
        }

        public float HideDistantObjects
        {
            get { return m_HideDistantObjects; }
            set { m_HideDistantObjects = value; }
        }

        public bool? InvisibleAutoHideObstructionStatus
        {
            get { return m_InvisibleAutoHideObstructionStatus; }
            set { m_InvisibleAutoHideObstructionStatus = value; }
        }

        /// <summary>
        /// Always, Never or IfNothingElseIsUnderMouse, kept in the two collider flags.
        /// </summary>
        public MouseColliderState IsMouseCollider
        {
            get
            {
                if (!m_IsMouseCollider)
                {
                    return MouseColliderState.Never;
                }
                return m_IsMouseCollider_IfNothingElseIsUnderMouse ? MouseColliderState.IfNothingElseIsUnderMouse : MouseColliderState.Always;
            }
            set
            {
                m_IsMouseCollider = value != MouseColliderState.Never;
                m_IsMouseCollider_IfNothingElseIsUnderMouse = value == MouseColliderState.IfNothingElseIsUnderMouse;
            }
        }

        /// <summary>
        /// The colour the renderer adds to the material: the sum of the illumination colours of the
        /// states that are active now, less the not-pickable colour, each channel kept in 0..255.
        /// </summary>
        public Color IlluminationColorCurrent
        {
            get { return m_IlluminationColorCurrent; }
        }

        /// <summary>
        /// The material the renderer draws with: the selected or freeforming material when that
        /// state is active and such a material is set, otherwise RenderMaterial.
        /// </summary>
        public RenderMaterial RenderMaterialCurrent
        {
            get { return m_RenderMaterialCurrent; }
        }

        /// <summary>
        /// Recomputes IlluminationColorCurrent from the active states (and with updateRenderMaterial
        /// also RenderMaterialCurrent).
        /// </summary>
        public void updateIlluminationColorToObject3d(bool updateRenderMaterial)
        {
            int r = 0, g = 0, b = 0;
            if (m_IlluminationEnabled)
            {
                void add(Color c, double f) { r += (int)(c.R * f); g += (int)(c.G * f); b += (int)(c.B * f); }
                if (m_IsSelected) add(m_IlluminationColorSelectedAdd, 1.0);
                if (m_IlluminationAcquiration_Clickable.Value > 0 || Pickable) add(m_IlluminationColorPickableAdd, 1.0);
                if (m_IlluminationAcquiration_Busy.Value > 0) add(m_IlluminationColorBusyAdd, 1.0);
                if (m_IlluminationAcquiration_UserInteraction.Value > 0) add(m_IlluminationColorUserInteractionAdd, 1.0);
                if (m_IlluminationAcquiration_FreeformLike.Value > 0 && _IsFreeformingDisallowedGrayOutEnabled != true) add(m_IlluminationColorFreeformingAllowedAdd, 1.0);
                if (m_MouseOnObject) add(m_IlluminationColorMouseOverAdd, m_IlluminationFactorOnMouseOver);
                if (m_IlluminationAcquiration_NotClickable.Value > 0) add(m_IlluminationColorNotPickableSubtract, -1.0);
            }
            m_IlluminationColorCurrent = Color.FromArgb(0, Math.Max(0, Math.Min(255, r)), Math.Max(0, Math.Min(255, g)), Math.Max(0, Math.Min(255, b)));
            if (updateRenderMaterial)
            {
                RenderMaterial current = m_RenderMaterial;
                if (m_IsSelected && m_RenderMaterial_IsSelected is RenderMaterial selected)
                {
                    current = selected;
                }
                else if (m_IlluminationAcquiration_FreeformLike.Value > 0 && m_RenderMaterial_FreeformingAllowed is RenderMaterial freeforming)
                {
                    current = freeforming;
                }
                m_RenderMaterialCurrent = current;
            }
        }

        /// <summary>
        /// Takes the render effect, the materials and the visual values of source.
        /// </summary>
        public void SetRenderEffectAndRenderMaterialAndAllVisualPropertiesFrom(ViewerObject source)
        {
            if (source == null || source == this)
            {
                return;
            }
            m_RenderMaterial_IsSelected = source.m_RenderMaterial_IsSelected;
            m_RenderMaterial_FreeformingAllowed = source.m_RenderMaterial_FreeformingAllowed;
            RenderMaterial = source.RenderMaterial;
            SetRenderEffect(source.RenderEffectName);
            DrawStyle3D = source.DrawStyle3D;
            Opacity = source.Opacity;
            Visible = source.Visible;
            Lighting = source.Lighting;
            CastShadow = source.CastShadow;
            RenderDepthOffset = source.RenderDepthOffset;
            RenderDepthOffsetInWorldUnits = source.RenderDepthOffsetInWorldUnits;
            m_IlluminationEnabled = source.m_IlluminationEnabled;
            updateIlluminationColorToObject3d(true);
        }

        public void RaisePickableChanged(bool newValue)
        {
            OnPickableChangedEvent invoker = m_OnPickableChanged;
            if (invoker != null)
            {
                unsafe
                {
                    invoker(&newValue);
                }
            }
        }

        /// <summary>
        /// The copy of this object that a secondary view shows; a plain object has none.
        /// </summary>
        public virtual ViewerObject CloneForSecondaryView(ISecondarySceneViewControl control)
        {
            return null;
        }
        #endregion

        #region child objects
        [NonSerialized]
        List<ViewerObject> m_ChildObjectList;

        /// <summary>
        /// The children, created on first use (also after deserialization, which leaves it null).
        /// </summary>
        List<ViewerObject> m_ChildObjects
        {
            get { return m_ChildObjectList ?? (m_ChildObjectList = new List<ViewerObject>()); }
        }
        [NonSerialized]
        ViewerObject m_ChildObjectParent;

        /// <summary>
        /// The children that belong to this object's viewer.
        /// </summary>
        public List<ViewerObject> ChildObjects
        {
            get { return m_ChildObjects.FindAll(c => ReferenceEquals(c.m_ViewerRef, m_ViewerRef)); }
        }

        public List<ViewerObject> ChildObjectsInAnyViewer
        {
            get { return new List<ViewerObject>(m_ChildObjects); }
        }

        /// <summary>
        /// The parent when it belongs to this object's viewer, otherwise null.
        /// </summary>
        public ViewerObject ChildObjectParent
        {
            get
            {
                ViewerObject parent = m_ChildObjectParent;
                return (parent != null && ReferenceEquals(parent.m_ViewerRef, m_ViewerRef)) ? parent : null;
            }
        }

        /// <summary>
        /// Setting makes this object a child of value (leaving its former parent); null detaches it.
        /// </summary>
        public ViewerObject ChildObjectParentInAnyViewer
        {
            get { return m_ChildObjectParent; }
            set
            {
                if (ReferenceEquals(value, m_ChildObjectParent) || ReferenceEquals(value, this))
                {
                    return;
                }
                if (m_ChildObjectParent != null)
                {
                    m_ChildObjectParent.m_ChildObjects.Remove(this);
                }
                m_ChildObjectParent = value;
                if (value != null)
                {
                    value.m_ChildObjects.Add(this);
                }
            }
        }
        #endregion

        #region mesh changed events
        /// <summary>
        /// The mesh-changed notice of this object's own changes (raise_OnMeshChanged with this object).
        /// </summary>
        private protected unsafe void NotifyMeshChanged(bool transformation, bool positionData, bool indexData)
        {
            bool sendLaterAgainPlease = false;
            raise_OnMeshChanged(this, transformation, positionData, indexData, CurrentMeshChangeIdentifier(), ref sendLaterAgainPlease);
        }

        int CurrentMeshChangeIdentifier()
        {
            return Math.Max(LastTransformationChangedNumber, Math.Max(LastMeshChangedNumber_PositionData, LastMeshChangedNumber_IndexData));
        }

        static ulong NowMilliseconds()
        {
            return (ulong)(Stopwatch.GetTimestamp() / (Stopwatch.Frequency / 1000));
        }

        private partial struct OnMeshChangedEventHandlerInformation
        {
            /// <summary>
            /// No pending notice, and the change numbers of vo taken as seen.
            /// </summary>
            static void ResetByThisViewerObject(ref OnMeshChangedEventHandlerInformation info, ViewerObject vo)
            {
                info.sendAgainLater = false;
                info.sendAgainLaterLastInvocationTime = 0;
                info.MeshCoordinateSystemTransformationChanged = false;
                info.VertexPositionDataChanged = false;
                info.TriangleIndexDataChanged = false;
                info.m_ObjectChangedEventNumber_TransformationLast = vo.LastTransformationChangedNumber;
                info.m_MeshChangedEventNumber_PositionDataLast = vo.LastMeshChangedNumber_PositionData;
                info.m_MeshChangedEventNumber_IndexDataLast = vo.LastMeshChangedNumber_IndexData;
                info.m_MeshChangedIdentifierLast = vo.CurrentMeshChangeIdentifier();
            }
        }

        /// <summary>
        /// Calls each mesh-changed handler that has a pending notice (queued, or a change number of
        /// the mesh or transformation that moved since the handler last heard). A handler with a
        /// custom delay is called again only after that delay unless forceProcessingOfDelayedEvents;
        /// then out_sendLaterAgainPleaseHappened is set, as it is when a handler asks to be called
        /// again. With doNotRaiseEvents the pending notices are dropped. Nothing happens while
        /// processing is disabled (ProcessMeshChangedDisabledLock), unless forced.
        /// </summary>
        public void ProcessMeshChangedEvents(bool forceProcessingOfDelayedEvents, bool doNotRaiseEvents, ref bool out_sendLaterAgainPleaseHappened)
        {
            if (IsDisposedViewerObjectOrIsDisposalInProgress)
                return;
            List<OnMeshChangedEventHandlerInformation> infos = m_OnMeshChangedEventHandlerInformation;
            if (infos == null || infos.Count == 0)
                return;
            if (m_processMeshChangedDisableLockCount.Value > 0 && !forceProcessingOfDelayedEvents)
                return;

            int transformation = LastTransformationChangedNumber;
            int position = LastMeshChangedNumber_PositionData;
            int index = LastMeshChangedNumber_IndexData;
            int identifier = CurrentMeshChangeIdentifier();
            ulong now = NowMilliseconds();
            var due = new List<OnMeshChangedEventHandlerInformation>();
            m_ProcessMeshChangedEventsReentrantCount++;
            try
            {
                lock (infos)
                {
                    for (int i = 0; i < infos.Count; i++)
                    {
                        OnMeshChangedEventHandlerInformation mi = infos[i];
                        if (mi.m_ObjectChangedEventNumber_TransformationLast != transformation)
                        {
                            mi.MeshCoordinateSystemTransformationChanged = true;
                            mi.sendAgainLater = true;
                        }
                        if (mi.m_MeshChangedEventNumber_PositionDataLast != position)
                        {
                            mi.VertexPositionDataChanged = true;
                            mi.sendAgainLater = true;
                        }
                        if (mi.m_MeshChangedEventNumber_IndexDataLast != index)
                        {
                            mi.TriangleIndexDataChanged = true;
                            mi.sendAgainLater = true;
                        }
                        mi.m_ObjectChangedEventNumber_TransformationLast = transformation;
                        mi.m_MeshChangedEventNumber_PositionDataLast = position;
                        mi.m_MeshChangedEventNumber_IndexDataLast = index;
                        mi.m_MeshChangedIdentifierLast = identifier;
                        if (mi.sendAgainLater)
                        {
                            bool delayed = mi.sendAgainLaterCustomDelay > 0 && mi.sendAgainLaterLastInvocationTime > 1
                                && now - mi.sendAgainLaterLastInvocationTime < (ulong)mi.sendAgainLaterCustomDelay;
                            if (delayed && !forceProcessingOfDelayedEvents && !doNotRaiseEvents)
                            {
                                out_sendLaterAgainPleaseHappened = true;
                            }
                            else
                            {
                                if (!doNotRaiseEvents)
                                {
                                    due.Add(mi);
                                }
                                mi.sendAgainLater = false;
                                mi.sendAgainLaterLastInvocationTime = now;
                                mi.MeshCoordinateSystemTransformationChanged = false;
                                mi.VertexPositionDataChanged = false;
                                mi.TriangleIndexDataChanged = false;
                            }
                        }
                        infos[i] = mi;
                    }
                }

                foreach (OnMeshChangedEventHandlerInformation mi in due)
                {
                    bool again = false;
                    mi.h(this, mi.MeshCoordinateSystemTransformationChanged, mi.VertexPositionDataChanged, mi.TriangleIndexDataChanged, identifier, ref again);
                    if (again)
                    {
                        out_sendLaterAgainPleaseHappened = true;
                        lock (infos)
                        {
                            int i = infos.FindIndex(x => x.h.Equals(mi.h));
                            if (i >= 0)
                            {
                                OnMeshChangedEventHandlerInformation back = infos[i];
                                back.sendAgainLater = true;
                                back.MeshCoordinateSystemTransformationChanged |= mi.MeshCoordinateSystemTransformationChanged;
                                back.VertexPositionDataChanged |= mi.VertexPositionDataChanged;
                                back.TriangleIndexDataChanged |= mi.TriangleIndexDataChanged;
                                infos[i] = back;
                            }
                        }
                    }
                }
            }
            finally
            {
                m_ProcessMeshChangedEventsReentrantCount--;
            }
            if (m_ProcessMeshChangedEventsReentrantCount == 0 && m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents)
            {
                m_ProcessMeshChangedEventsReentrantDiscardPendingMeshChangeEvents = false;
                DiscardPendingMeshChangeEvents();
            }
        }
        #endregion

        #region undo/redo binding
        /// <summary>
        /// Records whether undo/redo backups of this object are bound (and whether multithreaded
        /// backups are disabled for it); Backup_HasBindUndoRedoEventHandlersToNativeObject3D and
        /// deserialization read it back.
        /// </summary>
        public void Backup_BindUndoRedoEventHandlersToNativeObject3D(bool onOff, bool disableMultithreadedBackups)
        {
            m_HasBindUndoRedoEventHandlersToNativeObject3D = onOff;
            m_HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups = onOff ? disableMultithreadedBackups : null;
        }
        #endregion

        #region saving, textures
        /// <summary>
        /// The transformation as the engine's 16 floats.
        /// </summary>
        static unsafe void ToNativeMatrix(Matrix4 transformation, float* m)
        {
            for (int i = 0; i < 16; i++)
            {
                m[i] = (float)transformation[i];
            }
        }

        /// <summary>
        /// Writes the mesh, moved by transformation, to fileName in fmt (the engine's
        /// Mesh_SaveToFile, which also refuses a mesh that may only be saved encrypted). A mesh that
        /// may leave the engine only as forged output is not written (Unsupported): this engine has
        /// no forged output.
        /// </summary>
        public unsafe RetVal SaveToFile(MeshFileFormat fmt, string fileName, Matrix4 transformation)
        {
            IMesh* mesh = GetMesh();
            if (MelsaRenNatives.IsOutputAsForgedMeshOnly(mesh))
            {
                return RetVal.Unsupported;
            }
            float* m = stackalloc float[16];
            ToNativeMatrix(transformation, m);
            RetVal ret = (RetVal)Module1.Mesh_SaveToFile(mesh, (MelsaRen.mesh.io.MeshFileFormat)fmt, fileName, m);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Writes the mesh, moved by transformation, below the engine's debug folder.
        /// </summary>
        public virtual unsafe void __SaveToDebugFile(string relativePathToFile, Matrix4 transformation)
        {
            float* m = stackalloc float[16];
            ToNativeMatrix(transformation, m);
            Module1.Mesh_SaveToDebugFile(GetMesh(), relativePathToFile, m);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The texture in slot textureID, wrapped without owning it; null without one.
        /// </summary>
        public unsafe ITexture GetTexture(int textureID)
        {
            ITexture texture = ITexture.GetFromMesh(GetMesh(), textureID);
            GC.KeepAlive(this);
            return texture;
        }

        public unsafe bool IsTextureEnabled(int textureID)
        {
            bool enabled = Module1.TextureSlot_IsEnabled(Module1.Mesh_GetTextureSlot(GetMesh(), textureID));
            GC.KeepAlive(this);
            return enabled;
        }

        /// <summary>
        /// Puts tex (null or an empty wrapper for none) into slot textureID, enabled or not; with a
        /// descriptor the slot takes its clamping and material. Raises
        /// OnTextureChannelConfigurationChanged. NullPointerError without a mesh or for a slot id
        /// out of 0..3. The engine keeps no texture coordinates, so alwaysRefreshTextureCoordinates
        /// has nothing to refresh.
        /// </summary>
        public unsafe RetVal SetTexture(int textureID, bool enabled, ITexture tex, bool alwaysRefreshTextureCoordinates, TextureDescriptor* descriptor)
        {
            TextureDescriptor* slot = Module1.Mesh_GetTextureSlot(GetMesh(), textureID);
            Texture* texture = (tex != null) ? (Texture*)tex.__native() : null;
            if (!Module1.TextureSlot_SetTexture(slot, texture, enabled))
            {
                return RetVal.NullPointerError;
            }
            if (descriptor != null)
            {
                Module1.TextureSlot_CopyConfigurationFrom(slot, descriptor);
            }
            InvokeOnTextureChannelConfigurationChanged(textureID, (texture != null) ? texture->GetDimension() : 0, texture != null, enabled);
            GC.KeepAlive(tex);
            GC.KeepAlive(this);
            return RetVal.Success;
        }

        public unsafe void SetTextureMaterialMode(int textureID, TextureMaterialMode mode, Color materialColor)
        {
            Module1.TextureSlot_SetMaterialMode(Module1.Mesh_GetTextureSlot(GetMesh(), textureID), (int)mode, (uint)materialColor.ToArgb());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Sets a cube map made of the six bitmaps (null ones stay transparent); returns it when it
        /// was set, else null.
        /// </summary>
        public unsafe ITexture SetCubeMapTexture(int textureID, bool enabled, Bitmap[] bitmapsOfLength6)
        {
            ITexture texture = ITexture.CreateCubeMap(bitmapsOfLength6);
            if (texture != null && SetTexture(textureID, enabled, texture, true, null) == RetVal.Success)
            {
                return texture;
            }
            texture?.Dispose();
            return null;
        }

        /// <summary>
        /// The first texture slot holding a 2D texture (an image, as a scan's colours); -1 for none.
        /// </summary>
        unsafe int First2DTextureSlot()
        {
            IMesh* mesh = GetMesh();
            for (int i = 0; i < IMesh.TextureSlotCount; i++)
            {
                Texture* texture = Module1.TextureSlot_GetTexture(Module1.Mesh_GetTextureSlot(mesh, i));
                if (texture != null && texture->GetDimension() == 2)
                {
                    return i;
                }
            }
            return -1;
        }

        /// <summary>
        /// Whether a 2D texture is shown: null when no slot holds one, otherwise whether the first
        /// slot holding one is enabled.
        /// </summary>
        public unsafe bool? Show2DTexturing
        {
            get
            {
                int slot = First2DTextureSlot();
                bool? shown = (slot >= 0) ? Module1.TextureSlot_IsEnabled(Module1.Mesh_GetTextureSlot(GetMesh(), slot)) : null;
                GC.KeepAlive(this);
                return shown;
            }
        }
        #endregion

        #region picking, distances
        public virtual unsafe void InitMeshAccelerators(bool forPointSearch, bool forRays)
        {
            Module1.Object3D_InitMeshAccelerators(m_pObject3D, forPointSearch, forRays);
            GC.KeepAlive(this);
        }

        public unsafe bool HasMeshAcceleratorForRays()
        {
            bool has = Module1.Object3D_HasMeshAcceleratorForRays(m_pObject3D);
            GC.KeepAlive(this);
            return has;
        }

        public unsafe bool HasMeshAcceleratorForPointSearch()
        {
            bool has = Module1.Object3D_HasMeshAcceleratorForPointSearch(m_pObject3D);
            GC.KeepAlive(this);
            return has;
        }

        /// <summary>
        /// The part of this object at an engine hit, the vertex nearest to it (-1 for none) and
        /// its world location, found along ray.
        /// </summary>
        unsafe ObjectPartInfo PartInfoFromHit(MeshHit* hit, Ray ray)
        {
            ObjectPartInfo info = new ObjectPartInfo(this);
            info.VertexID = (hit->Vertex != null) ? hit->Vertex->GetIndex() : -1;
            info.LocationGlobal = hit->Location;
            info.RayGlobal = ray;
            return info;
        }

        /// <summary>
        /// The nearest hit of ray between minDist and maxDist (vertex label filters as the engine
        /// takes them); null on a miss.
        /// </summary>
        public unsafe ObjectPartInfo findRayIntersection(Ray ray, double minDist, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels, int optionalNumberOfThreadsForParallelization)
        {
            MeshHit hit;
            ObjectPartInfo ret = null;
            if (Module1.Object3D_FindRayIntersection(m_pObject3D, ray, minDist, maxDist, (int)ignoreVerticesWithTheseLabels, (int)restrictToTheseVertexLabels, &hit, optionalNumberOfThreadsForParallelization))
            {
                ret = PartInfoFromHit(&hit, ray);
            }
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// The nearest hit of ray on what the mouse picks of this object (the points or the arrow
        /// of an edit object, the mesh of any other), as the viewer finds the objects under the
        /// cursor; null on a miss.
        /// </summary>
        internal unsafe ObjectPartInfo findMouseRayIntersection(Ray ray)
        {
            MeshHit hit;
            ObjectPartInfo ret = Module1.Object3D_FindMouseRayIntersection(m_pObject3D, ray, &hit) ? PartInfoFromHit(&hit, ray) : null;
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Every hit of ray, in the engine's order; empty on a miss.
        /// </summary>
        public unsafe List<ObjectPartInfo> findRayIntersections(Ray ray, double minDist, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels)
        {
            List<ObjectPartInfo> ret = new List<ObjectPartInfo>();
            MeshHit[] hits = Module1.Object3D_FindRayIntersections(m_pObject3D, ray, minDist, maxDist, (int)ignoreVerticesWithTheseLabels, (int)restrictToTheseVertexLabels);
            if (hits != null)
            {
                for (int i = 0; i < hits.Length; i++)
                {
                    MeshHit hit = hits[i];
                    ret.Add(PartInfoFromHit(&hit, ray));
                }
            }
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// The surface point nearest to point within maxDist; its ray runs from point to it. Null
        /// when there is none.
        /// </summary>
        public unsafe ObjectPartInfo findNearestPoint(Vec3 point, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels, Vec3 faceCullingDirection, List<CPlane> planesOutsidePointWillBeIgnored)
        {
            MeshHit hit;
            ObjectPartInfo ret = null;
            if (Module1.Object3D_FindNearestPoint(m_pObject3D, point, maxDist, (int)ignoreVerticesWithTheseLabels, (int)restrictToTheseVertexLabels, faceCullingDirection, planesOutsidePointWillBeIgnored?.ToArray(), &hit))
            {
                ret = PartInfoFromHit(&hit, new Ray(point, hit.Location - point));
            }
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// The point of this object nearest to @object within maxDistance; its ray runs from the
        /// nearest point on @object to it. Null when there is none.
        /// </summary>
        public unsafe ObjectPartInfo findNearestPoint(ViewerObject @object, List<CPlane> planesOutsidePointWillBeIgnored, double maxDistance)
        {
            if (@object == null)
            {
                return null;
            }
            MeshHit hitOnSelf, hitOnOther;
            ObjectPartInfo ret = null;
            if (Module1.Object3D_FindNearestPointToObject(m_pObject3D, @object.GetObject3D(), planesOutsidePointWillBeIgnored?.ToArray(), maxDistance, &hitOnSelf, &hitOnOther))
            {
                ret = PartInfoFromHit(&hitOnSelf, new Ray(hitOnOther.Location, hitOnSelf.Location - hitOnOther.Location));
            }
            GC.KeepAlive(@object);
            GC.KeepAlive(this);
            return ret;
        }

        /// <summary>
        /// Colours each object of visualizeOnTheseObjects by the distances of its vertices to
        /// distanceToTheseObjects through a 1D false-colour texture in slot textureID (built here
        /// for the scale unless promiseThat1DTextureWasAlreadyCreated, then the slot's texture is
        /// only enabled). The scale runs from min_x to max_x, where NaN from 0 (signed:
        /// signedDistanceMinimum) to maxDist. Returns the largest distance found, NaN for none.
        /// The engine keeps no per-vertex texture coordinates, so the coordinates computed here
        /// reach no mesh.
        /// </summary>
        public static unsafe double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects,
            int textureID, double maxDist, double expectedDist, double acceptedDeviation, bool invertColors, int signedDistanceMode, double signedDistanceMinimum,
            double min_x, double max_x, bool promiseThat1DTextureWasAlreadyCreated, bool textureWithAlphaChannel)
        {
            double largest = double.NaN;
            if (visualizeOnTheseObjects == null || distanceToTheseObjects == null)
            {
                return largest;
            }
            Object3D*[] targets = new Object3D*[distanceToTheseObjects.Count];
            for (int i = 0; i < targets.Length; i++)
            {
                targets[i] = (distanceToTheseObjects[i] != null) ? distanceToTheseObjects[i].GetObject3D() : null;
            }
            double lo = !double.IsNaN(min_x) ? min_x : (signedDistanceMode != 0 ? signedDistanceMinimum : 0.0);
            double hi = !double.IsNaN(max_x) ? max_x : maxDist;
            foreach (ViewerObject on in visualizeOnTheseObjects)
            {
                if (on == null || on.GetMesh() == null)
                {
                    continue;
                }
                float[] u = new float[on.VertexCount];
                double d = Module1.Object3D_DistancesToTextureCoordinates(on.GetObject3D(), targets, maxDist, invertColors, signedDistanceMode, signedDistanceMinimum, min_x, max_x, u);
                if (!double.IsNaN(d) && (double.IsNaN(largest) || d > largest))
                {
                    largest = d;
                }
                if (promiseThat1DTextureWasAlreadyCreated)
                {
                    Module1.TextureSlot_SetEnabled(Module1.Mesh_GetTextureSlot(on.GetMesh(), textureID), true);
                    continue;
                }
                uint[] texels = Module1.FalseColorTexture1D(Module1.FalseColorTextureWidth, lo, hi, expectedDist, acceptedDeviation, invertColors, textureWithAlphaChannel);
                using (ITexture texture = new ITexture(Module1.Texture_CreateDiscreteColor1D(texels, textureWithAlphaChannel), true))
                {
                    on.SetTexture(textureID, true, texture, true, null);
                }
            }
            GC.KeepAlive(distanceToTheseObjects);
            return largest;
        }

        /// <summary>
        /// The averages of the distances of visualizeOnTheseObjects' vertices to
        /// distanceToTheseObjects: returns the weighted mean absolute distance and gives the signed
        /// mean, largest and smallest; vertexDistances and vertexWeights are refilled. With
        /// writeColors the vertices take false colours around expectedDist.
        /// </summary>
        public static unsafe double VisualizeAverageDistancesWithFalseColorsInVertizes(ref double mesh_Distance, ref double mesh_SignedDistance, ref double mesh_Max, ref double mesh_Min,
            ViewerObject visualizeOnTheseObjects, ViewerObject distanceToTheseObjects, List<double> vertexDistances, List<double> vertexWeights,
            bool writeColors, bool useNormalDistributedWeights, int typeofDistanceCalculation, double visualizeAverageExtremeValuesRange, double expectedDist, bool invertColors)
        {
            if (visualizeOnTheseObjects == null || distanceToTheseObjects == null)
            {
                return double.NaN;
            }
            List<double> distances = vertexDistances ?? (writeColors ? new List<double>() : null);
            mesh_Distance = Module1.Object3D_AverageDistances(visualizeOnTheseObjects.GetObject3D(), distanceToTheseObjects.GetObject3D(), typeofDistanceCalculation, useNormalDistributedWeights,
                out mesh_SignedDistance, out mesh_Max, out mesh_Min, distances, vertexWeights);
            if (writeColors)
            {
                Module1.Mesh_WriteFalseColors(visualizeOnTheseObjects.GetMesh(), distances.ToArray(), expectedDist, visualizeAverageExtremeValuesRange, invertColors);
            }
            GC.KeepAlive(visualizeOnTheseObjects);
            GC.KeepAlive(distanceToTheseObjects);
            return mesh_Distance;
        }
        #endregion

        #region context menu
        /// <summary>
        /// The entry of the object's context menu named buttonName was used (ContextMenu_OnMethod
        /// with the sender): "Opacity" takes the track bar's value (in the part's Tag) in percent.
        /// </summary>
        public void ContextMenu_OnMethod(ObjectPartInfo objPart, string buttonName)
        {
            m_ContextMenu_OnMethod_ButtonName = buttonName;
            if (buttonName == "Opacity" && objPart != null && objPart.Tag is System.Windows.Forms.TrackBar trackBar)
            {
                Opacity = trackBar.Value / 100.0;
            }
        }

        /// <summary>
        /// A check entry of the context menu was clicked: "UseScanColors" switches the image
        /// texture of its TextureToggleData on or off; a light influence entry stores its factor as
        /// the mesh's "TextureLightInfluence".
        /// </summary>
        public unsafe void ContextMenu_OnBoolProperty(object sender, EventArgs e)
        {
            System.Windows.Forms.ToolStripMenuItem item = sender as System.Windows.Forms.ToolStripMenuItem;
            if (item == null)
            {
                return;
            }
            if (item.Tag is q.TextureLightInfluenceData influence && influence.vobj != null && influence.vobj.GetMesh() != null)
            {
                influence.vobj.GetMesh()->SetMetaData("TextureLightInfluence", MetaData.MetaDataType.Double, influence.value);
            }
            else if (item.Name == "UseScanColors" && item.Tag is q.TextureToggleData toggle && toggle.partInfo != null && toggle.partInfo.obj != null)
            {
                ViewerObject vobj = toggle.partInfo.obj;
                vobj.SetTexture(toggle.texId, item.Checked, vobj.GetTexture(toggle.texId), false, null);
            }
            GC.KeepAlive(this);
        }

        /// <summary>
        /// This object's entries of a context menu (GetContextMenuStripContent), plain WinForms
        /// items: an opacity track bar unless OpacityIsFixedForUsers, the scan colours switch with
        /// its light influence entries when an image texture is there, and one entry per child
        /// object that opens the child's menu. Nothing with m_dontCreateContextMenuEntry or for a
        /// part of another object.
        /// </summary>
        public void CreateContextMenuStripContent(System.Windows.Forms.ToolStripItemCollection objectItem, ObjectPartInfo objPart)
        {
            if (objectItem == null || m_dontCreateContextMenuEntry || (objPart != null && objPart.obj != this))
            {
                return;
            }
            ObjectPartInfo part = objPart ?? new ObjectPartInfo(this);
            if (!OpacityIsFixedForUsers)
            {
                q.TrackbarMenuItem opacity = new q.TrackbarMenuItem();
                opacity.trackBar.Name = "Opacity";
                opacity.trackBar.Minimum = 0;
                opacity.trackBar.Maximum = 100;
                opacity.trackBar.Value = (int)Math.Round(Math.Max(0.0, Math.Min(1.0, Opacity)) * 100);
                opacity.trackBar.Tag = part;
                opacity.trackBar.ValueChanged += ContextMenu_OnMethod;
                objectItem.Add(opacity);
            }
            bool? show2DTexturing = Show2DTexturing;
            if (show2DTexturing.HasValue)
            {
                int texId = First2DTextureSlot();
                System.Windows.Forms.ToolStripMenuItem button = new System.Windows.Forms.ToolStripMenuItem("ActionButton.ColorScan", null, ContextMenu_OnBoolProperty, "UseScanColors");
                button.Checked = show2DTexturing.Value;
                button.CheckOnClick = true;
                button.Tag = new q.TextureToggleData(part, texId);
                objectItem.Add(button);
                CreateTextureLightInfluenceContextMenu(button);
            }
            foreach (ViewerObject child in ChildObjects)
            {
                System.Windows.Forms.ToolStripMenuItem item = new System.Windows.Forms.ToolStripMenuItem(child.Name ?? child.ToString(), null, ContextMenu_ShowContextMenuOfOtherObject);
                item.Tag = child;
                objectItem.Add(item);
            }
        }
        #endregion
    }

    /// <summary>
    /// How a texture slot combines its texture with the material colour (the slot's material
    /// mode number; a new slot has 0).
    /// </summary>
    public enum TextureMaterialMode
    {
        /// <summary>The texture's colour times the material colour (white leaves it as it is).</summary>
        Modulate = 0,
        /// <summary>The texture's colour alone.</summary>
        Replace = 1
    }
}
