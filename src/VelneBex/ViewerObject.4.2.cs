/*
 * Mesh replacement and copying, convenience overloads for ray, nearest-point and
 * distance-colouring queries, serialization hooks, context-menu handlers and texture setters for
 * ViewerObject. Most public methods here fill in default arguments and forward to a fuller
 * overload of the same name, so the outcome depends on that target overload. Many calls end with
 * GC.KeepAlive on this or on the source object, so neither can be collected while a call that
 * works on its mesh is still running. During deserialization, OnDeserializing re-registers the
 * default event handlers before fields are restored, and OnViewerObjectDeserialized repairs fields
 * afterwards. The internal DeserilizationMelsaRenFinish is a separate step that receives the
 * owning Viewer.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Windows.Forms;
using System.Diagnostics;
using System.Drawing;

namespace VelneBex
{
	public partial class ViewerObject : IComparable, IDisposable, INotifyPropertyChanged
	{
		/// <summary>
		/// Makes sure this object has a mesh, creating an empty one if GetMesh returns null, before
		/// any content is copied into it. A source that has vertices has its mesh content copied
		/// through SetMeshContent. A null source or one with zero vertices leads to ClearMesh
		/// instead.
		/// </summary>
		public virtual unsafe void SetMeshContentFrom(ViewerObject obj_whose_mesh_content_will_be_destroyed)
		{
			if (GetMesh() == null)
			{
				SetMesh(NativeMeshFactory.CreateEmptyMesh(), false, true);
			}
			if (obj_whose_mesh_content_will_be_destroyed != null && obj_whose_mesh_content_will_be_destroyed.VertexCount != 0)
			{
				SetMeshContent(obj_whose_mesh_content_will_be_destroyed.GetMesh(), false);
				// Keeps both objects reachable until SetMeshContent has returned, because the mesh
				// obtained from GetMesh is used only through that call.
				GC.KeepAlive(obj_whose_mesh_content_will_be_destroyed);
				GC.KeepAlive(this);
			}
			else
			{
				ClearMesh();
			}
		}

		/// <summary>
		/// The nullable flag goes unchanged to SetMesh's third parameter. The parameterless
		/// overload below passes null, so what null means is decided by SetMesh.
		/// </summary>
		public virtual unsafe void SetMeshByNewEmptyMesh(bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
		{
			SetMesh(NativeMeshFactory.CreateEmptyMesh(), false, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur);
			GC.KeepAlive(this);
		}

		public void SetMeshByNewEmptyMesh()
		{
			SetMeshByNewEmptyMesh(null);
		}

		/// <summary>
		/// Copies in a fixed order: the mesh first, then FileName, then render effect, material and
		/// visual properties. source must not be null. CopyMeshFrom accepts null, but reading
		/// source.FileName does not.
		/// </summary>
		public virtual void CopyMeshAndAllDataAndAllMetaDataAndRenderPropertiesFrom(ViewerObject source)
		{
			CopyMeshFrom(source);
			FileName = source.FileName;
			SetRenderEffectAndRenderMaterialAndAllVisualPropertiesFrom(source);
		}

		/// <summary>
		/// Copying from itself is skipped by the ReferenceEquals check, so the mesh overload never
		/// receives this object's own mesh. A null vobj clears the mesh instead of copying.
		/// </summary>
		public void CopyMeshFrom(ViewerObject vobj)
		{
			if (!ReferenceEquals(vobj, this))
			{
				if (vobj == null)
				{
					ClearMesh();
				}
				else
				{
					CopyMeshFrom(vobj.GetMesh());
				}
				GC.KeepAlive(vobj);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Appends the mesh of each non-null object in list order, each placed with that object's
		/// own MatrixToWorld through the four-argument overload. Null entries are skipped. A null
		/// or empty list adds nothing.
		/// </summary>
		public void CopyIntoMesh(List<ViewerObject> viewerObjects, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers, FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
		{
			if (viewerObjects != null && viewerObjects.Count != 0)
			{
				foreach (ViewerObject vobj in viewerObjects)
				{
					if (vobj != null)
					{
						CopyIntoMesh(vobj, keepVertexNumbers, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
					}
				}
			}
			else
			{
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// The extra matrix is multiplied on the right of the object's world matrix. Matrix
		/// products do not commute, so swapping the operands would place the copied geometry
		/// differently. A null vobj does nothing.
		/// </summary>
		public void CopyIntoMesh(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers, FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels, Matrix4 additionalTransformationMatrix)
		{
			if (vobj != null)
			{
				Matrix4 transformation = vobj.MatrixToWorld * additionalTransformationMatrix;
				CopyIntoMesh(vobj.GetMesh(), transformation, keepVertexNumbers, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
				GC.KeepAlive(vobj);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Same as the overload above but uses vobj.MatrixToWorld alone. A null vobj does nothing.
		/// </summary>
		public void CopyIntoMesh(ViewerObject vobj, [MarshalAs(UnmanagedType.U1)] bool keepVertexNumbers, FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
		{
			if (vobj != null)
			{
				Matrix4 transformation = vobj.MatrixToWorld;
				CopyIntoMesh(vobj.GetMesh(), transformation, keepVertexNumbers, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels);
				GC.KeepAlive(vobj);
				GC.KeepAlive(this);
			}
		}

		/// <summary>
		/// Empty virtual hook. The base class does nothing, so any secondary-view updating comes
		/// from overrides.
		/// </summary>
		public virtual void UpdateSecondaryViewClone(ViewerObject clone, ISecondarySceneViewControl control, [MarshalAs(UnmanagedType.U1)] bool updateRenderMaterial, [MarshalAs(UnmanagedType.U1)] bool refreshVisualProperties)
		{
		}

		/// <summary>
		/// src must not be null, because its volume mesh is read with no check before being handed
		/// to the other SetVolumeMesh overload.
		/// </summary>
		public void SetVolumeMesh(ViewerObject src, [MarshalAs(UnmanagedType.U1)] bool deleteVolumeMeshWhenViewerObjectDies)
		{
			SetVolumeMesh(src.GetVolumeMesh(), deleteVolumeMeshWhenViewerObjectDies);
			GC.KeepAlive(this);
		}

		/// <summary>
		/// Passes true as the third argument of the three-argument SetMeshByMerging.
		/// </summary>
		public void SetMeshByMerging(List<ViewerObject> viewerObjects, bool? deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur)
		{
			SetMeshByMerging(viewerObjects, deleteOldMesh_if_you_specifiy_false_here_memory_leaks_might_occur, true);
		}

		/// <summary>
		/// Passes null as the deletion flag and true as the third argument.
		/// </summary>
		public void SetMeshByMerging(List<ViewerObject> viewerObjects)
		{
			SetMeshByMerging(viewerObjects, null, true);
		}

		public ViewerObject ExtractMeshPart(FeatureLabel ignoreTheseFeatureLabels, FeatureLabel restrictToTheseFeatureLabels)
		{
			// Fills the remaining parameters with 1, false, false and FeatureLabel.NONE three
			// times.
			return ExtractMeshPart(ignoreTheseFeatureLabels, restrictToTheseFeatureLabels, 1, false, false, FeatureLabel.NONE, FeatureLabel.NONE, FeatureLabel.NONE);
		}

		public void InvokeOnViewerCallbackMessage(object sender, string message)
		{
			OnViewerCallbackMessage(sender, message);
		}

		/// <summary>
		/// Every list-based overload below ends in the thirteen-argument version. The only thing
		/// this one adds is false for the final argument.
		/// </summary>
		public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects, int textureID, double maxDist, double expectedDist, double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors, int signedDistanceMode, double signedDistanceMinimum, double min_x, double max_x, [MarshalAs(UnmanagedType.U1)] bool promiseThat1DTextureWasAlreadyCreated)
		{
			return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects, textureID, maxDist, expectedDist, acceptedDeviation, invertColors, signedDistanceMode, signedDistanceMinimum, min_x, max_x, promiseThat1DTextureWasAlreadyCreated, false);
		}

		public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects, int textureID, double maxDist, double expectedDist, double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors, int signedDistanceMode, double signedDistanceMinimum)
		{
			// Defaults min_x and max_x to NaN, and both the promise flag and the final flag to
			// false.
			return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects, textureID, maxDist, expectedDist, acceptedDeviation, invertColors, signedDistanceMode, signedDistanceMinimum, double.NaN, double.NaN, false, false);
		}

		public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects, int textureID, double maxDist, double expectedDist, double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors)
		{
			// Also defaults signedDistanceMode to 0 and signedDistanceMinimum to 0.0.
			return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects, textureID, maxDist, expectedDist, acceptedDeviation, invertColors, 0, 0.0, double.NaN, double.NaN, false, false);
		}

		public static double VisualizeDistancesWithFalseColorsInTexture(ViewerObject visualizeOnThisObject, ViewerObject distanceToThisObject, int textureID, double maxDist, double expectedDist, double acceptedDeviation, [MarshalAs(UnmanagedType.U1)] bool invertColors)
		{
			// Only this single-object form checks its input. Both objects must be non-null and
			// textureID must be 0, 1 or 2. For example, textureID 3 returns NaN without calling
			// the main overload, so NaN can mean rejected input.
			if (visualizeOnThisObject != null && distanceToThisObject != null && textureID >= 0 && textureID <= 2)
			{
				List<ViewerObject> visualizeOnTheseObjects = new List<ViewerObject>();
				visualizeOnTheseObjects.Add(visualizeOnThisObject);
				List<ViewerObject> distanceToTheseObjects = new List<ViewerObject>();
				distanceToTheseObjects.Add(distanceToThisObject);
				return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects, textureID, maxDist, expectedDist, acceptedDeviation, invertColors, 0, 0.0, double.NaN, double.NaN, false, false);
			}
			return double.NaN;
		}

		public static double VisualizeDistancesWithFalseColorsInTexture(List<ViewerObject> visualizeOnTheseObjects, List<ViewerObject> distanceToTheseObjects, int textureID, double maxDist)
		{
			// Defaults expectedDist and acceptedDeviation to 0.0 and invertColors to false, on top
			// of the defaults used above.
			return VisualizeDistancesWithFalseColorsInTexture(visualizeOnTheseObjects, distanceToTheseObjects, textureID, maxDist, 0.0, 0.0, false, 0, 0.0, double.NaN, double.NaN, false, false);
		}

		public static double VisualizeDistancesWithFalseColorsInTexture(ViewerObject visualizeOnThisObject, ViewerObject distanceToThisObject, int textureID, double maxDist)
		{
			// Routes through the single-object overload, so the null check and the 0 to 2
			// textureID check apply here as well.
			return VisualizeDistancesWithFalseColorsInTexture(visualizeOnThisObject, distanceToThisObject, textureID, maxDist, 0.0, 0.0, false);
		}

		/// <summary>
		/// The four ref results and both distance lists are created only to satisfy the full
		/// overload and are dropped afterwards. Only its return value reaches the caller. The fixed
		/// arguments passed are true, 0.0, 0.5 and false.
		/// </summary>
		public static double VisualizeAverageDistancesWithFalseColorsInVertizes(ViewerObject visualizeOnTheseObjects, ViewerObject distanceToTheseObjects, double valueForMaxFalseColor, [MarshalAs(UnmanagedType.U1)] bool useNormalDistributedWeights, int typeofDistanceCalculation)
		{
			List<double> firstDistances = new List<double>();
			List<double> secondDistances = new List<double>();
			double firstResult = 0.0;
			double secondResult = 0.0;
			double thirdResult = 0.0;
			double fourthResult = 0.0;
			return VisualizeAverageDistancesWithFalseColorsInVertizes(ref firstResult, ref secondResult, ref thirdResult, ref fourthResult, visualizeOnTheseObjects, distanceToTheseObjects, firstDistances, secondDistances, true, useNormalDistributedWeights, typeofDistanceCalculation, 0.0, 0.5, false);
		}

		/// <summary>
		/// Virtual hook that returns Success by default. The internal overload below calls it after
		/// restoring the viewer reference and resetting the counters, and returns its result.
		/// </summary>
		protected virtual RetVal DeserilizationMelsaRenFinish(Viewer deserializedViewer)
		{
			return RetVal.Success;
		}

		internal unsafe RetVal DeserilizationMelsaRenFinish(Viewer deserializedViewer, MelsaRen.ISerializationInfo* melsaRenSerializationInfo)
		{
			// Must be assigned first. IsDisposedViewerObject treats a null m_ViewerRef as
			// disposed, so until this line the object reads as disposed.
			m_ViewerRef = deserializedViewer;
			// Removing before adding keeps exactly one subscription, even though OnDeserializing
			// also registers the same handler.
			OnRestartAfterDeserialization -= new OnRestartAfterDeserializationEvent(CatchOnRestartAfterDeserializationEvent);
			OnRestartAfterDeserialization += new OnRestartAfterDeserializationEvent(CatchOnRestartAfterDeserializationEvent);
			// Resets both illumination-acquisition counters to 0, so no busy state or user
			// interaction carries over from the stored data.
			m_IlluminationAcquiration_Busy.Value = 0;
			m_IlluminationAcquiration_UserInteraction.Value = 0;
			RetVal result = DeserilizationMelsaRenFinish(deserializedViewer);
			// Converts the stored flag, then clears it. For example, an object stored with the
			// flag set and DrawStyle3D Hidden comes back as TriangleMesh with Visible false. With
			// any other draw style only the flag is cleared.
			if (m_VisibleFalseMeansDrawStyle3DHidden.HasValue)
			{
				VisibleFalseMeansDrawStyle3DHidden = null;
				if (this.DrawStyle3D == VelneBex.DrawStyle3D.Hidden)
				{
					this.DrawStyle3D = VelneBex.DrawStyle3D.TriangleMesh;
					Visible = false;
				}
			}
			return result;
		}

		protected virtual void OnRenderMaterialChanged()
		{
		}

		protected virtual void OnViewerCallbackMessage(object sender, string message)
		{
		}

		protected virtual void OnOutlineChanged()
		{
		}

		/// <summary>
		/// Returns null by default. Overrides may return a native mesh instead.
		/// </summary>
		protected virtual unsafe MelsaRen.IMesh* createEmptyTargetMesh()
		{
			return null;
		}

		protected Viewer GetViewer()
		{
			return m_ViewerRef;
		}

		public int ViewerObjectID
		{
			get
			{
				return m_ViewerObjectID;
			}
		}

		public bool IsDisposedViewerObjectOrIsDisposalInProgress
		{
			get
			{
				// True when the object is already disposed or while the disposing counter is above
				// zero.
				bool result = IsDisposedViewerObject || m_ViewerObjectIsDisposing.Value > 0;
				GC.KeepAlive(this);
				return result;
			}
		}

		public bool IsDisposedViewerObject
		{
			get
			{
				// An object with no viewer reference counts as disposed, even when
				// m_ViewerObjectDisposed is false.
				return m_ViewerRef == null || m_ViewerObjectDisposed;
			}
		}

		public bool IsDisposedViewerObjectIgnoreingViewerReference
		{
			get
			{
				// Reads only the disposed flag and ignores whether a viewer reference is present.
				return m_ViewerObjectDisposed;
			}
		}

		public ObjectPartInfo findRayIntersection(Ray ray, double minDist, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels)
		{
			// The overloads below pass 0 as the last argument. The shorter ones also use
			// FeatureLabel.NONE for both filters, and the shortest searches from 0.0 to
			// double.MaxValue.
			return findRayIntersection(ray, minDist, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, 0);
		}

		public ObjectPartInfo findRayIntersection(Ray ray, double minDist, double maxDist)
		{
			return findRayIntersection(ray, minDist, maxDist, FeatureLabel.NONE, FeatureLabel.NONE, 0);
		}

		public ObjectPartInfo findRayIntersection(Ray ray)
		{
			return findRayIntersection(ray, 0.0, double.MaxValue, FeatureLabel.NONE, FeatureLabel.NONE, 0);
		}

		public ObjectPartInfo findNearestPoint(Vec3 point, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels, Vec3 faceCullingDirection)
		{
			// Passes a null plane list to the full overload.
			return findNearestPoint(point, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, faceCullingDirection, (List<CPlane>)null);
		}

		public ObjectPartInfo findNearestPoint(Vec3 point, double maxDist, FeatureLabel ignoreVerticesWithTheseLabels, FeatureLabel restrictToTheseVertexLabels)
		{
			// A zero vector is passed as the face-culling direction, the value this overload and
			// the two-argument virtual overload use when no direction is given.
			Vec3 noCulling = new Vec3(0.0, 0.0, 0.0);
			ObjectPartInfo result = findNearestPoint(point, maxDist, ignoreVerticesWithTheseLabels, restrictToTheseVertexLabels, noCulling, (List<CPlane>)null);
			GC.KeepAlive(this);
			return result;
		}

		public ObjectPartInfo findNearestPoint(ViewerObject @object, double maxDistance)
		{
			return findNearestPoint(@object, (ObjectPartInfo)null, maxDistance);
		}

		public virtual ObjectPartInfo findNearestPoint(Vec3 point, double maxDistance)
		{
			Vec3 noCulling = new Vec3(0.0, 0.0, 0.0);
			ObjectPartInfo result = findNearestPoint(point, maxDistance, FeatureLabel.NONE, FeatureLabel.NONE, noCulling, (List<CPlane>)null);
			GC.KeepAlive(this);
			return result;
		}

		public ObjectPartInfo findNearestPoint(Vec3 point)
		{
			// Calls the virtual two-argument overload, so an override in a derived class also
			// changes what this overload returns.
			return findNearestPoint(point, double.MaxValue);
		}

		public bool WasAddedToViewerOnSerialization
		{
			get
			{
				return m_WasAddedToViewerOnSerialization;
			}
		}

		public void ContextMenu_OnMethod(object sender, EventArgs e)
		{
			// A ToolStripItem sender passes its Tag, as ObjectPartInfo, and its Name to the
			// handler overload. A TrackBar sender first has itself stored in the ObjectPartInfo's
			// Tag, so the handler can reach the trackbar. objPart may be null in either case, and
			// other sender types are ignored.
			if (sender != null)
			{
				ToolStripItem item = sender as ToolStripItem;
				if (item != null)
				{
					ObjectPartInfo objPart = item.Tag as ObjectPartInfo;
					ContextMenu_OnMethod(objPart, item.Name);
				}
				else
				{
					TrackBar trackBar = sender as TrackBar;
					if (trackBar != null)
					{
						ObjectPartInfo objPart = trackBar.Tag as ObjectPartInfo;
						if (objPart != null)
						{
							objPart.Tag = trackBar;
						}
						ContextMenu_OnMethod(objPart, trackBar.Name);
					}
				}
				GC.KeepAlive(this);
			}
		}

		public ViewerObjectChangeNumbers ViewerObjectChangeNumbers
		{
			get
			{
				// Builds a new ViewerObjectChangeNumbers from this object on every read. Nothing
				// is cached.
				ViewerObjectChangeNumbers changeNumbers = new ViewerObjectChangeNumbers(this);
				return changeNumbers;
			}
		}

		public void ShowContextMenuOfOtherObject(ObjectPartInfo objPart)
		{
			// Does nothing without a viewer reference or an objPart. The using block disposes the
			// HourGlassHolder even if showing the menu or zooming throws.
			if (m_ViewerRef != null && objPart != null)
			{
				using (new HourGlassHolder())
				{
					m_ViewerRef.ShowContextMenu(objPart);
					// Zooms to the picked object after its context menu has been shown.
					if (objPart.obj != null)
					{
						objPart.obj.ZoomToObject();
					}
				}
			}
			GC.KeepAlive(this);
		}

		public void ShowContextMenuOfOtherObject(ViewerObject vobj)
		{
			ShowContextMenuOfOtherObject(new ObjectPartInfo(vobj));
		}

		public DateTime ObjectCreationTime
		{
			get
			{
				return m_ObjectCreationTime;
			}
		}

		public void ContextMenu_OnTextBox(object sender, EventArgs e)
		{
			if (sender != null)
			{
				ToolStripTextBox textBox = sender as ToolStripTextBox;
				if (textBox != null)
				{
					// The Tag may hold either an ObjectPartInfo, whose obj is used, or a bare
					// ViewerObject.
					ObjectPartInfo objPart = textBox.Tag as ObjectPartInfo;
					ViewerObject target;
					if (objPart != null)
					{
						target = objPart.obj;
					}
					else
					{
						target = textBox.Tag as ViewerObject;
					}
					if (target == null)
					{
						GC.KeepAlive(this);
					}
				}
			}
		}

		public void ContextMenu_ShowContextMenuOfOtherObject(object sender, EventArgs e)
		{
			if (sender != null)
			{
				ToolStripItem item = sender as ToolStripItem;
				if (item != null)
				{
					// Accepts an ObjectPartInfo Tag directly. A bare ViewerObject Tag is wrapped
					// in a new ObjectPartInfo first.
					ObjectPartInfo objPart = item.Tag as ObjectPartInfo;
					if (objPart != null)
					{
						ShowContextMenuOfOtherObject(objPart);
					}
					else
					{
						ViewerObject vobj = item.Tag as ViewerObject;
						if (vobj != null)
						{
							ShowContextMenuOfOtherObject(new ObjectPartInfo(vobj));
						}
					}
				}
			}
		}

		/// <summary>
		/// Runs before any fields are restored. Each default handler is removed, then added, so it
		/// ends up subscribed exactly once even if this runs more than once.
		/// </summary>
		[OnDeserializing]
		private void OnDeserializing(StreamingContext context)
		{
			OnPickableChanged -= new OnPickableChangedEvent(DefaultOnPickableChangedEvent);
			OnPickableChanged += new OnPickableChangedEvent(DefaultOnPickableChangedEvent);
			OnMouseInOut -= new OnMouseInOutEvent(DefaultOnMouseInOutEvent);
			OnMouseInOut += new OnMouseInOutEvent(DefaultOnMouseInOutEvent);
			GetContextMenuStripContent -= new GetContextMenuStripContentEvent(CreateContextMenuStripContent);
			GetContextMenuStripContent += new GetContextMenuStripContentEvent(CreateContextMenuStripContent);
			OnRestartAfterDeserialization -= new OnRestartAfterDeserializationEvent(CatchOnRestartAfterDeserializationEvent);
			OnRestartAfterDeserialization += new OnRestartAfterDeserializationEvent(CatchOnRestartAfterDeserializationEvent);
		}

		private void CreateTextureLightInfluenceContextMenu(ToolStripMenuItem button)
		{
			int percent;
			string label;
			bool checkedFound;
			double influence;
			double? valueOrNull;
			bool? show2DTexturing = Show2DTexturing;
			// Builds the submenu only when Show2DTexturing has a value,
			// TextureLightInfluenceUserChangable is true and button is not null.
			if (show2DTexturing.HasValue && TextureLightInfluenceUserChangable && button != null)
			{
				// The UseScanColors item copies the parent button's Checked state and Tag.
				ToolStripMenuItem useScanColorsItem = new ToolStripMenuItem("UseScanColors", null, new EventHandler(ContextMenu_OnBoolProperty), "UseScanColors")
				{
					Checked = button.Checked,
					Tag = button.Tag,
					CheckOnClick = true
				};
				button.DropDownItems.Add(useScanColorsItem);
				button.DropDownItems.Add(new ToolStripLabel("ActionButton.ColorScan.LightInfluence"));
				checkedFound = false;
				int step = 0;
				percent = 0;
				// Adds five items, 0% to 100% in steps of 25, with influence equal to step times
				// 0.25. The loop stops when percent reaches 125.
				do
				{
					valueOrNull = GetMeshData_Double("TextureLightInfluence");
					// A missing TextureLightInfluence value is treated as 1.0, so only the 100%
					// item is checked.
					double currentInfluence = ((!valueOrNull.HasValue) ? 1.0 : valueOrNull.GetValueOrDefault());
					label = percent + "%";
					ToolStripMenuItem toolStripMenuItem = new ToolStripMenuItem(label, null, new EventHandler(ContextMenu_OnBoolProperty), label);
					influence = (double)step * 0.25;
					// Checks the first item whose influence is at least the current value. For
					// example, 0.3 skips 0.0 and 0.25 and checks 50%. A value above 1.0 checks no
					// item.
					if (currentInfluence <= influence && !checkedFound)
					{
						toolStripMenuItem.Checked = true;
						checkedFound = true;
					}
					toolStripMenuItem.Tag = new ContextMenuTags.TextureLightInfluenceData(this, influence);
					button.DropDownItems.Add(toolStripMenuItem);
					step++;
					percent += 25;
				}
				while (percent < 125);
				GC.KeepAlive(this);
			}
		}

		[OnDeserialized]
		private unsafe void OnViewerObjectDeserialized(StreamingContext context)
		{
			// Recreates the handler-information list only for objects that are not disposed, and
			// the lock object whenever it is missing.
			if (m_OnMeshChangedEventHandlerInformation == null && !m_ViewerObjectDisposed)
			{
				m_OnMeshChangedEventHandlerInformation = new List<OnMeshChangedEventHandlerInformation>();
			}
			if (m_MultiThreadModificationLockObject == null)
			{
				m_MultiThreadModificationLockObject = new object();
			}
			// A NaN shininess from stored data is replaced with 0.0.
			if (double.IsNaN(m_RenderMaterial.ColorShininess))
			{
				m_RenderMaterial.ColorShininess = 0.0;
			}
			if (m_HasBindUndoRedoEventHandlersToNativeObject3D)
			{
				// Without a native object pointer the binding flag is reset. Otherwise the
				// undo/redo handlers are bound again, marked as already registered, and the
				// multithreaded-backup setting defaults to false when unset.
				if (___GetObject3DPointer() == null)
				{
					m_HasBindUndoRedoEventHandlersToNativeObject3D = false;
				}
				else
				{
					bool? hasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups = HasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups;
					Backup_BindUndoRedoEventHandlersToNativeObject3D(alreadyRegistered: true, hasBindUndoRedoEventHandlersToNativeObject3D_DisableMultithreadedBackups ?? false);
				}
			}
			if (m_ViewerObjectDisposed)
			{
				Trace.WriteLine("ViewerObjectDeserializationWarning: A disposed viewerobject was serialized in the past, or got disposed while deserialization");
			}
			GC.KeepAlive(this);
		}

		[OnSerializing]
		private void OnViewerObjectSerialization(StreamingContext context)
		{
			// IsDefined with inherit true also finds IgnoreTypeInSerialization on a base class, so
			// every derived type of a marked class gets SerializationDisabled set.
			Type type = GetType();
			Type typeFromHandle = typeof(IgnoreTypeInSerialization);
			if (type.IsDefined(typeFromHandle, inherit: true))
			{
				SerializationDisabled = true;
			}
			else if (IsDisposedViewerObjectOrIsDisposalInProgress && !SerializationDisabled)
			{
				SerializationDisabled = true;
			}
			// Records whether the object was added to a viewer at serialization time.
			// WasAddedToViewerOnSerialization reads this value back after loading.
			m_WasAddedToViewerOnSerialization = IsAddedToViewer;
		}

		private void CatchOnRestartAfterDeserializationEvent()
		{
		}

		public bool OpacityIsFixedForUsers
		{
			get
			{
				return m_OpacityIsFixedForUsers;
			}
			[param: MarshalAs(UnmanagedType.U1)]
			set
			{
				m_OpacityIsFixedForUsers = value;
			}
		}

		/// <summary>
		/// The value is held boxed as ValueType. Each set calls updateIlluminationColorToObject3d
		/// with updateRenderMaterial false.
		/// </summary>
		public ValueType RenderMaterial_IsSelected
		{
			get
			{
				return m_RenderMaterial_IsSelected;
			}
			set
			{
				m_RenderMaterial_IsSelected = value;
				updateIlluminationColorToObject3d(updateRenderMaterial: false);
			}
		}

		/// <summary>
		/// Same pattern as RenderMaterial_IsSelected: each set calls
		/// updateIlluminationColorToObject3d with updateRenderMaterial false.
		/// </summary>
		public ValueType RenderMaterial_FreeformingAllowed
		{
			get
			{
				return m_RenderMaterial_FreeformingAllowed;
			}
			set
			{
				m_RenderMaterial_FreeformingAllowed = value;
				updateIlluminationColorToObject3d(updateRenderMaterial: false);
			}
		}

		public RetVal SetTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, ITexture tex)
		{
			// Defaults alwaysRefreshTextureCoordinates to true.
			return SetTexture(textureID, enabled, tex, alwaysRefreshTextureCoordinates: true);
		}

		public unsafe RetVal SetTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, ITexture tex, [MarshalAs(UnmanagedType.U1)] bool alwaysRefreshTextureCoordinates)
		{
			// Passes null as the fifth argument of the full SetTexture.
			return SetTexture(textureID, enabled, tex, alwaysRefreshTextureCoordinates, null);
		}

		public unsafe ITexture SetTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, string filename_writeThisBitmapToMesh, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel)
		{
			// On Success the loaded texture is returned and not disposed here. On any other result
			// it is disposed if it implements IDisposable, and null is returned.
			ITexture tex = ITexture.LoadFromFile(m_ViewerRef, filename_writeThisBitmapToMesh, useAlphaChannel);
			if (RetVal.Success == SetTexture(textureID, enabled, tex, alwaysRefreshTextureCoordinates: true))
			{
				return tex;
			}
			IDisposable disposable = tex as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			GC.KeepAlive(this);
			return null;
		}

		public unsafe ITexture SetTexture(int textureID, [MarshalAs(UnmanagedType.U1)] bool enabled, Bitmap writeThisBitmapToMesh, [MarshalAs(UnmanagedType.U1)] bool useAlphaChannel, [MarshalAs(UnmanagedType.U1)] bool flipY)
		{
			// Builds the texture from the bitmap, optionally flipped vertically. Success and
			// failure are handled as in the file-loading overload: it is returned on Success, or
			// disposed and null returned otherwise.
			ITexture tex = ITexture.CreateFromBitmap(m_ViewerRef, writeThisBitmapToMesh, useAlphaChannel, flipY);
			if (RetVal.Success == SetTexture(textureID, enabled, tex, alwaysRefreshTextureCoordinates: true))
			{
				return tex;
			}
			IDisposable disposable = tex as IDisposable;
			if (disposable != null)
			{
				disposable.Dispose();
			}
			GC.KeepAlive(this);
			return null;
		}

		public void SetTextureConfigurationFrom(ViewerObject vobj, int onlyThisTextureId)
		{
			// Defaults onlyCopyVisibility to true.
			SetTextureConfigurationFrom(vobj, onlyThisTextureId, onlyCopyVisibility: true);
		}
	}
}
