/*
 * Keeps an ordered list of mesh controllers and mirrors every add and remove as a part
 * registration on the undo/redo information object. Controllers are looked up by the native mesh
 * they target. The focused controller is simply the first enabled one in insertion order.
 */
using MelsaRen;
using VelneBex;
using System.Collections.Generic;

namespace ModelAttachmentsDotNet
{
	public class MeshControllerManager
	{
		private IModelAttachmentManager attachment_manager;

		private List<IMeshController> mesh_controller_list;

		private IUndoRedoControlInformationDotNet undo_redo_info;

		public MeshControllerManager(IUndoRedoControlInformationDotNet UndoInfo, IModelAttachmentManager attachment_manager)
		{
			this.attachment_manager = attachment_manager;
			mesh_controller_list = new List<IMeshController>();
			undo_redo_info = UndoInfo;
		}

		public void Add(IMeshController controller)
		{
			// A null controller is dropped without touching the undo/redo parts.
			if (controller != null)
			{
				mesh_controller_list.Add(controller);
				undo_redo_info.AddPart(controller.GetViewerObject(), false);
			}
		}

		public unsafe void RemoveControllerForMesh(IMesh* mesh)
		{
			if (mesh == null)
			{
				return;
			}
			// Only the first controller whose target mesh matches is removed.
			foreach (IMeshController mesh_controller in mesh_controller_list)
			{
				if (mesh_controller.GetTargetMesh() == mesh)
				{
					mesh_controller_list.Remove(mesh_controller);
					undo_redo_info.RemovePart(mesh_controller.GetViewerObject());
					// The break right after Remove is needed: continuing a foreach over a list
					// that was just changed throws InvalidOperationException.
					break;
				}
			}
		}

		public IMeshController GetFocusedController()
		{
			foreach (IMeshController mesh_controller in mesh_controller_list)
			{
				if (mesh_controller.IsEnabled)
				{
					return mesh_controller;
				}
			}
			// Null when the list is empty or no controller is enabled.
			return null;
		}
	}
}
