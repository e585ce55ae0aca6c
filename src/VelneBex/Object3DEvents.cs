using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

namespace VelneBex;

/// <summary>
/// OnColorChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnColorChangedEventHandler(ViewerObject obj);
/// <summary>
/// OnOpacityChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnOpacityChangedEventHandler(ViewerObject obj);
/// <summary>
/// OnUseVertexColoringChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnUseVertexColoringChangedEvent(ViewerObject obj);
/// <summary>
/// OnRenderEffectChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnRenderEffectChangedEventHandler(ViewerObject obj);
/// <summary>
/// OnTextureChannelConfigurationChanged EventHandler.
/// textureChannelId 0 - texture color, 1-3: texture value, 4: bump map channel 
/// </summary>
[Serializable]
public delegate void OnTextureChannelConfigurationChangedEventHandler(ViewerObject objThatChanged, int textureChannelId, int textureDimensionIfKnown, bool validTextureAvailable, bool onOff);
/// <summary>
/// OnRemoveToothObjectByUser EventHandler.
/// </summary>
[Serializable]
public delegate void OnRemoveToothObjectByUserEvent(ToothObject objToBeRemoved,ref bool cancelRemoval);
/// <summary>
/// OnToothNumberChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnToothNumberChangedEvent();

/// <summary>
/// OnSaveToFileByUserQueryMatrix EventHandler.
/// </summary>
[Serializable]
public delegate void OnSaveToFileByUserQueryMatrixEventHandler(ViewerObject objThatShallBeSavedByUser, MeshFileFormat fmt, string TargetFileName, ref bool out_cancel, ref global::VelneBex.Matrix4 outputMatrix);

/// <summary>
/// OnVisibilityChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnVisibilityChangedEvent(ViewerObject obj);
/// <summary>
/// OnMeshChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnMeshChangedEvent(
    ViewerObject objThatChanged,
    bool MeshCoordinateSystemTransformationChanged,
    bool VertexPositionDataChanged,
    bool TriangleIndexDataChanged,
    int MeshChangeIdentifier,
    ref bool sendLaterAgainPlease);

/// <summary>
/// OnObject3DReferenceChangedEvent EventHandler.
/// </summary>
[Serializable]
public delegate void OnObject3DReferenceChangedEvent(ViewerObject objThatChanged);
/// <summary>
/// OnViewerObjectSelected EventHandler.
/// </summary>
[Serializable]
public delegate void OnViewerObjectSelectedEvent(ViewerObject vobj);
/// <summary>
/// OnViewerObjectLocationChange EventHandler.
/// </summary>
[Serializable]
public delegate void OnViewerObjectLocationChangedEvent(ViewerObject objThatChanged, Vec3 oldLocation);
/// <summary>
/// OnApplyTransformationToMeshEvent EventHandler.
/// An event, that can be overwritten by implementing a method with the same signature 
/// overriding Object3DBase::OnApplyTransformationToMesh.
/// The transformation matrix is apllied to the vertex positions and normal vectors of the
/// vertex data OR vice versa.
/// </summary>
[Serializable]
public delegate void OnApplyTransformationToMeshEvent(
    ViewerObject objThatChanged,
    global::VelneBex.Matrix4 transformationMatrixThatIsAppliedToMesh);

/// <summary>
/// OnRestartAfterDeserialization EventHandler.
/// </summary>
[Serializable]
public delegate void OnRestartAfterDeserializationEvent();
/// <summary>
/// OnStopBeforeSerialization EventHandler.
/// </summary>
[Serializable]
public delegate void OnStopBeforeSerializationEvent();
/// <summary>
/// OnRestartAfterSerialization EventHandler.
/// </summary>
[Serializable]
public delegate void OnRestartAfterSerializationEvent();

/// <summary>
/// OnSerializeMelsaRenNatives EventHandler.
/// </summary>
[Serializable]
unsafe public delegate void OnSerializeMelsaRenNativesEvent(global::MelsaRen.ISerializationInfo *pInfo,
                   global::MelsaRen.ISerializationObject * pNativeViewerObjectSerialized);
/// <summary>
/// OnDeserializeMelsaRenNatives EventHandler.
/// </summary>
[Serializable]
unsafe public delegate void OnDeserializeMelsaRenNativesEvent(global::MelsaRen.ISerializationInfo *pInfo,
                   global::MelsaRen.ISerializationObject * pNativeViewerObjectDeserialized);

/// <summary>
/// OnContextMenuImmediatlyBeforeShow EventHandler.
/// </summary>
[Serializable]
public delegate void OnContextMenuImmediatlyBeforeShowEvent(object sender, ContextMenuStrip contextMenu, ref Point in_out_point_where_it_will_be_shown);

/// <summary>
/// OnContextMenuBeforePerformLayout EventHandler.
/// </summary>
[Serializable]
public delegate void OnContextMenuBeforePerformLayoutEvent(object sender, ContextMenuStrip contextMenu, ref Point in_out_point_where_it_will_be_shown, ref bool performLayoutHasBeenDoneByAnEventHandler);

/// <summary>
/// OnContextMenuShown EventHandler.
/// </summary>
[Serializable]
public delegate void OnContextMenuShownEvent(ContextMenuStrip contextMenu);

/// <summary>
/// OnViewerAnimateFinished EventHandler.
/// </summary>
public delegate void OnViewerAnimateFinishedEvent(VelneBex.Viewer viewer, bool forcedStop);

/// <summary>
/// OnViewerInitializationStateChanged EventHandler.
/// </summary>
[Serializable]
public delegate void OnViewerInitializationStateChangedEventHandler(VelneBex.Viewer viewer, VelneBex.OnViewerInitializationState stateChange);

/// <summary>
/// Gets the ContextMenuStrip EventHandler.
/// </summary>
[Serializable]
public delegate void OnCreateContextMenuEvent(object sender, ToolStripItemCollection contextMenu);
/// <summary>
/// Gets the ContextMenuStrip EventHandler.
/// </summary>
[Serializable]
public delegate void OnCreateCutViewContextMenuEvent(ToolStripItemCollection contextMenu, ObjectPartInfo partInfo);
/// <summary>
/// Gets the content of the ContextMenuStrip for an object part.
/// </summary>
[Serializable]
public delegate void GetContextMenuStripContentEvent(ToolStripItemCollection objectItem, ObjectPartInfo objPart);

/// <summary>
/// OnMouseUp EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseUpObjectEvent(ViewerMouseEventArgs argsMayBeNull);
/// <summary>
/// OnMouseMoveOver EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseMoveOverObjectEvent(ViewerMouseEventArgs argsMayBeNull);
/// <summary>
/// OnMouseDown EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseDownObjectEvent(ViewerMouseEventArgs argsMayBeNull);

/// <summary>
/// OnMouseEnter EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseEnterObjectEvent(ViewerMouseEventArgs argsMayBeNull);

/// <summary>
/// OnMouseInOut EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseInOutEvent(bool inOut);

/// <summary>
/// OnMouseLeave EventHandler.
/// </summary>
[Serializable]
public delegate void OnMouseLeaveObjectEvent(ViewerMouseEventArgs argsMayBeNull);

/// <summary>
/// Passes a raw pointer to the flag instead of a bool, so the delegate is unsafe and can only be
/// invoked or implemented in unsafe code. A handler reads the value through the pointer and can
/// also write to it.
/// </summary>
[Serializable]
unsafe public delegate void OnPickableChangedEvent(bool* newValue);
