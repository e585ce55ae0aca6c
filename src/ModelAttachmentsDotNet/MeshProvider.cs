/*
 * Abstract base for objects that produce a native mesh. At construction it stores the parameter
 * provider and transforms, marks itself valid, and gathers the parameter names that all transforms
 * depend on. Subclasses must supply GetMesh and UpdateMesh. The controller hooks return null and
 * FinalUpdateMesh returns true unless they are overridden.
 */
using MelsaRen;
using VelneBex;
using System.Collections.Generic;

namespace ModelAttachmentsDotNet
{
	public abstract class MeshProvider
	{
		protected IParameterProvider parameters;

		protected SortedSet<string> paramdeps;

		protected IAffineTransform[] transforms;

		protected bool valid;

		public bool Valid
		{
			get
			{
				return valid;
			}
		}

		public IEnumerable<string> ParameterDependencies
		{
			get
			{
				return paramdeps;
			}
		}

		public abstract unsafe IMesh* GetMesh();

		public abstract bool UpdateMesh(ref Matrix4 Q, IEnumerable<string> dirty);

		public MeshProvider(IParameterProvider parameters, IAffineTransform[] transforms)
		{
			this.parameters = parameters;
			this.transforms = transforms;
			valid = true;
			// paramdeps is created before the null check, so ParameterDependencies is never null,
			// only empty.
			paramdeps = new SortedSet<string>();
			if (transforms == null)
			{
				return;
			}
			// With two transforms depending on {a, b} and {b, c}, paramdeps becomes {a, b, c}.
			for (int i = 0; i < transforms.Length; i++)
			{
				IAffineTransform affineTransform = transforms[i];
				List<string> collection = affineTransform.GetDependencies();
				paramdeps.UnionWith(collection);
			}
		}

		public virtual IMeshController ObtainMeshController(IModelAttachmentManager manager, ref Matrix4 Q)
		{
			return null;
		}

		public virtual unsafe IMeshController CreateMeshControllerForEditObject(IModelAttachmentManager manager, Object3D* mesh_controller_native)
		{
			return null;
		}

		/// <summary>
		/// Default reports success without doing anything.
		/// </summary>
		public virtual bool FinalUpdateMesh(ref Matrix4 Q, IEnumerable<string> dirty)
		{
			return true;
		}
	}
}
