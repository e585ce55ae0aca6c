using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Forms;
using dc = q;

namespace VelneBex
{
    /// <summary>
    /// In .NET dll uses all public or internal or protected virtual instance members.
    /// Private or non-virtual members have to be included manually by calling the ViewerObject_include_additionals function 
    /// in DbMemberWrapperOverrides.cpp
    /// </summary>
    public partial class ViewerObject : System.IComparable, IDisposable, INotifyPropertyChanged
    {
        public bool OpacityIsFixedForUsers
        {
            // U1 marshals the bool as one byte for the native side, instead of the default
            // four-byte Win32 BOOL.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_OpacityIsFixedForUsers; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_OpacityIsFixedForUsers = value; }
        }

        /// <summary>
        /// Does nothing when vobj is this object. A null vobj sets this object's mesh to null. With
        /// copyMesh false, vobj ends up with no mesh.
        /// </summary>
        public virtual unsafe void SetMeshFrom(
            ViewerObject vobj,
            [MarshalAs(UnmanagedType.U1)]
            bool copyMesh,
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
        {
            // A nullable local is needed because SetMesh takes a bool? delete flag.
            bool? falseParam = false;

            if (vobj != this)
            {
                if (vobj is null)
                {
                    MelsaRen.IMesh* noMesh = null;
                    SetMesh(noMesh, copyMesh, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
                }
                else
                {
                    unsafe
                    {
                        var argcps = vobj.GetMesh();
                        // When the mesh is moved rather than copied, vobj's pointer is cleared
                        // first with false for its delete flag, so vobj lets go of the mesh
                        // without deleting it. This object then takes it over, and afterwards only
                        // one object holds that mesh.
                        if (copyMesh is false)
                        {
                            MelsaRen.IMesh* noMesh = null;
                            vobj.SetMesh(noMesh, false, falseParam);
                        }
                        SetMesh(argcps, copyMesh, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
                        // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                        GC.KeepAlive(vobj); // Ensure the C# object is not garbage collected while native memory is being used
                    }

                }
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
        }

        public void SetMeshFrom(
            ViewerObject vobj,
            [MarshalAs(UnmanagedType.U1)]
            bool copyMesh)
        {
            // null passes no explicit choice for the delete flag on to the full overload.
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur = null;
            SetMeshFrom(vobj, copyMesh, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
        }

        public virtual unsafe void SetMeshToEmptyNewMesh(bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
        {
            unsafe
            {
                var mesh = ObjectManager.create_new_typed_mesh();
                SetMesh(mesh, false, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
        }

        /// <summary>
        /// Here you can decide if you want memory leaks [be careful] or (deleteOldMeshIfAnAllocatedMeshWasSetByRef = false) or a crash (deleteOldMeshIfAnAllocatedMeshWasSetByRef = true).
        /// </summary>
        public void SetMeshToEmptyNewMesh()
        {
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur = null;
            SetMeshToEmptyNewMesh(deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
        }

        public virtual unsafe void SwapMeshContentData(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool alsoSwapMetaData)
        {
            unsafe
            {
                // Throws when either object has no mesh. A null vobj throws a
                // NullReferenceException instead.
                if (GetMesh() != null && vobj.GetMesh() != null)
                {
                    SwapMeshContentData(vobj.GetMesh(), alsoSwapMetaData);

                    // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                    GC.KeepAlive(vobj); // Ensure the C# object is not garbage collected while native memory is being used
                    GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                }
                else
                    throw new System.Exception("SwapMeshContentData called without valid meshes");
            }
        }

        /// <summary>
        /// If this object has no mesh, it first gets a fresh one with its delete flag set to true.
        /// A null source, or a source with zero vertices, clears this mesh instead of copying.
        /// </summary>
        public virtual unsafe void SetMeshContentFrom(ViewerObject obj_whose_mesh_content_will_be_destroyed)
        {
            // Make sure the mesh is initialized!
            if (GetMesh() == null)
            {
                // The new empty mesh is set with true for its delete flag.
                bool delMesh = true;
                SetMesh(ObjectManager.create_new_typed_mesh(), false, delMesh);
            }

            if (obj_whose_mesh_content_will_be_destroyed != null && obj_whose_mesh_content_will_be_destroyed.VertexCount != 0)
            {
                SetMeshContent(obj_whose_mesh_content_will_be_destroyed.GetMesh(), false);
                // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                GC.KeepAlive(obj_whose_mesh_content_will_be_destroyed); // Ensure the C# object is not garbage collected while native memory is being used
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
            else
                ClearMesh();
        }

        public virtual unsafe void SetMeshByNewEmptyMesh(
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
        {
            unsafe
            {
                var mesh = ObjectManager.create_new_typed_mesh();
                SetMesh(mesh, false, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
        }
        public void SetMeshByNewEmptyMesh()
        {
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur = null;
            SetMeshByNewEmptyMesh(deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
        }

        /// <summary>
        /// This method should be the las in the derived class, so each class will extend the derived one.
        /// </summary>
        /// <param name="source"></param>
        public virtual void CopyMeshAndAllDataAndAllMetaDataAndRenderPropertiesFrom(ViewerObject source)
        {
            // source must not be null. CopyMeshFrom(null) would clear the mesh, and the next line
            // would then throw. The mesh is copied before the file name and the visual properties.
            CopyMeshFrom(source);
            FileName = source.FileName;
            SetRenderEffectAndRenderMaterialAndAllVisualPropertiesFrom(source);
        }

        public unsafe void CopyMeshFrom(ViewerObject vobj)
        {
            unsafe
            {
                // Copying from itself is skipped. A null vobj clears this mesh.
                if (vobj != this)
                { // catch by address comparison

                    if (vobj is null)
                    {
                        ClearMesh();
                    }
                    else
                    {
                        CopyMeshFrom(vobj.GetMesh());
                    }
                    // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                    GC.KeepAlive(vobj); // Ensure the C# object is not garbage collected while native memory is being used
                    GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                }
            }
        }
        public void CopyIntoMesh(List<ViewerObject> viewerObjects, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers,
                                FeatureLabel ignoreTheseFeatureLabels,
                                FeatureLabel restrictToTheseFeatureLabels)
        {
            // A null or empty list changes nothing. Null entries are skipped, and the others are
            // appended in list order, each with its own MatrixToWorld.
            if (viewerObjects is null || viewerObjects.Count == 0)
            {
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
            else
            {
                foreach (var obj in viewerObjects)
                {
                    if (!(obj is null))
                        CopyIntoMesh(obj, keepVertexNumbers, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
                }
            }
        }
        public unsafe void CopyIntoMesh(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers,
                                FeatureLabel ignoreTheseFeatureLabels,
                                FeatureLabel restrictToTheseFeatureLabels,
                                Matrix4 additionalTransformationMatrix)
        {
            unsafe
            {
                // A null vobj is ignored silently.
                if (vobj != null)
                {
                    // Matrix products do not commute. Swapping the operands gives a different
                    // placement unless one of them is the identity.
                    var argc = vobj.MatrixToWorld * additionalTransformationMatrix;
                    this.CopyIntoMesh(vobj.GetMesh(),
                        argc,
                        keepVertexNumbers,
                        ignoreTheseFeatureLabels,
                        restrictToTheseFeatureLabels);

                    // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                    GC.KeepAlive(vobj); // Ensure the C# object is not garbage collected while native memory is being used
                    GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                }
            }
        }
        public unsafe void CopyIntoMesh(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers,
                                FeatureLabel ignoreTheseFeatureLabels,
                                FeatureLabel restrictToTheseFeatureLabels)
        {
            unsafe
            {
                if (vobj != null)
                {
                    var argc = vobj.MatrixToWorld;
                    this.CopyIntoMesh(vobj.GetMesh(),
                        argc,
                        keepVertexNumbers,
                        ignoreTheseFeatureLabels,
                        restrictToTheseFeatureLabels);

                    // Make sure that, once the data is in the C++ code, vobj is not reclaimed by the GC so that that meshes are destructed.
                    GC.KeepAlive(vobj); // Ensure the C# object is not garbage collected while native memory is being used
                    GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                }
            }
        }

        public virtual void UpdateSecondaryViewClone(ViewerObject clone,
            ISecondarySceneViewControl control,
            [MarshalAs(UnmanagedType.U1)] bool updateRenderMaterial,
            [MarshalAs(UnmanagedType.U1)] bool refreshVisualProperties)
        {

        }
        public unsafe void SetVolumeMesh(
            ViewerObject src,
           [MarshalAs(UnmanagedType.U1)]
            bool deleteVolumeMeshWhenViewerObjectDies)
        {
            unsafe
            {
                // src must not be null, or a NullReferenceException is thrown before any native
                // call.
                SetVolumeMesh(src.GetVolumeMesh(), deleteVolumeMeshWhenViewerObjectDies);
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
        }
        public void SetMeshByMerging(List<ViewerObject> viewerObjects, bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
        {
            SetMeshByMerging(viewerObjects, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur, true, false);
        }
        public void SetMeshByMerging(List<ViewerObject> viewerObjects)
        {
            bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur = null;
            SetMeshByMerging(viewerObjects, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur, true, false);
        }

        public ViewerObject ExtractMeshPart(
            FeatureLabel ignoreTheseFeatureLabels,
            FeatureLabel restrictToTheseFeatureLabels)
        {
            // The defaults are one split, no point or triangle label restriction, and NONE for
            // every extra label mask.
            int numberOfSplits = 1;
            bool restrictByPointLabels = false;
            bool restrictByTriangleLabels = false;
            FeatureLabel triangleLabelFilterAND = FeatureLabel.NONE;
            FeatureLabel restrictToTheseVertexLabels = FeatureLabel.NONE;
            FeatureLabel restrictToTheseTriangleLabels = FeatureLabel.NONE;

            return ExtractMeshPart(
                ignoreTheseFeatureLabels,
                restrictToTheseFeatureLabels,
                numberOfSplits,
                restrictByPointLabels,
                restrictByTriangleLabels,
                triangleLabelFilterAND,
                restrictToTheseVertexLabels,
                restrictToTheseTriangleLabels);
        }

        /// <summary>
        /// Lets outside code raise the protected virtual hook.
        /// </summary>
        public void InvokeOnViewerCallbackMessage(object sender, string message)
        {
            OnViewerCallbackMessage(sender, message);
        }

        public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects,
                                                                        int textureID, double maxDist, double expectedDist,
                                                                        double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors,
                                                                        int signedDistanceMode, double signedDistanceMinimum,
                                                                        double min_x, double max_x,
                                                                        [MarshalAs(UnmanagedType.U1)] bool promiseThat1DTextureWasAlreadyCreated)
        {
            // Existing texture data is never overwritten through this overload.
            bool overwriteData = false;
            return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects,
                                                                        distanceToTheseObjects,
                                                                        textureID,
                                                                        maxDist,
                                                                        expectedDist,
                                                                        acceptedDeviation,
                                                                        invertColors,
                                                                        signedDistanceMode,
                                                                        signedDistanceMinimum,
                                                                        min_x,
                                                                        max_x,
                                                                        promiseThat1DTextureWasAlreadyCreated,
                                                                        overwriteData);
        }
        public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects,
                                                                        int textureID, double maxDist, double expectedDist,
                                                                        double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors,
                                                                        int signedDistanceMode, double signedDistanceMinimum)
        {
            bool promiseThat1DTextureWasAlreadyCreated = false;
            bool overwriteData = false;
            return VisualizeDistancesWithFalseColorsInTexture(
                visualizeOnTheseObjects,
                                                                        distanceToTheseObjects,
                                                                        textureID,
                                                                        maxDist,
                                                                        expectedDist,
                                                                        acceptedDeviation,
                                                                        invertColors,
                                                                        signedDistanceMode,
                                                                        signedDistanceMinimum,
                 Double.NaN,
                Double.NaN,
                promiseThat1DTextureWasAlreadyCreated,
                overwriteData);

        }
        public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects,
                                                                        int textureID, double maxDist, double expectedDist,
                                                                        double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors)
        {
            // Uses signed distance mode 0 with a minimum of 0, no explicit range, and no promise
            // that a 1D texture already exists.
            int signedDistanceMode = 0;
            double signedDistanceMinimum = 0.0;

            double min_x = Double.NaN;
            double max_x = Double.NaN;
            bool promiseThat1DTextureWasAlreadyCreated = false ;
            bool overwriteData = false;
            return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects,
                                                                        distanceToTheseObjects,
                                                                        textureID,
                                                                        maxDist,
                                                                        expectedDist,
                                                                        acceptedDeviation,
                                                                        invertColors,
                                                                        signedDistanceMode,
                                                                        signedDistanceMinimum,
                                                                        min_x,
                                                                        max_x,
                                                                        promiseThat1DTextureWasAlreadyCreated,
                                                                        overwriteData);

        }
        public static double VisualizeDistancesWithFalseColorsInTexture(ViewerObject visualizeOnThisObject, ViewerObject distanceToThisObject,
                                                                                int textureID, double maxDist, double expectedDist,
                                                                                double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors)
        {
            // Only this single-object overload checks textureID, and only 0 to 2 is accepted. A
            // null object or a textureID outside that range returns NaN without doing anything.
            // Callers must test the result with double.IsNaN, because NaN never compares equal to
            // NaN.
            if (visualizeOnThisObject != null && distanceToThisObject != null && textureID >= 0 && textureID <= 2)
            {
                var visualizeOnTheseObjects = new List<ViewerObject>();
                visualizeOnTheseObjects.Add(visualizeOnThisObject);
                var distanceToTheseObjects = new List<ViewerObject>();
                distanceToTheseObjects.Add(distanceToThisObject);
                return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects,
                                                                        textureID, maxDist, expectedDist,
                                                                        acceptedDeviation, invertColors);
            }
            return Double.NaN;
        }

        public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects,
                                                                        int textureID, double maxDist)
        {
            // An expected distance and accepted deviation of 0 with normal colours.
            double expectedDist = 0.0;
            double acceptedDeviation = 0.0;
            bool invertColors = false;
            return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects,
                                                                        textureID, maxDist, expectedDist,
                                                                        acceptedDeviation, invertColors);
        }
        public static double VisualizeDistancesWithFalseColorsInTexture(ViewerObject visualizeOnThisObject, ViewerObject distanceToThisObject,
                                                                        int textureID, double maxDist)
        {
            double expectedDist = 0.0;
            double acceptedDeviation = 0.0;
            bool invertColors = false;
            return VisualizeDistancesWithFalseColorsInTexture(visualizeOnThisObject, distanceToThisObject,
                                                                        textureID, maxDist, expectedDist,
                                                                        acceptedDeviation, invertColors);
        }

        public static double VisualizeAverageDistancesWithFalseColorsInVertizes(ViewerObject visualizeOnTheseObjects,
                                                                                ViewerObject distanceToTheseObjects,
                                                                                double valueForMaxFalseColor,
                                                                                [MarshalAs(UnmanagedType.U1)] bool useNormalDistributedWeights,
                                                                                int typeofDistanceCalculation)
        {
            var vertexDistances = new List<double>();
            var vertexWeights = new List<double>();

            double mesh_Distance = 0.0;
            double mesh_SignedDistance = 0.0;
            double mesh_Max = 0.0;
            double mesh_Min = 0.0;

            double visualizeAverageExtremeValuesRange = 0.0;
            // The expected distance is fixed at 0.5 and the extreme-value range at 0. The
            // per-vertex distances and weights, and the four ref results, are discarded. Only the
            // return value reaches the caller.
            double expectedDist = 0.5;
            return VisualizeAverageDistancesWithFalseColorsInVertizes(         ref mesh_Distance,
                                                                               ref mesh_SignedDistance,
                                                                               ref mesh_Max,
                                                                               ref mesh_Min,
                                                                                        visualizeOnTheseObjects, distanceToTheseObjects, vertexDistances,
                                                                                vertexWeights,
                                                                                        true, useNormalDistributedWeights, typeofDistanceCalculation,
                                                                                        visualizeAverageExtremeValuesRange, expectedDist, false);
        }



        protected virtual RetVal DeserilizationMelsaRenFinish(Viewer deserializedViewer)
        {
            return RetVal.Success;
        }

        internal unsafe RetVal DeserilizationMelsaRenFinish(Viewer deserializedViewer, MelsaRen.ISerializationInfo* melsaRenSerializationInfo)
        {
            m_ViewerRef = deserializedViewer;

            // Removing the handler before adding it leaves exactly one subscription, even when
            // restore runs more than once.
            OnRestartAfterDeserialization -= this.CatchOnRestartAfterDeserializationEvent;
            OnRestartAfterDeserialization += this.CatchOnRestartAfterDeserializationEvent;

            // Both counters start at zero after a restore, whatever values were saved.
            m_IlluminationAcquiration_Busy.Value = 0;
            m_IlluminationAcquiration_UserInteraction.Value = 0;
            RetVal retVal_de;

            // The derived-class hook runs before the hidden draw style is turned back into Visible
            // = false.
            retVal_de = DeserilizationMelsaRenFinish(deserializedViewer);

            // The flag is cleared to null before DrawStyle3D and Visible are changed. A saved
            // Hidden style then becomes a triangle mesh that is invisible.
            if (m_VisibleFalseMeansDrawStyle3DHidden.HasValue)
            {
                /* Just tell the native class the the hidden style was set by user or not user */
                VisibleFalseMeansDrawStyle3DHidden = null;
                if (this.DrawStyle3D == DrawStyle3D.Hidden)
                {
                    /* restore */
                    DrawStyle3D = DrawStyle3D.TriangleMesh;
                    Visible = false;
                }
            }
            return retVal_de;
        }


        protected virtual void OnRenderMaterialChanged()
        {

        }

        protected virtual void OnViewerCallbackMessage(object sender, string message)
        {

        }

        /// <summary>
        /// maybe the outline was changed here by a member method; implement in derived classes.
        /// </summary>
        protected virtual void OnOutlineChanged()
        {

        }


        /// <summary>
        /// Returns null unless a derived class overrides it.
        /// </summary>
        protected virtual unsafe MelsaRen.IMesh* createEmptyTargetMesh()
        {
            return null;
        }

        protected Viewer GetViewer() { return m_ViewerRef; }

        public int ViewerObjectID => m_ViewerObjectID;

        public bool IsDisposedViewerObjectOrIsDisposalInProgress
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // A disposing counter above zero means disposal has started but not finished.
                bool ret = IsDisposedViewerObject || m_ViewerObjectIsDisposing.Value > 0;
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                return ret;
            }
        }
        public bool IsDisposedViewerObject
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // An object that has no viewer reference also counts as disposed. That includes
                // one not yet attached to a viewer.
                return m_ViewerRef is null || m_ViewerObjectDisposed;
            }

        }

        /// <summary>
        /// This will return true if called within OnDispose or OnPreDispose event
        /// </summary>
        public bool IsDisposedViewerObjectIgnoreingViewerReference
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return m_ViewerObjectDisposed;
            }

        }

        /// <summary>
        /// ignores all vertices that have at least one feature label (e.g. under gingiva checked) that is in the mask (call with FeatureLabel.NONE to set no mask) 
        /// restricts the search for the raypoint to only vertices that have at least one feature label (call with FeatureLabel.NONE to set no mask).
        /// 
        /// In addition, a deselected vertex will be removed from the set of all vertices, that are used for searching the intersection or nearest point.
        /// 
        /// </summary>
        /// <param name="ray"></param>
        /// <param name="minDist"></param>
        /// <param name="maxDist"></param>
        /// <param name="ignoreVerticesWithTheseLabels"></param>
        /// <param name="restrictToTheseVertexLabels"></param>
        /// <returns></returns>
        public ObjectPartInfo findRayIntersection(Ray ray, double minDist, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels)
        {
            int optionalNumberOfThreadsForParallelization = 0;
            return findRayIntersection(ray, minDist, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, optionalNumberOfThreadsForParallelization);
        }
        public ObjectPartInfo findRayIntersection(Ray ray, double minDist, double maxDist)
        {
            return findRayIntersection(ray, minDist, maxDist, FeatureLabel.NONE, FeatureLabel.NONE);
        }
        public ObjectPartInfo findRayIntersection(Ray ray)
        {
            // Searches the whole ray from 0 up to double.MaxValue, with no label masks.
            return findRayIntersection(ray, 0.0, double.MaxValue, FeatureLabel.NONE, FeatureLabel.NONE);
        }

        /// <summary>
        /// ignores all vertices that have at least one feature label (e.g. under gingiva checked) that is in the mask (call with FeatureLabel.NONE to set no mask) 
        /// restricts the search for the raypoint to only vertices that have at least one feature label (call with FeatureLabel.NONE to set no mask).
        /// 
        /// In addition, a deselected vertex will be removed from the set of all vertices, that are used for searching the intersection or nearest point.
        /// 
        /// If faceCullingDirection != Vec3(0,0,0) then only points whose faces have a normal n for which the scalar product of n * faceCullingDirection
        /// is grater or equal than 0 are considered.
        /// 
        /// </summary>
        /// <param name="point"></param>
        /// <param name="maxDist"></param>
        /// <param name="ignoreVerticesWithTheseLabels"></param>
        /// <param name="restrictToTheseVertexLabels"></param>
        /// <param name="faceCullingDirection"></param>
        /// <returns></returns>
        public ObjectPartInfo findNearestPoint(Vec3 point, double maxDist,
            FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels, Vec3 faceCullingDirection)
        {
            // No clipping planes are passed to the full overload.
            List<CPlane> planesOutsidePointWillBeIgnored = null;
            return findNearestPoint(point, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, faceCullingDirection, planesOutsidePointWillBeIgnored);
        }
        public ObjectPartInfo findNearestPoint(Vec3 point, double maxDist,
            FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels)
        {
            // A zero vector turns face culling off, as described for the full overload.
            Vec3 noFaceCulling = new Vec3(0, 0, 0);
            var ret = findNearestPoint(point, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, noFaceCulling);
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            return ret;
        }
        public ObjectPartInfo findNearestPoint(
            ViewerObject @object, double maxDistance)
        {
            return this.findNearestPoint(@object,null, maxDistance);
        }
        public virtual ObjectPartInfo findNearestPoint(Vec3 point, double maxDistance)
        {
            Vec3 noFaceCulling = new Vec3(0, 0, 0);
            var ret = findNearestPoint(point, maxDistance, FeatureLabel.NONE, FeatureLabel.NONE, noFaceCulling);
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            return ret;
        }

        public ObjectPartInfo findNearestPoint(Vec3 point)
        {
            // No distance limit.
            return this.findNearestPoint(point, Double.MaxValue);
        }

        public bool WasAddedToViewerOnSerialization
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_WasAddedToViewerOnSerialization; }
        }

        public void ContextMenu_OnMethod(object sender, EventArgs e)
        {
            if (sender is null)
                return;
            // Menu items are dispatched by Name. A Tag that is not an ObjectPartInfo reaches the
            // handler as null. Senders that are neither a ToolStripItem nor a TrackBar are
            // ignored.
            var sender1 = sender as ToolStripItem;
            if (sender1 != null)
            {
                var objectPartInfo = sender1.Tag as ObjectPartInfo;
                if (objectPartInfo != null)
                {
                    _ = objectPartInfo.obj;
                }
                else
                {
                    _ = sender1.Tag;
                }
                this.ContextMenu_OnMethod(objectPartInfo, sender1.Name);
            }
            else
            {
                var trackBar = sender as TrackBar;
                if (trackBar != null)
                {
                    var objectPartInfo = trackBar.Tag as ObjectPartInfo;
                    if (objectPartInfo != null)
                    {
                        // The track bar is stored in the part info's Tag, so the handler can read
                        // its current value.
                        objectPartInfo.Tag = trackBar;
                    }
                    this.ContextMenu_OnMethod(objectPartInfo, trackBar.Name);
                }
            }
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
        }


        /// <summary>
        /// A new ViewerObjectChangeNumbers instance is built on every read.
        /// </summary>
        public ViewerObjectChangeNumbers ViewerObjectChangeNumbers =>
            new ViewerObjectChangeNumbers(this);

        public MeshGeometryHashWithMatrix GetMeshGeometryHashWithMatrix(
            [MarshalAs(UnmanagedType.U1)]
            bool applyTransformationToMeshVertices)
        {
            return this.GetMeshGeometryHashWithMatrix(applyTransformationToMeshVertices, -1.0f);
        }

        public void ShowContextMenuOfOtherObject(ObjectPartInfo objPart)
        {
            if (m_ViewerRef is not null && objPart != null)
            {
                // The wait cursor is restored when the using block ends, even if showing the menu
                // throws.
                using (var waitCursor = new HourGlassHolder())
                {
                    this.m_ViewerRef.ShowContextMenu(objPart);
                    // without an object the context menu was invoked just at the whole scene
                    if (objPart.obj is not null)
                    {
                        objPart.obj.ZoomToObject();
                    }
                }
            }
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
        }

        public void ShowContextMenuOfOtherObject(ViewerObject vobj)
        {
            this.ShowContextMenuOfOtherObject(new ObjectPartInfo(vobj));
        }

        public DateTime ObjectCreationTime => m_ObjectCreationTime;

        public void ContextMenu_OnTextBox(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var sender1 = sender as ToolStripTextBox;
                if (sender1 != null)
                {
                    var objPartInfo = sender1.Tag as ObjectPartInfo;
                    ViewerObject vobj = objPartInfo != null ? objPartInfo.obj : sender1.Tag as ViewerObject;
                    if (vobj is null)
                    {
                        GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
                    }
                }
            }
        }

        public void ContextMenu_ShowContextMenuOfOtherObject(object sender, EventArgs e)
        {
            if (sender != null)
            {
                var sender1 = sender as ToolStripItem;

                if (sender1 != null)
                {
                    // The Tag may hold either an ObjectPartInfo or a bare ViewerObject. Any other
                    // Tag does nothing.
                    var objPartInfo = sender1.Tag as ObjectPartInfo;
                    if (objPartInfo != null)
                    {
                        this.ShowContextMenuOfOtherObject(objPartInfo);
                    }
                    else
                    {
                        var vobj = sender1.Tag as ViewerObject;
                        if (vobj != null)
                        {
                            this.ShowContextMenuOfOtherObject(new ObjectPartInfo(vobj));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Do to the way wxWidgets manages the live of serialized viewerobject in respect of there c# side implementation follows. The
        /// deserialize method must be called twoice, first for reading all data from disk, the second time, to transfer the data from the dotnet
        /// ViewerObject object to the c++ side; this is necessary, because we can either have the correct object (from disk), or another object, that
        /// was created in dotnet by the constructor of this ViewerObject class. The second deserialization call allow to create in c++ a new object,
        /// of most derived type and copy all data there.
        /// </summary>
        /// <param name="context"></param>
        [OnDeserializing]
        unsafe void OnDeserializing(StreamingContext context)
        {
            // Each handler is removed before it is added, so it is attached exactly once. This
            // holds even when deserialization runs twice, as the summary above describes.
            this.OnPickableChanged -= this.DefaultOnPickableChangedEvent;
            this.OnPickableChanged += this.DefaultOnPickableChangedEvent;

            this.OnMouseInOut -= this.DefaultOnMouseInOutEvent;
            this.OnMouseInOut += this.DefaultOnMouseInOutEvent;

            this.GetContextMenuStripContent -= this.CreateContextMenuStripContent;
            this.GetContextMenuStripContent += this.CreateContextMenuStripContent;

            this.OnRestartAfterDeserialization -= this.CatchOnRestartAfterDeserializationEvent;
            this.OnRestartAfterDeserialization += this.CatchOnRestartAfterDeserializationEvent;

        }

        void CreateTextureLightInfluenceContextMenu(
        System.Windows.Forms.ToolStripMenuItem button
)
        {
            var useTextureLightInfluence_enabled = Show2DTexturing;
            // The submenu is added only when Show2DTexturing has a value, the user may change the
            // light influence, and a parent button exists.
            if (useTextureLightInfluence_enabled.HasValue && this.TextureLightInfluenceUserChangable && button != null)
            {
                {
                    // Copies the parent's checked state and Tag. ContextMenu_OnBoolProperty tells
                    // the entries apart by the name "UseScanColors".
                    var menuItem = new System.Windows.Forms.ToolStripMenuItem("UseScanColors", null, ContextMenu_OnBoolProperty, "UseScanColors");
                    menuItem.Checked = button.Checked;
                    menuItem.Tag = button.Tag;
                    menuItem.CheckOnClick = true;
                    button.DropDownItems.Add(menuItem);
                }

                {
                    var menuItem_tmp = new System.Windows.Forms.ToolStripLabel("ActionButton.ColorScan.LightInfluence");
                    button.DropDownItems.Add(menuItem_tmp);
                    bool alreadyChecked = false;
                    // Builds five entries, 0%, 25%, 50%, 75% and 100%, for the factors j * 0.25 =
                    // 0, 0.25, 0.5, 0.75 and 1.0. Only the first entry whose factor is at least
                    // the stored factor is checked. A stored 0.3 checks 50%, and a stored 1.2
                    // checks none.
                    for (int i = 0, j = 0; i < 125; i += 25, j++)
                    {
                        double factor_for_current_menu_item;
                        // A missing mesh value counts as 1.0, so the 100% entry is checked.
                        double factor = this.GetMeshData_Double("TextureLightInfluence") ?? 1.0;
                        string num = i + "%";
                        var menuItem = new System.Windows.Forms.ToolStripMenuItem(num, null, ContextMenu_OnBoolProperty, num);
                        factor_for_current_menu_item = j * 0.25;
                        if (factor <= factor_for_current_menu_item && alreadyChecked == false)
                        {
                            menuItem.Checked = true;
                            alreadyChecked = true;
                        }
                        // The chosen factor travels in the Tag, so ContextMenu_OnBoolProperty can
                        // read it from the clicked item.
                        menuItem.Tag = new dc.TextureLightInfluenceData(this, factor_for_current_menu_item);
                        button.DropDownItems.Add(menuItem);
                    }
                }
                GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            }
        }

        /// <summary>
        /// on application start, this event is raised
        /// </summary>
        /// <param name="context"></param>
        [OnDeserialized]
        unsafe void OnViewerObjectDeserialized(StreamingContext context)
        {
            // Fields that were not restored by deserialization can be null here, so they are
            // recreated. A disposed object does not get a new handler list.
            if (m_OnMeshChangedEventHandlerInformation == null && !m_ViewerObjectDisposed)
            {
                m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
            }

            if (m_MultiThreadModificationLockObject == null)
            {
                m_MultiThreadModificationLockObject = new object();
            }


            // A NaN shininess read from a stored material is replaced by 0.
            if (Double.IsNaN(m_RenderMaterial.ColorShininess) is true)
            {
                m_RenderMaterial.ColorShininess = 0.0;
            }

            if (m_HasBindUndoRedoEventHandlersToNativeObject3D)
            {
                // Without a native object the bindings cannot be restored, so the flag is cleared
                // instead of being left set.
                if (this.___GetObject3DPointer() == null)
                {
                    m_HasBindUndoRedoEventHandlersToNativeObject3D = false;
                }
                else
                {
                    Backup_BindUndoRedoEventHandlersToNativeObject3D(true, 
                        HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups.GetValueOrDefault(false));
                }
            }

            if (this.m_ViewerObjectDisposed)
            {
                Trace.WriteLine("ViewerObjectDeserializationWarning: A disposed viewerobject was serialized in the past, or got disposed while deserialization");
            }
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used

        }

        [OnSerializing]
        void OnViewerObjectSerialization(StreamingContext context)
        {
            /*
              First check if the type is marked for an full serialization ignore [e.g. the conductance detection viewer object]. In this case
              we need todo the following:
              - disable usually existent member data copy back [e.g. drawstyle3d, usetexturemapping]

              - if we do not ignore all other things on the target side (e,g, such as  mesh file name, and other things)

            */

            var type1 = this.GetType();
            var type2typeof = typeof(IgnoreTypeInSerialization);
            // inherit: true means subclasses of a marked type also skip serialization.
            if (type1.IsDefined(type2typeof, inherit: true))
            {
                SerializationDisabled = true;
            }
            else
            if (this.IsDisposedViewerObjectOrIsDisposalInProgress && SerializationDisabled == false)
            {
                this.SerializationDisabled = true;
            }

            // Stores whether the object is in a viewer at save time.
            // WasAddedToViewerOnSerialization reports this value after loading.
            this.m_WasAddedToViewerOnSerialization = this.IsAddedToViewer;
        }

        /// <summary>
        /// For the post serialization Progress use the OnViewerObjectDeserialized method
        /// </summary>
        void CatchOnRestartAfterDeserializationEvent()
        {
        }

        public ValueType RenderMaterial_IsSelected
        {
            get { return m_RenderMaterial_IsSelected; }
            set
            {
                // Each set pushes the illumination colour to the native object at once, even when
                // the value has not changed.
                m_RenderMaterial_IsSelected = value;
                updateIlluminationColorToObject3d(false);
            }
        }
        public ValueType RenderMaterial_FreeformingAllowed
        {
            get { return m_RenderMaterial_FreeformingAllowed; }
            set
            {
                m_RenderMaterial_FreeformingAllowed = value;
                updateIlluminationColorToObject3d(false);
            }
        }

        public unsafe RetVal SetTexture(
           int textureID,
           [MarshalAs(UnmanagedType.U1)]
           bool enabled,
           ITexture tex)
        {
            // Texture coordinates are always refreshed here, and no texture descriptor is passed for the last
            // argument.
            return SetTexture(textureID, enabled, tex, true, null);
        }

        public unsafe RetVal SetTexture(
            int textureID,
            [MarshalAs(UnmanagedType.U1)]
            bool enabled,
            ITexture tex,
            [MarshalAs(UnmanagedType.U1)]
            bool alwaysRefreshTextureCoordinates)
        {
            // No texture descriptor either, so this matches the shorter overload apart from the refresh
            // flag.
            return SetTexture(textureID, enabled, tex, alwaysRefreshTextureCoordinates, null);
        }

        public ITexture SetTexture(
            int textureID,
            [MarshalAs(UnmanagedType.U1)]
            bool enabled,
            string filename_writeThisBitmapToMesh,
            [MarshalAs(UnmanagedType.U1)]
            bool useAlphaChannel)
        {
            // On success the loaded texture is returned to the caller. On failure it is disposed
            // here and null is returned.
            ITexture t = ITexture.LoadFromFile(m_ViewerRef, filename_writeThisBitmapToMesh, useAlphaChannel);

            if (RetVal.Success == SetTexture(textureID, enabled, t))
                return t;
            if (t != null)
                t.Dispose();
            GC.KeepAlive(this); // Ensure the C# object is not garbage collected while native memory is being used
            return null;
        }
    }

}
