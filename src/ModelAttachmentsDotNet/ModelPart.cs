/*
 * Abstract base for a model part that exposes a viewer object and an id. Both stay null unless a
 * subclass sets them, and subclasses decide the attachment dependencies.
 */
using VelneBex;
using System;
using System.Collections.Generic;

namespace ModelAttachmentsDotNet
{
	public abstract class ModelPart
	{
		protected ViewerObject vobj;

		protected string m_Id;

		public abstract bool DependsOn(Attachment A_0);

		public abstract void AddDependenciesToList(List<Attachment> A_0);

		public ViewerObject Object
		{
			get
			{
				return vobj;
			}
		}

		public string Id
		{
			get
			{
				return m_Id;
			}
		}

		public ModelPart()
		{
			vobj = null;
			m_Id = null;
		}
	}
}
