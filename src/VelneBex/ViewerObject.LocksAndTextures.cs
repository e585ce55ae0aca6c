/*
 * Extends ViewerObject with texture setup on the native texture slots of its mesh, a visibility
 * group name and colour, and several disposable scope objects that raise a per-object counter or
 * hold a lock while alive. Texture calls reach the mesh returned by GetMesh through the Module1
 * slot functions; the whole-object copy and the renderer rebinding walk slots 0 to 3. When two
 * objects sit under different viewer sharing roots, a texture is copied through a Bitmap instead
 * of being passed on. Most scope types take their count or lock in the constructor and clear a
 * stored reference when undoing it, so a second Dispose does nothing. Two comparers order objects
 * by distance to a point or by creation time, with nulls sorted after all other objects.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Timers;
using Microsoft.VisualBasic.CompilerServices;

#pragma warning disable 1591, 1658, 108, 114, 162
namespace VelneBex
{
	public partial class ViewerObject : IComparable, IDisposable, INotifyPropertyChanged
	{
		public enum FlatShadingParameter
		{
			FlatShading = 0,
			SmoothShading_WithFeaturePreservingNormals = 1,
			SmoothShading_WithFeaturePreservingNormals_BySurfaceTypeFlagsOnly = 2,
			SmoothShading_WithFeaturePreservingNormals_AreaAndAngleWeighted = 3,
		}

		/// <summary>
		/// Invokes the handlers combined by the OnVisibilityGroupNameChanged accessors; with no
		/// subscribers the field is null and nothing is called.
		/// </summary>
		protected void raise_OnVisibilityGroupNameChanged(object value0, EventArgs value1)
		{
			if (!object.ReferenceEquals(m_OnVisibilityGroupNameChanged, null))
				m_OnVisibilityGroupNameChanged(value0, value1);
		}

		/// <summary>
		/// Builds an ITexture from the bitmap in this object's viewer and passes it to the
		/// five-argument SetTexture with coordinate refresh on and no slot descriptor. On
		/// RetVal.Success the new texture is returned; any other result disposes it and returns
		/// null, so a null return means nothing was attached.
		/// </summary>
		public ITexture SetTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, System.Drawing.Bitmap writeThisBitmapToMesh, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel, [MarshalAs(UnmanagedType.U1)] bool flipY)
		{
			unsafe
			{
				ITexture texture = ITexture.CreateFromBitmap(m_ViewerRef, writeThisBitmapToMesh, useAlphaChannel, flipY);
				if (SetTexture(textureID, enabled, texture, true, null) == RetVal.Success)
				{
					return texture;
				}
				if (!object.ReferenceEquals(texture, null))
					texture.Dispose();
				GC.KeepAlive(this);
				return null;
			}
		}

		/// <summary>
		/// Copies one slot with texture coordinates always refreshed.
		/// </summary>
		public void SetTextureConfigurationFrom(ViewerObject vobj, int onlyThisTextureId)
		{
			SetTextureConfigurationFrom(vobj, onlyThisTextureId, true);
		}

		/// <summary>
		/// Copies slot onlyThisTextureId from vobj: its native slot descriptor when vobj has a
		/// mesh, its texture and its enabled flag. A null vobj does nothing.
		/// </summary>
		public void SetTextureConfigurationFrom(ViewerObject vobj, int onlyThisTextureId, [MarshalAs(UnmanagedType.U1)] bool alwaysRefreshTextureCoordinates)
		{
			unsafe
			{
				if (!object.ReferenceEquals(vobj, null))
				{
					// td stays null when vobj has no mesh, and SetTexture then receives null in
					// that position.
					MelsaRen.TextureDescriptor* td = null;
					MelsaRen.IMesh* mesh = vobj.GetMesh();
					if (mesh != null)
					{
						td = Module1.Mesh_GetTextureSlot(mesh, onlyThisTextureId);
					}
					ITexture texture = vobj.GetTexture(onlyThisTextureId);
					if (!object.ReferenceEquals(texture, null))
					{
						// With different sharing roots, vobj's texture is saved to a Bitmap and
						// recreated in m_ViewerRef; if either step gives null, vobj's own texture
						// is passed on unchanged. With the same root, whichever object's viewer is
						// that root rebinds its slots to the renderer.
						if (!object.ReferenceEquals(Viewer.GetViewerSharingRoot(m_ViewerRef), Viewer.GetViewerSharingRoot(vobj.m_ViewerRef)))
						{
							System.Drawing.Bitmap bmp = ITexture.SaveToBitmap(vobj.GetTexture(onlyThisTextureId), false);
							if (!object.ReferenceEquals(bmp, null))
							{
								ITexture ntex = ITexture.CreateFromBitmap(m_ViewerRef, bmp, true, false);
								if (!object.ReferenceEquals(ntex, null))
									texture = ntex;
							}
						}
						else if (object.ReferenceEquals(Viewer.GetViewerSharingRoot(m_ViewerRef), vobj.m_ViewerRef))
							vobj.UpdateTextureRendererAssociation();
						else if (object.ReferenceEquals(m_ViewerRef, Viewer.GetViewerSharingRoot(vobj.m_ViewerRef)))
							UpdateTextureRendererAssociation();
					}
					// Also runs when vobj's slot has no texture, which passes a null texture along
					// with vobj's enabled flag.
					SetTexture(onlyThisTextureId, vobj.IsTextureEnabled(onlyThisTextureId), texture, alwaysRefreshTextureCoordinates, td);
					// Keeps both managed wrappers reachable until the native mesh pointers taken
					// above are no longer in use.
					GC.KeepAlive(vobj);
					GC.KeepAlive(this);
				}
			}
		}

		public void SetTextureConfigurationFrom(ViewerObject vobj)
		{
			SetTextureConfigurationFrom(vobj, true);
		}

		/// <summary>
		/// Copies slots 0 to 3 one at a time; slot numbers above 3 are not touched.
		/// </summary>
		public void SetTextureConfigurationFrom(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool alwaysRefreshTextureCoordinates)
		{
			for (int i = 0; i < 4; i++)
				SetTextureConfigurationFrom(vobj, i, alwaysRefreshTextureCoordinates);
			GC.KeepAlive(vobj);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Binds each of slots 0 to 3 on this object's mesh to the renderer of the native viewer
		/// behind m_ViewerRef. Returns without change when the viewer, native viewer, renderer or
		/// mesh is missing.
		/// </summary>
		public void UpdateTextureRendererAssociation()
		{
			unsafe
			{
				Viewer viewer = m_ViewerRef;
				if (!object.ReferenceEquals(viewer, null))
				{
					MelsaRen.Viewer* nativeViewer = viewer.getViewerNative();
					if (nativeViewer == null)
					{
						GC.KeepAlive(this);
						return;
					}

					MelsaRen.Renderer * renderer = Module1.Viewer_GetRenderer(nativeViewer);
					if (renderer == null)
					{
						GC.KeepAlive(this);
						return;
					}

					MelsaRen.IMesh* mesh = GetMesh();
					if (mesh != null)
					{
						for (int i = 0; i < 4; i++)
							Module1.TextureSlot_SetRenderer(renderer, Module1.Mesh_GetTextureSlot(mesh, i));
						GC.KeepAlive(this);
						return;
					}
				}
			}
		}

		/// <summary>
		/// Asks the native slot whether coordinate iTextureCoord is clamped; an object without a
		/// mesh reports false.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public bool GetTextureClamping(int textureID, int iTextureCoord)
		{
			unsafe
			{
				MelsaRen.IMesh* mesh = GetMesh();
				if (mesh == null)
				{
					return false;
				}

				bool ax = Module1.TextureSlot_IsClamped(Module1.Mesh_GetTextureSlot(mesh, textureID), iTextureCoord);
				GC.KeepAlive(this);
				return ax;
			}
		}

		public void SetTextureMaterialMode(int textureID, TextureMaterialMode mode)
		{
			// Opaque white, used as the colour for the three-argument overload.
			Color col = Color.FromArgb(255, 255, 255, 255);
			SetTextureMaterialMode(textureID, mode, col);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// False unless the overwrite is set to true; a null overwrite counts as false. Derived
		/// classes may override it.
		/// </summary>
		public virtual bool TextureLightInfluenceUserChangable
		{
			get
			{
				bool o = TextureLightInfluenceUserChangableOverwrite ?? false;
				GC.KeepAlive(this);
				return o;
			}
		}

		/// <summary>
		/// Null means no overwrite is set; read by TextureLightInfluenceUserChangable.
		/// </summary>
		public virtual Nullable<bool> TextureLightInfluenceUserChangableOverwrite
		{
			get
			{
				return _TextureLightInfluenceUserChangableOverwrite;
			}
			set
			{
				_TextureLightInfluenceUserChangableOverwrite = value;
			}
		}

		/// <summary>
		/// Clears a slot by passing a new empty ITexture, disabled, with coordinate refresh on and
		/// no slot descriptor; the SetTexture result is ignored.
		/// </summary>
		public void RemoveTexture(int textureID)
		{
			unsafe
			{
				ITexture t = new ITexture();
				SetTexture(textureID, false, t, true, null);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Loads the six cube faces from files and forwards them to the Bitmap[] overload. A null
		/// array returns null, and any exception from the overload is caught and gives null.
		/// </summary>
		public ITexture SetCubeMapTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, System.String[] fileNamesOfLength6)
		{
			if (fileNamesOfLength6 == null)
				return null;
			try
			{
				// Null, missing or unreadable names leave a null at that index. Example: names {a,
				// null, c} where only a exists sets bmps[0] and leaves faces 1 to 5 null, and the
				// call still goes ahead because one face loaded.
				System.Drawing.Bitmap[] bmps = new System.Drawing.Bitmap[6];
				bool atLeastOneSuccessfullyLoaded = false;
				for (int i = 0; i < fileNamesOfLength6.Length; i++)
					if (!object.ReferenceEquals(fileNamesOfLength6[i], null))
						if (System.IO.File.Exists(fileNamesOfLength6[i]))
							try
							{
								bmps[i] = new Bitmap(fileNamesOfLength6[i]);
								atLeastOneSuccessfullyLoaded = true;
							}
							catch (Exception)
							{
							}

				// With no face loaded, the overload is never called.
				if (!atLeastOneSuccessfullyLoaded)
					return null;
				return SetCubeMapTexture(textureID, enabled, bmps);
			}
			catch (Exception)
			{
				return null;
			}
		}

		/// <summary>
		/// Returns the most recently added router that is still registered, or null when none are;
		/// the two _____Intern methods use the list as a stack.
		/// </summary>
		public ViewerObjectEventRouter ViewerObjectEventRouter
		{
			get
			{
				if (!object.ReferenceEquals(m_ViewerObjectEventRouter, null) && (m_ViewerObjectEventRouter.Count > 0))
				{
					var rt = m_ViewerObjectEventRouter[m_ViewerObjectEventRouter.Count - 1];
					GC.KeepAlive(this);
					return rt;
				}
				GC.KeepAlive(this);
				return null;
			}
		}

		/// <summary>
		/// Creates the list on first use. List.Remove drops only the first match, so a router added
		/// twice needs two removals.
		/// </summary>
		public void _____Intern_AddViewerObjectEventRouter(ViewerObjectEventRouter r)
		{
			if (object.ReferenceEquals(m_ViewerObjectEventRouter, null))
				m_ViewerObjectEventRouter = new List<ViewerObjectEventRouter>();
			m_ViewerObjectEventRouter.Add(r);
			GC.KeepAlive(this);
		}

		public void _____Intern_RemoveViewerObjectEventRouter(ViewerObjectEventRouter r)
		{
			if (!object.ReferenceEquals(m_ViewerObjectEventRouter, null))
				m_ViewerObjectEventRouter.Remove(r);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// The setter reacts only to a real change under ordinal string equality: null to null does
		/// nothing, while null to an empty string counts as a change. The visibility event fires
		/// first, then the name-changed event on this object and its viewer.
		/// </summary>
		public string VisibilityGroupName
		{
			get
			{
				return m_VisibilityGroupName;
			}
			set
			{
				if (ReferenceEquals(m_VisibilityGroupName, null) && ReferenceEquals(value, null))
					GC.KeepAlive(this);
				else if (!string.Equals(m_VisibilityGroupName, value))
				{
					m_VisibilityGroupName = value;
					InvokeOnVisibilityChangedEvent();
					RaiseOnVisibilityGroupNameChanged();
				}
			}
		}

		/// <summary>
		/// NonSerialized keeps subscribers out of serialized state.
		/// </summary>
		[NonSerialized]
		private EventHandler m_OnVisibilityGroupNameChanged;

		public event EventHandler OnVisibilityGroupNameChanged
		{
			// Synchronized makes add and remove lock on this instance while the delegates are
			// combined.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add
			{
				{
					m_OnVisibilityGroupNameChanged = (EventHandler)global::System.Delegate.Combine(m_OnVisibilityGroupNameChanged, value);
					GC.KeepAlive(this);
				}
			}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove
			{
				{
					m_OnVisibilityGroupNameChanged = (EventHandler)Delegate.Remove(m_OnVisibilityGroupNameChanged, value);
					GC.KeepAlive(this);
				}
			}
		}

		/// <summary>
		/// Notifies local subscribers first, then forwards to the owning viewer when there is one.
		/// </summary>
		public void RaiseOnVisibilityGroupNameChanged()
		{
			raise_OnVisibilityGroupNameChanged(this, new System.EventArgs());
			if (!object.ReferenceEquals(m_ViewerRef, null))
				m_ViewerRef.RaiseOnVisibilityGroupNameChanged(this);
		}

		public Nullable<Color> VisibilityGroupColor
		{
			get
			{
				return m_VisibilityGroupColor;
			}
			set
			{
				// Stores the value only when HasValue differs or both values differ; unlike the
				// name, no event is raised.
				if ((m_VisibilityGroupColor.HasValue != value.HasValue) || (m_VisibilityGroupColor.HasValue && (value.Value != m_VisibilityGroupColor.Value)))
				{
					m_VisibilityGroupColor = value;
				}
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			// True goes to Destruct and false to ReleaseOnFinalize.
			if (A_0)
			{
				Destruct();
			}
			else
			{
				ReleaseOnFinalize();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			// Suppresses finalization after the explicit path so the object is not cleaned up a
			// second time.
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}

		public partial class RenderLock : IDisposable
		{
			/// <summary>
			/// Mesh whose render lock is held, kept as an untyped pointer; null means there is
			/// nothing to release.
			/// </summary>
			unsafe private void* m_pRenderLockNative;

			/// <summary>
			/// Takes the render lock of the object's mesh, waiting up to timeout ms (negative: for
			/// ever); TimeoutException when it stays taken by another thread. An object without a
			/// mesh gives a lock that holds nothing.
			/// </summary>
			public unsafe RenderLock(ViewerObject vobj, int timeout)
			{
				MelsaRen.IMesh* mesh = (vobj != null) ? vobj.GetMesh() : null;
				if (mesh != null)
				{
					if (!mesh->AcquireRenderLock(timeout))
						throw new TimeoutException("ViewerObject.RenderLock: render lock not acquired within " + timeout + " ms");
					// Stored only after a successful acquire, so a constructor that throws on
					// timeout leaves nothing to release.
					m_pRenderLockNative = mesh;
				}
				GC.KeepAlive(vobj);
			}

			/// <summary>
			/// The finalizer also releases the native lock when Dispose was never called.
			/// </summary>
			~RenderLock()
			{
				Dispose(false);
			}

			/// <summary>
			/// Gives the render lock back once; further calls do nothing.
			/// </summary>
			private unsafe void ReleaseRenderLockNative()
			{
				MelsaRen.IMesh* mesh = (MelsaRen.IMesh*)m_pRenderLockNative;
				// Cleared before the native call, so Dispose and the finalizer cannot both
				// release.
				m_pRenderLockNative = null;
				if (mesh != null)
					mesh->ReleaseRenderLock();
			}
			private void AfinalizerHandling()
			{
				ReleaseRenderLockNative();
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				// Both branches release the same way because the native lock is not a managed
				// object.
				if (A_0)
				{
					ReleaseRenderLockNative();
				}
				else
				{
					ReleaseRenderLockNative();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Orders by ascending distanceTo(Target). Nulls go after all non-null objects, and equal
		/// distances compare as 0.
		/// </summary>
		public class CompareByDistanceTo : IComparer<ViewerObject>
		{
			public Vec3 Target;
			public CompareByDistanceTo(Vec3 target)
			{
				Target = target;
			}

			/// <summary>
			/// Example: o1 at distance 2 and o2 at distance 5 gives -1, so o1 sorts first.
			/// </summary>
			public virtual int Compare(ViewerObject o1, ViewerObject o2)
			{
				if (object.ReferenceEquals(o1, null))
				{
					return object.ReferenceEquals(o2, null) ? 0 : 1;
				}
				if (object.ReferenceEquals(o2, null))
					return -1;
				double a1, a2;
				a1 = o1.distanceTo(Target);
				a2 = o2.distanceTo(Target);
				if (a1 < a2)
					return -1;
				else if (a2 < a1)
					return 1;
				return 0;
			}
		}

		/// <summary>
		/// sign is 1 for ascending and -1 for descending, and it multiplies DateTime.Compare. The
		/// null checks run before it, so nulls stay last in both directions.
		/// </summary>
		public class CompareByObjectCreationTime : IComparer<ViewerObject>
		{
			public int sign;
			public CompareByObjectCreationTime([MarshalAs(UnmanagedType.U1)] bool ascending)
			{
				int a = 1;
				if (!ascending)
					a = -a;
				sign = a;
			}

			public virtual int Compare(ViewerObject o1, ViewerObject o2)
			{
				if (object.ReferenceEquals(o1, null))
				{
					return object.ReferenceEquals(o2, null) ? 0 : 1;
				}
				if (object.ReferenceEquals(o2, null))
					return -1;
				int rt = DateTime.Compare(o1.ObjectCreationTime, o2.ObjectCreationTime) * sign;
				GC.KeepAlive(this);
				return rt;
			}
		}

		/// <summary>
		/// Raises the object's m_RenderEffectDisabledLock while alive and lowers it on Dispose. The
		/// object is held only weakly, so the lock does not keep it alive.
		/// </summary>
		[Serializable]
		public class RenderEffectDisabledLock : IDisposable
		{
			/// <summary>
			/// Null when Init got a null object and after ADestroy, which limits the decrement to
			/// one.
			/// </summary>
			private WeakReference m_Ref;
			public RenderEffectDisabledLock(ViewerObject v, [MarshalAs(UnmanagedType.U1)] bool clearEffectOnAcquire)
			{
				Init(v, clearEffectOnAcquire);
			}

			public RenderEffectDisabledLock(ViewerObject v)
			{
				// Clears the render effect on acquire by default.
				Init(v, true);
			}

			private void AfinalizerHandling()
			{
				ADestroy();
			}

			/// <summary>
			/// If the object was collected or already disposed, its count is left as it is.
			/// </summary>
			private void ADestroy()
			{
				WeakReference a = m_Ref;
				m_Ref = null;
				if (!object.ReferenceEquals(a, null))
				{
					ViewerObject v = a.Target as ViewerObject;
					if (!object.ReferenceEquals(v, null))
						if (!v.IsDisposedViewerObject)
						{
							v.m_RenderEffectDisabledLock--;
						}
				}
				GC.KeepAlive(this);
			}

			private void Init(ViewerObject v, [MarshalAs(UnmanagedType.U1)] bool clearEffectOnAcquire)
			{
				if (!object.ReferenceEquals(v, null))
				{
					m_Ref = new WeakReference(v);
					v.m_RenderEffectDisabledLock++;
					// The effect is cleared after the count is raised.
					if (clearEffectOnAcquire)
						v.SetRenderEffect(null);
				}
				GC.KeepAlive(this);
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					ADestroy();
				}
				else
				{
					ADestroy();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Overrides the ViewerObjectLock hooks to raise and lower
		/// m_processMeshChangedDisableLockCount; a null object is ignored.
		/// </summary>
		public class ProcessMeshChangedDisabledLock : ViewerObjectLock
		{
			public ProcessMeshChangedDisabledLock(ViewerObject vobj) : base(vobj)
			{
			}

			public override void IncrementLock(ViewerObject vobj)
			{
				if (!object.ReferenceEquals(vobj, null))
				{
					vobj.m_processMeshChangedDisableLockCount++;
					GC.KeepAlive(this);
				}
			}

			public override void DecrementLock(ViewerObject vobj)
			{
				if (!object.ReferenceEquals(vobj, null))
				{
					vobj.m_processMeshChangedDisableLockCount--;
					GC.KeepAlive(this);
				}
			}
		}

		[Serializable]
		private partial struct OnMeshChangedEventHandlerInformation
		{
			public OnMeshChangedEvent h;
			public bool sendAgainLater;
			public int sendAgainLaterCustomDelay;
			public ulong sendAgainLaterLastInvocationTime;
			public bool MeshCoordinateSystemTransformationChanged;
			public bool VertexPositionDataChanged;
			public bool TriangleIndexDataChanged;
			public int m_MeshChangedIdentifierLast;
			public int m_ObjectChangedEventNumber_TransformationLast;
			public int m_MeshChangedEventNumber_IndexDataLast;
			public int m_MeshChangedEventNumber_PositionDataLast;
			public nint m_AdditionalDataPointer;
			/// <summary>
			/// Passes this struct by ref to the static overload, so the reset writes into this
			/// instance and not into a copy.
			/// </summary>
			public void ResetByThisViewerObject(ViewerObject vo)
			{
				ResetByThisViewerObject(ref this, vo);
			}
		}

		/// <summary>
		/// Holds a Monitor on a per-object lock object for its lifetime. The lock object is created
		/// on first use under a Monitor on the ViewerObject itself, which is waited for up to 10000
		/// ms; the null check is repeated inside, and creation goes ahead even if that wait times
		/// out.
		/// </summary>
		public class MultiThreadModificationLock : IDisposable
		{
			private WeakReferenceT<ViewerObject> m_ViewerObject;
			/// <summary>
			/// If TryEnter fails within timeout, m_ViewerObject stays null, so IsLocked is false
			/// and Destroy does nothing; throwException turns that failure into a TimeoutException.
			/// </summary>
			public MultiThreadModificationLock(ViewerObject obj, int timeout, [MarshalAs(UnmanagedType.U1)] bool throwException)
			{
				if (!object.ReferenceEquals(obj, null))
				{
					if (obj.m_MultiThreadModificationLockObject == null)
					{
						bool b = System.Threading.Monitor.TryEnter(obj, 10000);
						if (obj.m_MultiThreadModificationLockObject == null)
							obj.m_MultiThreadModificationLockObject = new object();
						if (b)
							System.Threading.Monitor.Exit(obj);
					}
					if (System.Threading.Monitor.TryEnter(obj.m_MultiThreadModificationLockObject, timeout))
						this.m_ViewerObject = new WeakReferenceT<ViewerObject>(obj);
					else if (throwException)
						throw new System.TimeoutException("MultiThreadModificationLock TryEnter failed");
				}
			}

			/// <summary>
			/// Blocks in Monitor.Enter until the lock is free; as with any Monitor, the same thread
			/// may enter again.
			/// </summary>
			public MultiThreadModificationLock(ViewerObject obj)
			{
				if (!object.ReferenceEquals(obj, null))
				{
					m_ViewerObject = new WeakReferenceT<ViewerObject>(obj);
					if (obj.m_MultiThreadModificationLockObject == null)
					{
						bool b = System.Threading.Monitor.TryEnter(obj, 10000);
						if (obj.m_MultiThreadModificationLockObject == null)
							obj.m_MultiThreadModificationLockObject = new object();
						if (b)
							System.Threading.Monitor.Exit(obj);
					}
					System.Threading.Monitor.Enter(obj.m_MultiThreadModificationLockObject);
				}
				GC.KeepAlive(this);
			}

			public bool IsLocked
			{
				[return: MarshalAs(UnmanagedType.U1)]
				get
				{
					// True while an acquired lock has not been released; ToBoolean(1) and
					// ToBoolean(0) give true and false.
					return (m_ViewerObject != null) ? Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(1) : Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(0);
				}
			}

			private void AfinalizerHandling()
			{
				Destroy();
			}

			/// <summary>
			/// Exits the Monitor once and clears the reference, so later calls do nothing. If the
			/// object was collected, no Exit happens. Monitor.Exit requires the thread that
			/// entered.
			/// </summary>
			public void Destroy()
			{
				var ti = m_ViewerObject;
				m_ViewerObject = null;
				if (!object.ReferenceEquals(ti, null))
				{
					ViewerObject tvo = (ViewerObject)ti;
					if (object.ReferenceEquals(tvo, null))
						GC.KeepAlive(this);
					else
					{
						object tvoLock = tvo.m_MultiThreadModificationLockObject;
						if (!object.ReferenceEquals(tvoLock, null))
							System.Threading.Monitor.Exit(tvoLock);
						GC.KeepAlive(this);
					}
				}
			}

			private void ADestroy()
			{
				Destroy();
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					Destroy();
				}
				else
				{
					Destroy();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Raises one of five per-object counters, chosen by type, and refreshes the object's
		/// illumination colour. ADestroy lowers the same counter and refreshes again. An optional
		/// one-shot timer ends the acquisition after SetTimeout's delay.
		/// </summary>
		public class IlluminationAcquiration : IDisposable
		{
			private System.Timers.Timer timer;
			private IlluminationAcquirationType type;
			private WeakReference m_ViewerObjectRef;
			/// <summary>
			/// Transfers acq into a new instance: the new instance raises its own counter, takes
			/// over acq's timer and its entry in timedAcquirations, then disposes acq, whose
			/// counter drops. The net change to the counter is zero.
			/// </summary>
			public IlluminationAcquiration(IlluminationAcquiration acq)
			{
				if (!object.ReferenceEquals(acq, null))
				{
					ViewerObject vobj;
					if (!object.ReferenceEquals(acq.m_ViewerObjectRef, null))
					{
						vobj = acq.m_ViewerObjectRef.Target as ViewerObject;
						if (!object.ReferenceEquals(vobj, null))
						{
							init(vobj, acq.type);
							if (acq.timer != null)
							{
								try
								{
									System.Threading.Monitor.Enter(timedAcquirations);
									timer = acq.timer;
									// Cleared so that acq's Dispose below does not dispose the
									// transferred timer.
									acq.timer = null;
									timer.Elapsed -= acq.OnTimedEvent;
									timer.Elapsed += OnTimedEvent;
									try
									{
										if (timedAcquirations.Contains(acq))
										{
											timedAcquirations.Remove(acq);
											timedAcquirations.Add(this);
										}
									}
									catch (Exception)
									{
									}
									System.Threading.Monitor.Exit(timedAcquirations);
								}
								catch (Exception)
								{
								}
							}
						}
					}
					// Runs even when acq's object is gone, which ends acq.
					if (!object.ReferenceEquals(acq, null))
						((IDisposable)acq).Dispose();
				}
				GC.KeepAlive(this);
			}

			public IlluminationAcquiration(ViewerObject vobj, IlluminationAcquirationType type)
			{
				init(vobj, type);
			}

			private void AfinalizerHandling()
			{
				ADestroy();
			}

			/// <summary>
			/// Stops any timer first, then lowers the counter matching type, with unknown types
			/// mapped to Busy as in init. Clearing m_ViewerObjectRef makes later calls do nothing.
			/// </summary>
			private void ADestroy()
			{
				if (!object.ReferenceEquals(m_ViewerObjectRef, null))
				{
					SetTimeout(0);
					ViewerObject v = m_ViewerObjectRef.Target as ViewerObject;
					if (!object.ReferenceEquals(v, null))
					{
						switch (type)
						{
							case IlluminationAcquirationType.UserInteraction:
								v.m_IlluminationAcquiration_UserInteraction--;
								break;
							case IlluminationAcquirationType.Clickable:
								v.m_IlluminationAcquiration_Clickable--;
								break;
							case IlluminationAcquirationType.NotClickable:
								v.m_IlluminationAcquiration_NotClickable--;
								break;
							case IlluminationAcquirationType.FreeformLike:
								v.m_IlluminationAcquiration_FreeformLike--;
								break;
							default:
								v.m_IlluminationAcquiration_Busy--;
								break;
						}

						v.updateIlluminationColorToObject3d(true);
					}
					m_ViewerObjectRef = null;
				}
			}

			/// <summary>
			/// A value of 0 or less cancels: it disposes the timer and removes this instance from
			/// timedAcquirations. A positive value replaces any running timer. Example:
			/// SetTimeout(500) followed by SetTimeout(2000) ends the acquisition 2000 ms after the
			/// second call.
			/// </summary>
			public void SetTimeout(double ms)
			{
				if (ms <= 0)
				{
					if (timer != null)
					{
						timer.Dispose();
						timer = null;
						try
						{
							System.Threading.Monitor.Enter(timedAcquirations);
							try
							{
								if (timedAcquirations.Contains(this))
									timedAcquirations.Remove(this);
							}
							catch (Exception)
							{
							}

							System.Threading.Monitor.Exit(timedAcquirations);
						}
						catch (Exception)
						{
						}
					}
					GC.KeepAlive(this);
					return;
				}
				if (timer != null)
				{
					timer.Dispose();
					timer = null;
				}

				timer = new System.Timers.Timer(ms);
				timer.Elapsed += OnTimedEvent;
				try
				{
					System.Threading.Monitor.Enter(timedAcquirations);
					try
					{
						if (!timedAcquirations.Contains(this))
							timedAcquirations.Add(this);
					}
					catch (Exception)
					{
					}

					System.Threading.Monitor.Exit(timedAcquirations);
				}
				catch (Exception)
				{
				}

				timer.Enabled = true;
				// With AutoReset false, Elapsed fires once.
				timer.AutoReset = false;
				GC.KeepAlive(this);
			}

			/// <summary>
			/// Acquisitions that have a running timer, guarded by a Monitor on the list itself; the
			/// list keeps those instances reachable while their timer runs.
			/// </summary>
			private static readonly List<IlluminationAcquiration> timedAcquirations = new List<IlluminationAcquiration>();
			private void init(ViewerObject vobj, ViewerObject.IlluminationAcquirationType type)
			{
				this.type = type;
				if (!object.ReferenceEquals(vobj, null))
				{
					switch (type)
					{
						case IlluminationAcquirationType.UserInteraction:
							vobj.m_IlluminationAcquiration_UserInteraction++;
							break;
						case IlluminationAcquirationType.Clickable:
							vobj.m_IlluminationAcquiration_Clickable++;
							break;
						case IlluminationAcquirationType.NotClickable:
							vobj.m_IlluminationAcquiration_NotClickable++;
							break;
						case IlluminationAcquirationType.FreeformLike:
							vobj.m_IlluminationAcquiration_FreeformLike++;
							break;
						default:
							vobj.m_IlluminationAcquiration_Busy++;
							break;
					}

					vobj.updateIlluminationColorToObject3d(true);
				}
				// Stored even when vobj is null; ADestroy then still runs SetTimeout(0) but finds
				// no object to update.
				m_ViewerObjectRef = new WeakReference(vobj);
			}

			/// <summary>
			/// Raised on a thread-pool thread. It cancels the timer, then ends the acquisition the
			/// same way Dispose does.
			/// </summary>
			private void OnTimedEvent(object __unnamed000, ElapsedEventArgs e)
			{
				SetTimeout(0);
				ADestroy();
			}

			protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
			{
				if (A_0)
				{
					ADestroy();
				}
				else
				{
					ADestroy();
				}
			}

			public void Dispose()
			{
				Dispose(true);
				GC.SuppressFinalize(this);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Follows the same pattern as ProcessMeshChangedDisabledLock, but counts through Increment
		/// and Decrement on m_backup_TemporarilyDisabledLock.
		/// </summary>
		public class Backup_TemporarilyDisabledLock : ViewerObjectLock
		{
			private nint nativeBackupPointer;

			public Backup_TemporarilyDisabledLock(ViewerObject vobj) : base(vobj)
			{
			}

			public override void IncrementLock(ViewerObject vobj)
			{
				if (!object.ReferenceEquals(vobj, null))
					vobj.m_backup_TemporarilyDisabledLock.Increment();
			}

			public override void DecrementLock(ViewerObject vobj)
			{
				if (!object.ReferenceEquals(vobj, null))
					vobj.m_backup_TemporarilyDisabledLock.Decrement();
			}
		}

		/// <summary>
		/// Selects which counter IlluminationAcquiration changes; any value outside the four named
		/// non-Busy cases uses Busy's counter.
		/// </summary>
		public enum IlluminationAcquirationType
		{
			Busy = 0,
			UserInteraction = 1,
			Clickable = 2,
			NotClickable = 3,
			FreeformLike = 4,
		}
	}

	/// <summary>
	/// Takes one ProcessMeshChangedDisabledLock per listed object, in list order, and disposes them
	/// together. A null list throws in the constructor's foreach.
	/// </summary>
	public class ProcessMeshChangedDisabledLockListBase : IDisposable
	{
		private List<ViewerObject.ProcessMeshChangedDisabledLock> locks;
		public ProcessMeshChangedDisabledLockListBase(List<ViewerObject> objects)
		{
			locks = new List<ViewerObject.ProcessMeshChangedDisabledLock>();
			foreach (ViewerObject vo in objects)
				locks.Add(new ViewerObject.ProcessMeshChangedDisabledLock(vo));
			GC.KeepAlive(this);
		}

		private void AfinalizerHandling()
		{
			ADestroy();
		}

		/// <summary>
		/// Disposes the locks in list order and keeps them in the list.
		/// </summary>
		private void ADestroy()
		{
			foreach (ViewerObject.ProcessMeshChangedDisabledLock l in locks)
				if (!object.ReferenceEquals(l, null))
					l.Dispose();
			GC.KeepAlive(this);
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				ADestroy();
			}
			else
			{
				ADestroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}

	public class ProcessMeshChangedDisabledLockList : ProcessMeshChangedDisabledLockListBase
	{
		public ProcessMeshChangedDisabledLockList(List<ViewerObject> objects) : base(objects)
		{
		}
	}

	/// <summary>
	/// Exception carrying a parameter list that this constructor leaves empty: NumberOfParameters
	/// is 0 and Parameters is a zero-length array, not null.
	/// </summary>
	public class Dalsaza : Exception, IDisposable
	{
		private string[] mParameters;
		private int mNumberOfParameters;
		public Dalsaza(string message) : base(message)
		{
			mNumberOfParameters = 0;
			mParameters = new string[0];
		}

		private void AfinalizerHandling()
		{
			ADestroy();
		}

		private void ADestroy()
		{
		}

		public int NumberOfParameters
		{
			get
			{
				return mNumberOfParameters;
			}
		}

		public string[] Parameters
		{
			get
			{
				return mParameters;
			}
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool A_0)
		{
			if (A_0)
			{
				AfinalizerHandling();
			}
			else
			{
				ADestroy();
			}
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
