using System;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

namespace VelneBex
{
    /// <summary>
    /// Acquires an hour glass holder.
    /// </summary>
    public delegate IDisposable HourGlassHolderAcqurationForwarderDelegate();

    /// <summary>
    /// Describes states that the viewer can have.
    /// </summary>
    public enum OnViewerInitializationState
    {
        /// <summary>
        /// Used to indicate that volume data was not loaded (used in OnViewerInitializationStateChanged)
        /// </summary>
        Unknown = 0,
        /// <summary>
        /// Used to indicate that initializing of Viewer object has started (used in OnViewerInitializationStateChanged)
        /// </summary>
        InitializingStarted = 1,
        /// <summary>
        /// Used to indicate that initializing of Viewer object failed - must not use object any more (used in OnViewerInitializationStateChanged)
        /// </summary>
        InitializingFailed = -1,
        /// <summary>
        /// Used to indicate that initializing of Viewer object is done and the object is ready for usage (used in OnViewerInitializationStateChanged)
        /// </summary>
        InitializingFinished = 2,
        /// <summary>
        /// Used to inmdicate that uninitializing of Viewer object has started (used in OnViewerInitializationStateChanged)
        /// </summary>
        UninitializingStarted = 3,
        /// <summary>
        /// Indicates that unitialization of Viewer object has finished and that you can call either initialize or dispose (used in OnViewerInitializationStateChanged)
        /// </summary>
        UninitializingFinished = 4,
        /// <summary>
        /// Indicates that Viewer::Dispose() call has finished (so the viewer ist be discarded) (used in OnViewerInitializationStateChanged)
        /// </summary>
        DisposingFinished = 5
    };

    /// <summary>
    /// Event argument that informs about input device events.
    /// </summary>
    public delegate void OnViewerInputDeviceEventHandler(Viewer viewer, InputDeviceEventType itype, int keyState, UInt64 param, int inputDeviceIdentifier, ref bool in_out_ignoreFurtherEvents);

    /// <summary>
    /// Helper struct for GetViewerObjectByName.
    /// </summary>
    [NativeCppClass]
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    internal struct MyIViewerCallbacks
    {
        /// <summary>
        /// Size is fixed at 24 bytes to match the native layout, even though only one long is
        /// declared.
        /// </summary>
        long auzy;
    };

    /// <summary>
    /// Interface that provides access to native objects within the viewer. This includes serialization
    /// handling.
    /// </summary>
    public unsafe interface IPartialViewerNativeSupplements
    {
        /// <summary>
        /// Get a reference to the native viewer object (which is a C++ only object, DotNet must not use this).
        /// </summary>
        global::MelsaRen.Viewer* getViewerNative();

        /// <summary>
        /// Sets a reference to the native viewer object (which is a C++ only object, DotNet must not use this).
        /// </summary>
        void setViewerNative(global::MelsaRen.Viewer* pViewer, bool deleteOldViewer);

        /// <summary>
        /// Gets the ViewerObject DotNet class instance that is currently referenced by the Object3D in the argument.
        /// Returns null if none is found.
        /// This function is not intended to be called by users. It is called during serialization of meshes and
        /// allows looking up the corresponding viewer object using the unique id stored in the mesh.
        /// </summary>
        ViewerObject GetViewerObject(global::MelsaRen.Object3D* pObj);

        /// <summary>
        /// Gets the ViewerObject DotNet class instance that is currently referenced by the Object3D in the argument.
        /// Returns null if none is found.
        /// </summary>
        ViewerObject GetViewerObject(global::MelsaRen.Object3D* pObj, bool allowViewerObjectByAnyOtherViewer);
        /// <summary>
        /// Returns an id that can be used to look up the corresponding viewer object. See also GetViewerObject.
        /// </summary>
        int GetViewerObjectID(global::MelsaRen.Object3D* pObj);

        /// <summary>
        /// Takes a raw native pointer, so callers need unsafe code. Pairs with GetObject3DRef.
        /// </summary>
        void SetObject3DRef(ViewerObject vobj, global::MelsaRen.Object3D* objRef);

        /// <summary>
        /// Takes a native pointer as well as the viewer object and returns a native pointer.
        /// </summary>
        global::MelsaRen.Object3D* GetObject3DRef(global::MelsaRen.Object3D* p0, ViewerObject vobj);

    };

    /// <summary>
    /// Service interface on top of ViewerObject for least square point registrations
    /// </summary>
    public interface IPointRegistrationService
    {
        /// <summary>
        /// Vector and point correspondences are given in two separate lists rather than one
        /// combined list.
        /// </summary>
        RegistrationResult RegisterVectorsAndPoints(List<CorrespondingCoordinate> correspondingVectors, List<CorrespondingCoordinate> correspondingPoints);
        /// <summary>
        /// allowScaling decides whether a scale factor may be part of the fitted transform.
        /// </summary>
        RegistrationResult Register(List<CorrespondingCoordinate> correspondingPointsAndWeights, bool allowScaling);
        /// <summary>
        /// On top of the point list, it needs a projection center and a focal distance.
        /// </summary>
        RegistrationResult Register2D3D(List<CorrespondingCoordinate> correspondingPoints, global::VelneBex.Vec3 ProjectionCenter, bool allowScaling, double focalDistance);
        /// <summary>
        /// Takes only the point list. There is no switch for scaling.
        /// </summary>
        RegistrationResult RegisterPerspective(List<CorrespondingCoordinate> correspondingPoints);
        /// <summary>
        /// The axis to leave out is passed as a Vec3, and scaling is switched by allow_scaling.
        /// </summary>
        RegistrationResult Register2d(List<CorrespondingCoordinate> correspondingPointsAndWeights, bool allow_scaling, global::VelneBex.Vec3 axisToIgnore);
    }

    /// <summary>
    /// Links a secondary view to the primary scene. It converts coordinates and exposes its viewer.
    /// </summary>
    public interface ISecondarySceneViewControl
    {
        /// <summary>
        /// Converts one coordinate from the primary scene into this secondary view.
        /// </summary>
        Vec3 GetSecondaryCoordinate(Vec3 primaryCoordinate);

        global::VelneBex.Viewer GetViewer();
    }

    public interface IToolStripProfessionalRendererApplyLayout
    {
        /// <summary>
        /// Works on a whole item collection. maxDepth bounds how many nested levels are visited.
        /// </summary>
        void ApplyLayoutOnContextMenu(ToolStripItemCollection itemCollection, int maxDepth, object targetPointOrSender);

        /// <summary>
        /// Same operation as the overload above, for one item and its children.
        /// </summary>
        void ApplyLayoutOnContextMenu(ToolStripItem item, int maxDepth, object targetPointOrSender);
    }

    public interface ITriangulationDotNet
    {
        /// <summary>
        /// The camera direction is a Vec4, not a Vec3. The result comes back as a ViewerObject
        /// rather than a RetVal.
        /// </summary>
        ViewerObject TriangulatePointCloud(ViewerObject viewerObject, global::VelneBex.Vec4 cameraDirection, double maxEdgeLength, bool useSphericalMapping);
    };

    /// <summary>
    /// Interface of this class is an adapter to make UndoRedoControlInformation accessible from outside.
    /// </summary>
    public interface IUndoRedoControlInformationDotNet
    {
        /// <summary>
        /// Adds the part of an Object3D to the undoList
        /// </summary>
        /// <param name="part">The object to add.</param>
        /// <param name="overWriteBackup">overWriteBackup True Must be added to undoList if False and not exists.</param>
        RetVal AddPart(ViewerObject part, bool overWriteBackup);
        /// <summary>
        /// Removes a part from the undoList.
        /// </summary>
        /// <param name="part">The object to remove.</param>
        void RemovePart(ViewerObject part);
    };
}
