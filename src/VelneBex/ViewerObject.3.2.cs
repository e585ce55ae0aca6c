/*
 * Part of the viewer object that wraps a native 3D mesh object: it exposes selection, mouse and
 * pick events, converts object type flags to and from text, and forwards size, zoom, save,
 * confidentiality and accelerator requests to overloads that take more arguments or to native
 * calls. Every custom event accessor locks the instance and swaps a new delegate into a backing
 * field, and each raise or invoke method copies that field to a local before calling it.
 * Visibility, add and remove notifications check the owning Viewer and re-post themselves to its
 * thread when called from elsewhere. Many members end with GC.KeepAlive(this) so the managed
 * wrapper stays reachable until native mesh calls using its pointers have returned.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;

using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using MelsaRen;
using VelneBex;

namespace VelneBex
{
	public partial class ViewerObject : System.IComparable,
		IDisposable,
		System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Selection state: a change refreshes the illumination colour and then raises the
		/// visibility notification, and setting the same value does nothing.
		/// </summary>
		public bool IsSelected
		{
			get
			{
				return m_IsSelected;
			}
			set
			{
				if (m_IsSelected != value)
				{
					m_IsSelected = value;
					updateIlluminationColorToObject3d(false);
					RaiseOnVisibilityChanged();
				}
			}
		}
		
		/// <summary>
		/// Refreshes the illumination colour the same way for entering and leaving, so isIn is not
		/// used here.
		/// </summary>
		public void DefaultOnMouseInOutEvent(bool isIn)
		{
			updateIlluminationColorToObject3d(false);
		}
		public unsafe void DefaultOnPickableChangedEvent(bool* b)
		{
		}

		/// <summary>
		/// Synchronized accessors lock on this instance; Delegate.Combine and Remove return new
		/// delegates, so readers that copy the field never see a partly updated list.
		/// </summary>
		public unsafe event OnViewerObjectSelectedEvent? OnViewerObjectSelected
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliy = (OnViewerObjectSelectedEvent?)Delegate.Combine(aliy, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliy = (OnViewerObjectSelectedEvent?)Delegate.Remove(aliy, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected void raise_OnViewerObjectSelected(ViewerObject value0)
		{
			OnViewerObjectSelectedEvent? b = aliy;
			if (b != null)
			{
				b(value0);
			}
		}
		/// <summary>
		/// Local subscribers run first with this object as the argument, and then the same
		/// selection goes to the owning Viewer so its viewer-wide subscribers hear it too.
		/// </summary>
		public void InvokeOnViewerObjectSelectedEvent()
		{
			OnViewerObjectSelectedEvent? b = aliy;
			if (b != null)
			{
				b(this);
			}
			m_ViewerRef.InvokeOnViewerObjectSelectedEvent(this);
		}

		public event OnPickableChangedEvent? OnPickableChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aliz = (OnPickableChangedEvent?)Delegate.Combine(aliz, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aliz = (OnPickableChangedEvent?)Delegate.Remove(aliz, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnPickableChanged(bool* value0)
		{
			OnPickableChangedEvent? b = aliz;
			if (b != null)
			{
				b(value0);
			}
		}

		public event OnMouseInOutEvent? OnMouseInOut
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alja = (OnMouseInOutEvent?)Delegate.Combine(alja, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alja = (OnMouseInOutEvent?)Delegate.Remove(alja, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected void raise_OnMouseInOut(bool value0)
		{
			OnMouseInOutEvent? b = alja;
			if (b != null)
			{
				b(value0);
			}
		}
		
		public event OnMouseEnterObjectEvent? OnMouseEnterObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mouseEnterObject = (OnMouseEnterObjectEvent?)Delegate.Combine(mouseEnterObject, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mouseEnterObject = (OnMouseEnterObjectEvent?)Delegate.Remove(mouseEnterObject, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnMouseEnterObject(ViewerMouseEventArgs value0)
		{
			OnMouseEnterObjectEvent? b = mouseEnterObject;
			if (b != null)
			{
				b(value0);
			}
		}

		/// <summary>
		/// Unlike the protected raise method, this is public so outside code such as the viewer can
		/// fire the event; the argument is passed through unchanged, even when null.
		/// </summary>
		public unsafe void InvokeOnMouseEnterObjectEvent(ViewerMouseEventArgs argsMayBeNull)
		{
			OnMouseEnterObjectEvent? b = mouseEnterObject;
			if (b != null)
			{
				b(argsMayBeNull);
			}
		}

		public event OnMouseLeaveObjectEvent? OnMouseLeaveObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mouseLeaveObject = (OnMouseLeaveObjectEvent?)Delegate.Combine(mouseLeaveObject, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mouseLeaveObject = (OnMouseLeaveObjectEvent?)Delegate.Remove(mouseLeaveObject, value);
				GC.KeepAlive(this);
			}
		}
		[SpecialName]
		protected unsafe void raise_OnMouseLeaveObject(ViewerMouseEventArgs value0)
		{
			OnMouseLeaveObjectEvent? b = mouseLeaveObject;
			if (b != null)
			{
				b(value0);
			}
		}
		public unsafe void InvokeOnMouseLeaveObjectEvent(ViewerMouseEventArgs argsMayBeNull)
		{
			OnMouseLeaveObjectEvent? b = mouseLeaveObject;
			if (b != null)
			{
				b(argsMayBeNull);
			}
		}

		public event OnMouseMoveOverObjectEvent? OnMouseMoveOverObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aljd = (OnMouseMoveOverObjectEvent?)Delegate.Combine(aljd, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aljd = (OnMouseMoveOverObjectEvent?)Delegate.Remove(aljd, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnMouseMoveOverObject(ViewerMouseEventArgs value0)
		{
			OnMouseMoveOverObjectEvent? b = aljd;
			if (b != null)
			{
				b(value0);
			}
		}

		public unsafe void InvokeOnMouseMoveOverObjectEvent(ViewerMouseEventArgs argsMayBeNull)
		{
			OnMouseMoveOverObjectEvent? b = aljd;
			if (b != null)
			{
				b(argsMayBeNull);
			}
		}
		
		public event OnMouseDownObjectEvent? OnMouseDownObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				alje = (OnMouseDownObjectEvent?)Delegate.Combine(alje, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				alje = (OnMouseDownObjectEvent?)Delegate.Remove(alje, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnMouseDownObject(ViewerMouseEventArgs value0)
		{
			OnMouseDownObjectEvent? b = alje;
			if (b != null)
			{
				b(value0);
			}
		}

		public unsafe void InvokeOnMouseDownObjectEvent(ViewerMouseEventArgs argsMayBeNull)
		{
			OnMouseDownObjectEvent? b = alje;
			if (b != null)
			{
				b(argsMayBeNull);
			}
		}

		public event OnMouseUpObjectEvent? OnMouseUpObject
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				mouseUpObject = (OnMouseUpObjectEvent?)Delegate.Combine(mouseUpObject, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				mouseUpObject = (OnMouseUpObjectEvent?)Delegate.Remove(mouseUpObject, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnMouseUpObject(ViewerMouseEventArgs value0)
		{
			OnMouseUpObjectEvent? b = mouseUpObject;
			if (b != null)
			{
				b(value0);
			}
		}

		public unsafe void InvokeOnMouseUpObjectEvent(ViewerMouseEventArgs argsMayBeNull)
		{
			OnMouseUpObjectEvent? b = mouseUpObject;
			if (b != null)
			{
				b(argsMayBeNull);
			}
		}

		/// <summary>
		/// Orders viewer objects by their viewer-assigned ID; any argument that is null or not a
		/// ViewerObject sorts before this one, because the method returns 1.
		/// </summary>
		public virtual int CompareTo(Object in_obj2)
		{
			ViewerObject viewerObject = in_obj2 as ViewerObject;
			if (null == this)
			{
				int num = 0;
				if (null != viewerObject)
				{
					num = ~num;
				}
				return num;
			}
			if (null == viewerObject)
			{
				return 1;
			}
			int num2;
			// The ID type's own CompareTo gives the sign, e.g. IDs 3 and 7 give a negative result,
			// so this object sorts first.
			int num3 = m_ViewerObjectID.CompareTo(num2 = viewerObject.m_ViewerObjectID);
			GC.KeepAlive(this);
			return num3;
		}


		/// <summary>
		/// Flag combinations print through the enum's ToString, e.g. "Tooth, ToothSet", and
		/// dropping commas gives "Tooth ToothSet", which ViewerObjectTypeFromString reads back as
		/// the same flags.
		/// </summary>
		public static string ViewerObjectTypeToString(ViewerObjectType type)
		{
			if (type == ViewerObjectType.Undefined)
			{
				return "Undefined";
			}
			return type.ToString().Replace(",", "");
		}

		/// <summary>
		/// Builds the type by OR-ing every flag whose name ends the string or appears followed by a
		/// space; null gives Invalid and text with no match stays Undefined.
		/// </summary>
		public static ViewerObjectType ViewerObjectTypeFromString(string str)
		{
			if (str == null)
			{
				return ViewerObjectType.Invalid;
			}
			ViewerObjectType viewerObjectType = ViewerObjectType.Undefined;
			// The trailing space keeps "ToothSet" from matching Tooth: "ToothSet" neither ends
			// with "Tooth" nor contains "Tooth ", so only the ToothSet flag is set.
			if (str.EndsWith("Tooth") || str.Contains("Tooth ", StringComparison.Ordinal))
			{
				viewerObjectType = ViewerObjectType.Tooth;
			}
			if (str.EndsWith("ToothSet") || str.Contains("ToothSet ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.ToothSet;
			}
			if (str.EndsWith("PreparationMargin") || str.Contains("PreparationMargin ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.PreparationMargin;
			}
			if (str.EndsWith("RestorationPart") || str.Contains("RestorationPart ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.RestorationPart;
			}
			if (str.EndsWith("Coping") || str.Contains("Coping ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.Coping;
			}
			if (str.EndsWith("Marker") || str.Contains("Marker ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.Marker;
			}
			if (str.EndsWith("Pontic") || str.Contains("Pontic ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.Pontic;
			}
			if (str.EndsWith("Gingiva") || str.Contains("Gingiva ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.Gingiva;
			}
			if (str.EndsWith("Invalid") || str.Contains("Invalid ", StringComparison.Ordinal))
			{
				viewerObjectType |= ViewerObjectType.Invalid;
			}
			// Any is assigned rather than OR-ed, so a match replaces every flag found earlier.
			if (str.EndsWith("Any") || str.Contains("Any ", StringComparison.Ordinal))
			{
				viewerObjectType = ViewerObjectType.Any;
			}
			return viewerObjectType;
		}


		public event OnViewerObjectLocationChangedEvent? OnViewerObjectLocationChanged
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				aljg = (OnViewerObjectLocationChangedEvent?)Delegate.Combine(aljg, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				aljg = (OnViewerObjectLocationChangedEvent?)Delegate.Remove(aljg, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected unsafe void raise_OnViewerObjectLocationChanged(ViewerObject viewerObjectReference, Vec3 locationCS)
		{
			OnViewerObjectLocationChangedEvent? b = aljg;
			if (b != null)
			{
				b(viewerObjectReference, locationCS);
			}
		}

		/// <summary>
		/// Moves the geometry first, then lets TransformAdditionalData apply the same matrix to
		/// extra data; the base hook below does nothing.
		/// </summary>
		public virtual void TransformWithDataUpdate(Matrix4 transformationMatrix)
		{
			Transform(transformationMatrix);
			TransformAdditionalData(transformationMatrix);
		}
		
		public virtual void TransformAdditionalData(Matrix4 transformationMatrix)
		{
		}

		/// <summary>
		/// The base location is the centre from GetCenter, which matches
		/// LocationIsCalculatedAsBoundingBoxCenter returning true.
		/// </summary>
		public virtual Vec3 Location
		{
			get
			{
				return GetCenter();
			}
		}
		public virtual bool LocationIsCalculatedAsBoundingBoxCenter
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Oriented box computed with +Z as the direction, so the box is fitted in the XY plane.
		/// </summary>
		public OBox3 BoundingBoxO_XY
		{
			get
			{
				Vec3 vec = new Vec3(0.0, 0.0, 1.0);
				OBox3 boundingBoxO_XY = GetBoundingBoxO_XY(vec);
				GC.KeepAlive(this);
				return boundingBoxO_XY;
			}
		}
		public double GetSizeInDirection(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
		{
			return GetSizeInDirection(directionInGlobalCS, centerLocationInGlobalCS, true);
		}
		/// <summary>
		/// Uses the object's Location as the centre, so in the base class the span is measured
		/// about the GetCenter point.
		/// </summary>
		public double GetSizeInDirection(Vec3 directionInGlobalCS)
		{
			Vec3 location = Location;
			return GetSizeInDirection(directionInGlobalCS, location, true);
		}
		public double GetSpanMax(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
		{
			return GetSpanMax(directionInGlobalCS, centerLocationInGlobalCS, true);
		}
		public double GetSpanMin(Vec3 directionInGlobalCS, Vec3 centerLocationInGlobalCS)
		{
			return GetSpanMin(directionInGlobalCS, centerLocationInGlobalCS, true);
		}
		/// <summary>
		/// Moving to another viewer removes the object from the old one, releases its ID there,
		/// takes a new ID from the new viewer and re-adds it if it had been added; a null value or
		/// the current viewer is ignored.
		/// </summary>
		public Viewer? Viewer
		{
			get
			{
				return m_ViewerRef;
			}
			set
			{
				Viewer viewer = m_ViewerRef;
				if (value != null && viewer != value)
				{
					Viewer viewer2 = viewer!;
					// Captured before RemoveObject, so re-adding follows the state from before the
					// move.
					bool isAddedToViewer = IsAddedToViewer;
					viewer2.RemoveObject(this, false);
					// The ID is released before m_ViewerRef changes so it goes back to the viewer
					// that issued it.
					viewer2.ReleaseViewerObjectID(m_ViewerObjectID);
					m_ViewerRef = value;
					m_ViewerObjectID = value.AcquireNextViewerObjectID(this);
					if (isAddedToViewer)
					{
						value.AddObject(this);
					}
				}
			}
		}
		/// <summary>
		/// Collections and flags are set before constructorInitializeViewerObject so the setup can
		/// rely on them; the object joins the viewer only when addToViewer is true.
		/// </summary>
		public unsafe ViewerObject(Viewer viewer, Object3D* pObject, [MarshalAs(UnmanagedType.U1)] bool addToViewer)
		{
			m_SharedPropertyReferenceObject = null;
			m_dontCreateContextMenuEntry = false;
			m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
			constructorInitializeViewerObject(viewer, pObject);
			if (addToViewer)
			{
				viewer.AddObject(this);
			}
		}
		
		/// <summary>
		/// Same setup as the other constructor, but the object is always added to the viewer.
		/// </summary>
		public unsafe ViewerObject(Viewer viewer, Object3D* pObject)
		{
			m_SharedPropertyReferenceObject = null;
			m_dontCreateContextMenuEntry = false;
			m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
			constructorInitializeViewerObject(viewer, pObject);
			viewer.AddObject(this);
		}
		
		/// <summary>
		/// When called off the viewer's thread, the method re-posts itself with BeginInvoke and
		/// returns at once, so handlers run later on that thread; otherwise it fires the local
		/// handler and then the viewer-wide notification.
		/// </summary>
		public void RaiseOnVisibilityChanged()
		{
			Viewer? viewer = m_ViewerRef;
			if (viewer != null && viewer.InvokeRequired)
			{
				Viewer viewer2 = m_ViewerRef!;
				viewer2.BeginInvoke(new ViewerObjectRaiseEventDelegate(RaiseOnVisibilityChanged));
			}
			else
			{
				this.alir?.Invoke(this);
				viewer = this.m_ViewerRef;
				viewer?.RaiseOnVisiblityOfObjectChangedEvent(this);
			}
			GC.KeepAlive(this);
		}

		
		/// <summary>
		/// Fires aliu and then the alir delegate that the visibility notification also uses, so
		/// adding an object also reports a visibility change; a set visibility group name is
		/// re-announced too.
		/// </summary>
		public void RaiseOnAddObjectToViewer()
		{
			Viewer? viewer = m_ViewerRef;
			if (viewer != null && viewer.InvokeRequired)
			{
				Viewer viewer2 = m_ViewerRef!;
				viewer2.BeginInvoke(new ViewerObjectRaiseEventDelegate(RaiseOnAddObjectToViewer));
			}
			else
			{
				this.aliu?.Invoke(this);
				this.alir?.Invoke(this);
				if (m_VisibilityGroupName != null)
				{
					RaiseOnVisibilityGroupNameChanged();
				}
			}
			GC.KeepAlive(this);
		}

		
		/// <summary>
		/// Mirrors the add path in reverse order: alir first, then aliv, then the group name
		/// notification when a name is set.
		/// </summary>
		public void RaiseOnRemoveObjectFromViewer()
		{
			Viewer? viewer = m_ViewerRef;
			if (viewer != null && viewer.InvokeRequired)
			{
				Viewer viewer2 = m_ViewerRef!;
				viewer2.BeginInvoke(new ViewerObjectRaiseEventDelegate(RaiseOnRemoveObjectFromViewer));
			}
			else
			{
				this.alir?.Invoke(this);
				this.aliv?.Invoke(this);
				if (m_VisibilityGroupName != null)
				{
					RaiseOnVisibilityGroupNameChanged();
				}
			}
			GC.KeepAlive(this);
		}

		public void updateIlluminationColorToObject3d()
		{
			updateIlluminationColorToObject3d(false);
		}

		/// <summary>
		/// A zero view direction is passed when the caller gives none; the bool-free overloads
		/// below pass true.
		/// </summary>
		public virtual void ZoomToObject([MarshalAs(UnmanagedType.U1)] bool makeSoSmallThatAnyRotationIsInView)
		{
			Vec3 vec = new Vec3(0.0, 0.0, 0.0);
			ZoomToObject(makeSoSmallThatAnyRotationIsInView, vec);
			GC.KeepAlive(this);
		}
		
		public virtual void ZoomToObject(Vec3 viewDirection)
		{
			ZoomToObject(true, viewDirection);
		}
		public virtual void ZoomToObject()
		{
			ZoomToObject(true);
		}
		/// <summary>
		/// Only meshes whose "IsTextureMesh" string data is non-empty get standard directions,
		/// returned as [axis X, axis Y, view direction], each normalized; any other case returns
		/// null.
		/// </summary>
		public virtual Vec3[] GetZoomToObjectStandardDirections()
		{
			if (!string.IsNullOrEmpty(GetMeshData_String("IsTextureMesh")))
			{
				Vec3? meshData_Direction;
				Vec3 vec3;
				if ((meshData_Direction = GetMeshData_Direction("IsTextureMeshViewDirection", true)) != null)
				{
					Vec3 valueOrDefault = meshData_Direction.GetValueOrDefault();
					vec3 = valueOrDefault.GetNormalized();
				}
				else
				{
					// A missing direction becomes a normalized zero vector, which the check below
					// rejects together with NaN or infinite results.
					Vec3 valueOrDefault = Vec3.Zero;
					vec3 = valueOrDefault.GetNormalized();
				}
				Vec3 vec4 = vec3;
				Vec3? meshData_Direction2;
				Vec3 vec6;
				if ((meshData_Direction2 = GetMeshData_Direction("IsTextureMeshViewAxisX", true)) != null)
				{
					Vec3 valueOrDefault = meshData_Direction2.GetValueOrDefault();
					vec6 = valueOrDefault.GetNormalized();
				}
				else
				{
					Vec3 valueOrDefault = Vec3.Zero;
					vec6 = valueOrDefault.GetNormalized();
				}
				Vec3 vec7 = vec6;
				Vec3? meshData_Direction3;
				Vec3 vec9;
				if ((meshData_Direction3 = GetMeshData_Direction("IsTextureMeshViewAxisY", true)) != null)
				{
					Vec3 valueOrDefault = meshData_Direction3.GetValueOrDefault();
					vec9 = valueOrDefault.GetNormalized();
				}
				else
				{
					Vec3 valueOrDefault = Vec3.Zero;
					vec9 = valueOrDefault.GetNormalized();
				}
				Vec3 vec10 = vec9;
				if (!vec4.isNaN_Or_Infinity && !vec4.isZeroVector && !vec7.isNaN_Or_Infinity && !vec7.isZeroVector && !vec10.isNaN_Or_Infinity && !vec10.isZeroVector)
				{
					Vec3[] array = new Vec3[3];
					array[0] = vec7;
					array[1] = vec10;
					array[2] = vec4;
					return array;
				}
			}
			GC.KeepAlive(this);
			return null;
		}
		
		/// <summary>
		/// Only a visible object already added to its viewer can trigger zooming; the box is
		/// oriented along the viewer's current view direction, and false is returned otherwise.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool ZoomOutUntilCompletelyVisible()
		{
			if (Visible && IsAddedToViewer)
			{
				Viewer viewer = m_ViewerRef!;
				bool flag = viewer.ZoomOutUntilFullyVisible(GetBoundingBoxO_XY(viewer.ViewDirection));
				GC.KeepAlive(this);
				return flag;
			}
			return false;
		}
		
		/// <summary>
		/// Packs visibility into the sign of opacity: opacity 0.3 on a hidden object reads as -0.3.
		/// </summary>
		public double OpacitySignedWithVisibility
		{
			get
			{
				double num = Opacity;
				if (!Visible)
				{
					return -num;
				}
				return num;
			}
			// Writing -0.5 hides the object and sets opacity 0.5; writing 0.5 shows it again; zero
			// leaves Visible as it was and sets opacity 0.
			set
			{
				double num = Math.Abs(value);
				if (value < 0.0 && Visible)
				{
					Visible = false;
				}
				else if (value > 0.0 && !Visible)
				{
					Visible = true;
				}
				if (Opacity != num)
				{
					Opacity = num;
				}
			}
		}


		public event OnSaveToFileByUserQueryMatrixEventHandler? OnSaveToFileByUserQueryMatrix
		{
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				saveToFileByUserQueryMatrix = (OnSaveToFileByUserQueryMatrixEventHandler?)Delegate.Combine(saveToFileByUserQueryMatrix, value);
				GC.KeepAlive(this);
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				saveToFileByUserQueryMatrix = (OnSaveToFileByUserQueryMatrixEventHandler?)Delegate.Remove(saveToFileByUserQueryMatrix, value);
				GC.KeepAlive(this);
			}
		}

		[SpecialName]
		protected void raise_OnSaveToFileByUserQueryMatrix(ViewerObject sender, MeshFileFormat fmt, string fileName, ref bool cancelAndSetSaveToFileByUserResultToUserBreak, ref Matrix4 transformUponSave)
		{
			OnSaveToFileByUserQueryMatrixEventHandler? onSaveToFileByUserQueryMatrixEventHandler = saveToFileByUserQueryMatrix;
			if (onSaveToFileByUserQueryMatrixEventHandler != null)
			{
				onSaveToFileByUserQueryMatrixEventHandler(sender, fmt, fileName, ref cancelAndSetSaveToFileByUserResultToUserBreak, ref transformUponSave);
			}
		}
		
		/// <summary>
		/// Subscribers may cancel, which returns RetVal.UserBreak, or replace the save matrix; with
		/// no subscribers the identity matrix is used.
		/// </summary>
		public virtual RetVal SaveToFileByUser(MeshFileFormat fmt, string fileName)
		{
			Matrix4 identity = Matrix4.Identity;
			bool flag = false;
			OnSaveToFileByUserQueryMatrixEventHandler? onSaveToFileByUserQueryMatrixEventHandler = saveToFileByUserQueryMatrix;
			if (onSaveToFileByUserQueryMatrixEventHandler != null)
			{
				// The flag and matrix are passed by ref, so with several subscribers each sees the
				// previous one's changes and the last write wins.
				onSaveToFileByUserQueryMatrixEventHandler(this, fmt, fileName, ref flag, ref identity);
				if (flag)
				{
					return RetVal.UserBreak;
				}
			}
			// A matrix with NaN or infinite entries, or an all-zero matrix, is rejected with
			// NotFiniteNumberException instead of being saved.
			if (!identity.isNaN_Or_Infinity && !identity.isZero)
			{
				RetVal result = SaveToFile(fmt, fileName, identity);
				GC.KeepAlive(this);
				return result;
			}
			throw new NotFiniteNumberException("OnSaveToFileByUserQueryMatrix generated  invalid matrix");
		}

		/// <summary>
		/// Checked in order: no mesh gives false, then the same native check that
		/// OutputAsForgedMeshOnly reports, then "IsConfidentialActivated" mesh data above zero,
		/// then the file name test.
		/// </summary>
		public virtual unsafe bool IsConfidential
		{
			get
			{
				IMesh* mesh = GetMesh();
				if (mesh == null)
				{
					return false;
				}
				if (Module1.akga(mesh))
				{
					GC.KeepAlive(this);
					return true;
				}
				int? meshData_Int = GetMeshData_Int("IsConfidentialActivated");
				// Missing mesh data reads as 0 through GetValueOrDefault, so this step then adds
				// nothing.
				if (meshData_Int.GetValueOrDefault() > 0)
				{
					GC.KeepAlive(this);
					return true;
				}
				bool flag = IsConfidentialFileName(FileName);
				GC.KeepAlive(this);
				return flag;
			}
		}

		public bool IsConfidentialByFileNameCheckOnly
		{
			get
			{
				bool flag = IsConfidentialFileName(FileName);
				GC.KeepAlive(this);
				return flag;
			}
		}

		public virtual unsafe bool IsMeshForbiddenToBeUsedForLibraryPurposesBecauseOfLicenseIssues
		{
			get
			{
				IMesh* mesh = GetMesh();
				if (mesh == null)
				{
					return false;
				}
				bool flag = MelsaRenNatives.IsMeshForbiddenToBeUsedForLibraryPurposesBecauseOfLicenseIssues(mesh);
				GC.KeepAlive(this);
				return flag;
			}
		}

		/// <summary>
		/// Calls the same native routine as SaveMeshToFileAllowCryptoOnlyEnforceNow, then sets
		/// "IsConfidentialActivated" to 1 whether or not a mesh was found.
		/// </summary>
		public virtual unsafe void IsConfidentialActivateNow()
		{
			IMesh* mesh = GetMesh();
			if (mesh != null)
			{
				Module1.akdt(mesh);
				GC.KeepAlive(this);
			}
			int? num = 1;
			SetMeshData_Int("IsConfidentialActivated", num);
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Returns the native result when both objects have meshes, and 0 when the source is null
		/// or either mesh is missing.
		/// </summary>
		public virtual unsafe int IsConfidentialActivateFlagsCopyFromSourceObject(ViewerObject sourceObject)
		{
			if (sourceObject != null)
			{
				IMesh* mesh = GetMesh();
				if (mesh != null)
				{
					IMesh* mesh2 = sourceObject.GetMesh();
					if (mesh2 != null)
					{
						int result = Module1.akfz(GetMesh(), mesh2);
						GC.KeepAlive(this);
						return result;
					}
				}
			}
			GC.KeepAlive(this);
			return 0;
		}
		public unsafe void SaveMeshToFileAllowCryptoOnlyEnforceNow()
		{
			IMesh* mesh = GetMesh();
			if (mesh != null)
			{
				Module1.akdt(mesh);
				GC.KeepAlive(this);
			}
		}
		
		public unsafe void OutputAsForgedMeshOnlyEnforceNow()
		{
			IMesh* mesh = GetMesh();
			if (mesh != null)
			{
				Module1.akds(mesh);
				GC.KeepAlive(this);
			}
		}
		
		public virtual unsafe bool SaveMeshToFileAllowCryptoOnly
		{
			get
			{
				IMesh* mesh = GetMesh();
				if (mesh == null)
				{
					return false;
				}
				bool flag = Module1.akgb(mesh);
				GC.KeepAlive(this);
				return flag;
			}
		}
		
		public virtual unsafe bool OutputAsForgedMeshOnly
		{
			get
			{
				IMesh* mesh = GetMesh();
				if (mesh == null)
				{
					return false;
				}
				bool flag = Module1.akga(mesh);
				GC.KeepAlive(this);
				return flag;
			}
		}
		
		/// <summary>
		/// Saves without transformation by passing the identity matrix.
		/// </summary>
		public RetVal SaveToFile(MeshFileFormat fmt, string fileName)
		{
			Matrix4 identity = Matrix4.Identity;
			RetVal result = SaveToFile(fmt, fileName, identity);
			GC.KeepAlive(this);
			return result;
		}
		public virtual void __SaveToDebugFile(string relativePathToFile)
		{
			Matrix4 identity = Matrix4.Identity;
			__SaveToDebugFile(relativePathToFile, identity);
		}
		/// <summary>
		/// The two-argument overload takes (forPointSearch, forRays), so this builds only the ray
		/// accelerator.
		/// </summary>
		public virtual void InitMeshAcceleratorsForRays()
		{
			InitMeshAccelerators(false, true);
		}
		public virtual void InitMeshAcceleratorsForPointSearch()
		{
			InitMeshAccelerators(true, false);
		}
		/// <summary>
		/// The parameterless form builds only the ray accelerator.
		/// </summary>
		public virtual void InitMeshAccelerators()
		{
			InitMeshAcceleratorsForRays();
		}
		[Obsolete("InitMeshAccelerators with three parameters is legacy and behaves like the one with two")]
		public virtual void InitMeshAccelerators([MarshalAs(UnmanagedType.U1)] bool forPointSearch, [MarshalAs(UnmanagedType.U1)] bool forRays, [MarshalAs(UnmanagedType.U1)] bool forTriangleSearch)
		{
			// Triangle search is folded into point search: (false, true, true) becomes (true,
			// true).
			InitMeshAccelerators(forPointSearch || forTriangleSearch, forRays);
		}
		/// <summary>
		/// Parameter order here is (forRays, forPointSearch), the reverse of InitMeshAccelerators,
		/// and the call below swaps them back.
		/// </summary>
		public void InitMeshAcceleratorsIfNotPerformanceCritical([MarshalAs(UnmanagedType.U1)] bool forRays, [MarshalAs(UnmanagedType.U1)] bool forPointSearch)
		{
			// Curve objects and meshes with zero vertices are skipped.
			if (!(this is MeshCurveObjectDotNet) && VertexCount != 0)
			{
				// In deformable mode, building happens only with no mouse button held and a
				// mouse-up within 1000 time units of now, e.g. last up 5000 with now 5800 passes
				// (6000 >= 5800) but now 6200 is skipped.
				if (!DeformableModeActive || (Control.MouseButtons == MouseButtons.None && (ulong)m_ViewerRef!.GetLastMouseUpTimeInMs(true, true, true) + 1000uL >= MelsaRenNatives.GetCurrentTimeValue()))
				{
					InitMeshAccelerators(forPointSearch, forRays);
					return;
				}
			}
			GC.KeepAlive(this);
		}
		/// <summary>
		/// Builds the same accelerator kinds that obj already has, so neither, one or both may be
		/// built.
		/// </summary>
		public virtual void InitMeshAcceleratorsOfSameTypes(ViewerObject obj)
		{
			bool forRays = obj!.HasMeshAcceleratorForRays();
			bool forPointSearch = obj.HasMeshAcceleratorForPointSearch();
			InitMeshAccelerators(forPointSearch, forRays);
			GC.KeepAlive(this);
		}
	}
}
