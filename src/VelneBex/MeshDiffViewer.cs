using System;
using System.Runtime;
using System.Runtime.ConstrainedExecution;

using System.Drawing;


namespace VelneBex
{
	public partial class MeshDiffViewer : System.IDisposable
	{

		/// <summary>
		/// Native diff object owned by this wrapper; delete_diffobj disposes and frees it, then
		/// sets it to null.
		/// </summary>
		private unsafe MelsaRen.MeshDiff* meshdiff;

		/// <summary>
		/// Annotation of changes between meshes
		/// </summary>
		private unsafe MelsaRen.DebugInfoObject* dbginfo; //this object is owned by meshdiff and must not be disposed

		private ViewerObject meshobj = null;

		/// <summary>
		/// Annotation of changes between meshes
		/// </summary>
		private DebugInfoObject dbginfoobj = null;
		
		public unsafe int LogCount
		{
			// KeepAlive keeps the wrapper reachable until the native call returns, so it cannot be
			// finalized mid-call.
			get {int tmp1 = meshdiff->get_log_count(); GC.KeepAlive(this); return tmp1;}
		}

		/// <summary>
		/// Step of the process
		/// Each Step contains multiple messages
		/// </summary>
		private int current_log_step;
		public int LogStep
		{
			get {int tmp1 = current_log_step; return tmp1;}
		}

		/// <summary>
		/// Get number of messages in a specific step
		/// </summary>
		/// <returns> Number of messages of current step
		/// </returns>
		public unsafe int MessageCount
		{
			// Counts messages of current_log_step only; use GetMessageCount for another step.
			get {int tmp1 = meshdiff->get_message_count(current_log_step); GC.KeepAlive(this); return tmp1;}
		}

		/// <summary>
		/// Get Messages 
		/// </summary>
		///	<param name="step">Step index</param> 
		///	<param name="message">Message index</param>
		/// <returns>Message</returns>
		public unsafe string GetMessage(int step, int message)
		{
			// Copies the native character data into a managed string before the wrapper may be
			// released.
			string tmp1 = new string(meshdiff->get_Message(step, message)); GC.KeepAlive(this); return tmp1;
		}

		public unsafe string GetMessage(int message)
		{
			string tmp1 = new string(meshdiff->get_Message(current_log_step, message)); GC.KeepAlive(this); return tmp1;
		}

		/// <summary>
		/// Get Message count of specific Step
		/// </summary>
		///	<param name="step">Step Index</param>
		/// <returns> Message count of Step</returns>
		public unsafe int GetMessageCount(int step)
		{
			int tmp1 = meshdiff->get_message_count(step); GC.KeepAlive(this); return tmp1;
		}



		/// <summary>
		/// Representation of Feature changes in bounding box
		/// </summary>
		private ABox3 change_bbox;

		/// <summary>
		/// Visibility of Bounding box
		/// </summary>
		private bool show_change_bbox;
		public bool ShowChangeBBox
		{
			set
			{
				// Setting the flag redraws at once through update_visualization.
				show_change_bbox = value; update_visualization();
			}
		}

		/// <summary>
		/// Size of radius of a Point
		/// </summary>
		private float point_marker_radius;
		public float PointMarkerRadius
		{
			set
			{
				point_marker_radius = value;
				update_visualization();
			}
		}

		public void ZoomToChange()
		{
			meshobj.Viewer.ZoomToBox(change_bbox);
			GC.KeepAlive(this);
		}

		public void ZoomToAnnotation()
		{
			dbginfoobj.ZoomToObject();
			GC.KeepAlive(this);
		}

		private void delete_object()
		{
			delete_diffobj();
		}

		private unsafe void delete_diffobj()
		{
			if (meshdiff != null)
			{
				// The pointer is copied first so the memory can still be freed after Dispose(true)
				// runs on it.
				MelsaRen.MeshDiff* tmp_diff = meshdiff;
				meshdiff->Dispose(true);

				Module1.delete(tmp_diff);
			}
			// Cleared even when already null, so a second call frees nothing twice.
			meshdiff = null;
			if (meshobj != null)
			{
				// Removes the object from the viewer before the reference is dropped; dbginfo is
				// not freed here since meshdiff owns it.
				meshobj.IsAddedToViewer = false;
				meshobj = null;
			}

			if (dbginfoobj != null)
			{
				dbginfoobj.IsAddedToViewer = false;
				dbginfoobj = null;
			}

		}


		/// <summary>
		/// Managed and finalizer paths both run the same release, so disposing is not checked.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			delete_diffobj();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
