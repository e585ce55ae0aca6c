/*
 * Wraps native mesh and model-attachment objects for managed callers. SwitchedMeshProvider chooses
 * one child MeshProvider by comparing a single named parameter against an ordered list of cases,
 * and its UpdateMesh reports whether the chosen mesh changed or rebuilt. ProfileProvider holds
 * front and back extrusion settings next to a native mesh pointer that GetMesh hands out.
 * ModelBase, Attachment and Component keep native pointers or a manager for their subclasses, and
 * Attachment composes its own matrix with the manager's post-alignment transform. The disposable
 * types run Dispose(true), then suppress finalization and keep the object alive until that point.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using VelneBex;
using System.Runtime.ConstrainedExecution;
using Tools.Extensions;
using WinApp7;
using DentalConstruction.ModelAttachments;
using DentalConstruction;
using static MelsaRen.Module1;
namespace ModelAttachmentsDotNet
{
	public partial class ProfileProvider : MeshProvider, IDisposable
	{
		#region Fields

		/// <summary>
		/// Front and back settings mirror each other field for field. The properties below store
		/// and return them with no range checks, so any value is kept as given, including null for
		/// the ExtendTo strings.
		/// </summary>
		private float frontExtrusion;
		private string frontExtendTo;
		private int frontCap;
		private float frontFailExtrusion;
		private int frontFailCap;
		private float backExtrusion;
		private string backExtendTo;
		private int backCap;
		private float backFailExtrusion;
		private int backFailCap;
		private float projectionEpsilon;
		private unsafe MelsaRen.IMesh* mesh;
		private unsafe MelsaRen.CoordBlock* points;
		private int numpoints;
		#endregion

		#region Methods
		/// <summary>
		/// Returns the stored native pointer as it is; nothing here builds or copies a mesh.
		/// </summary>
		public unsafe override MelsaRen.IMesh* GetMesh()
		{
			return this.mesh;
		}
		#endregion

		#region Properties
		public float FrontExtrusion
		{
			get
			{
				return this.frontExtrusion;
			}
			set
			{
				this.frontExtrusion = value;
			}
		}
		public string FrontExtendTo
		{
			get
			{
				return this.frontExtendTo;
			}
			set
			{
				this.frontExtendTo = value;
			}
		}
		public int FrontCap
		{
			get
			{
				return this.frontCap;
			}
			set
			{
				this.frontCap = value;
			}
		}
		public float FrontFailExtrusion
		{
			get
			{
				return this.frontFailExtrusion;
			}
			set
			{
				this.frontFailExtrusion = value;
			}
		}
		public int FrontFailCap
		{
			get
			{
				return this.frontFailCap;
			}
			set
			{
				this.frontFailCap = value;
			}
		}
		public float BackExtrusion
		{
			get
			{
				return this.backExtrusion;
			}
			set
			{
				this.backExtrusion = value;
			}
		}
		public string BackExtendTo
		{
			get
			{
				return this.backExtendTo;
			}
			set
			{
				this.backExtendTo = value;
			}
		}
		public int BackCap
		{
			get
			{
				return this.backCap;
			}
			set
			{
				this.backCap = value;
			}
		}
		public float BackFailExtrusion
		{
			get
			{
				return this.backFailExtrusion;
			}
			set
			{
				this.backFailExtrusion = value;
			}
		}
		public int BackFailCap
		{
			get
			{
				return this.backFailCap;
			}
			set
			{
				this.backFailCap = value;
			}
		}
		public float ProjectionEpsilon
		{
			get
			{
				return this.projectionEpsilon;
			}
			set
			{
				this.projectionEpsilon = value;
			}
		}

		#endregion

		#region Overrides

		/// <summary>
		/// Both branches call ReleaseNative, so the same release runs whether the call comes from
		/// Dispose or from finalization.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				this.ReleaseNative();
			}
			else
			{
				this.ReleaseNative();
			}
		}
		#endregion

		#region IDisposable Implementation
		/// <summary>
		/// KeepAlive holds this object reachable until after SuppressFinalize, so a finalizer
		/// cannot start while Dispose is still running.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
		#endregion
	}

    public class SwitchedMeshProvider : MeshProvider, IDisposable
    {
        #region Constructors

        /// <summary>
        /// Fills paramdeps with the switch parameter plus every dependency of every case's
        /// sub-mesh, so UpdateMesh can skip work when none of them is dirty. The cases array is
        /// kept by reference, not copied. A null array, or a case with a null SubMesh, throws here.
        /// </summary>
        public SwitchedMeshProvider(IParameterProvider parameters, IAffineTransform[] transforms, string parameter, Case[] cases) : base(parameters, transforms)
        {
            this.parameter = parameter;
            this.cases = cases;
            this.paramdeps.Add(parameter);
            {
                Case[] array = cases;
                for (int i = 0; i < array.Length; i++)
                {
                    SwitchedMeshProvider.Case @case = array[i];
                    this.paramdeps.UnionWith(@case.SubMesh.ParameterDependencies);
                }
            }
            GC.KeepAlive(this);
        }

        #endregion

        #region Nested Types

        #region Case
        /// <summary>
        /// One branch of the switch: a relation, a threshold and the sub-mesh to use when the
        /// relation holds. All three are set once and exposed read-only.
        /// </summary>
        public class Case
        {
            #region Fields

            private Case.RelationType relation;

            private double value;

            private MeshProvider submesh;

            #endregion

            public Case(Case.RelationType rel, double val, MeshProvider submesh)
            {
                this.relation = rel;
                this.value = val;
                this.submesh = submesh;
            }

            #region Enums

            /// <summary>
            /// Always matches whatever Value is. The others test the current parameter against
            /// Value, so LessThan with Value 2 matches a parameter of 1.5.
            /// </summary>
            public enum RelationType
            {
                Always,
                Equal,
                NotEqual,
                LessThan,
                LessThanEqual,
                GreaterThan,
                GreaterThanEqual
            }
            #endregion
            #region Properties

            public Case.RelationType Relation
            {
                get
                {
                    return this.relation;
                }
            }

            public double Value
            {
                get
                {
                    return this.value;
                }
            }
            public MeshProvider SubMesh
            {
                get
                {
                    return this.submesh;
                }
            }

            #endregion

        }
        #endregion

        #endregion

        #region Fields

        private string parameter;

        private SwitchedMeshProvider.Case[] cases;

        /// <summary>
        /// Holds the sub-mesh picked by the last full UpdateMesh pass, or null when no case
        /// matched.
        /// </summary>
        private MeshProvider active_submesh;

        #endregion

        #region Methods

        /// <summary>
        /// A null dirty set forces a full re-evaluation. A non-null set that shares no name with
        /// paramdeps returns false at once and leaves active_submesh untouched.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe override bool UpdateMesh(ref Matrix4 Q, IEnumerable<string> dirty)
        {
            bool result;
            if (dirty != null && !this.paramdeps.Overlaps(dirty))
            {
                GC.KeepAlive(this);
                result = false;
            }
            else
            {
                // The previous pick is kept so that switching to another sub-mesh counts as a
                // change, even if the new one reports no update of its own.
                MeshProvider meshProvider = this.active_submesh;
                this.active_submesh = null;
                double parameter = this.parameters.GetParameter(this.parameter);
                // Cases are tried in array order and the first match wins, so no case after an
                // Always case is ever reached. Example: with cases [LessThan 1 -> A, Always -> B],
                // a parameter of 0.5 selects A and 3 selects B. A matching case with a null
                // SubMesh leaves active_submesh null, so the search goes on.
                foreach (SwitchedMeshProvider.Case @case in this.cases)
                {
                    switch (@case.Relation)
                    {
                        case SwitchedMeshProvider.Case.RelationType.Always:
                            this.active_submesh = @case.SubMesh;
                            break;
                        // This is an exact double comparison. With a NaN parameter, every relation
                        // except Always and NotEqual fails.
                        case SwitchedMeshProvider.Case.RelationType.Equal:
                            if (parameter != @case.Value)
                            {
                                break;
                            }
                            this.active_submesh = @case.SubMesh;
                            break;
                        case SwitchedMeshProvider.Case.RelationType.NotEqual:
                            if (parameter != @case.Value)
                            {
                                this.active_submesh = @case.SubMesh;
                                break;
                            }
                            break;
                        case SwitchedMeshProvider.Case.RelationType.LessThan:
                            if (parameter < @case.Value)
                            {
                                this.active_submesh = @case.SubMesh;
                                break;
                            }
                            break;
                        case SwitchedMeshProvider.Case.RelationType.LessThanEqual:
                            if (parameter <= @case.Value)
                            {
                                this.active_submesh = @case.SubMesh;
                                break;
                            }
                            break;
                        case SwitchedMeshProvider.Case.RelationType.GreaterThan:
                            if (parameter > @case.Value)
                            {
                                this.active_submesh = @case.SubMesh;
                                break;
                            }
                            break;
                        case SwitchedMeshProvider.Case.RelationType.GreaterThanEqual:
                            if (parameter >= @case.Value)
                            {
                                this.active_submesh = @case.SubMesh;
                            }
                            break;
                    }
                    if (this.active_submesh != null)
                    {
                        break;
                    }
                }
                MeshProvider meshProvider2 = this.active_submesh;
                // Example: the previous pick was A, the new pick is B, and B.UpdateMesh returns
                // false, so the result is true because the pick changed. If the pick stays A and A
                // returns false, the result is false; null before and null after also gives false.
                if (meshProvider2 == null || !meshProvider2.UpdateMesh(ref Q, dirty))
                {
                    result = (this.active_submesh != meshProvider);
                }
                else
                {
                    result = true;
                }
            }
            return result;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Releases nothing itself, including the sub-meshes held in cases.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
        }
        #endregion

        #region IDisposable Implementation
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
        #endregion
    }
}

namespace ModelAttachmentsDotNet
{
    public class ModelBase : ModelPart
    {
        #region Fields

        protected unsafe DentalConstruction.ModelAttachments.ModelBase* native;
        protected bool isupper;

        #endregion

        #region Methods

        /// <summary>
        /// Always false, and AddDependenciesToList adds nothing, so a model base never reports a
        /// dependency on any attachment.
        /// </summary>
        public override bool DependsOn(Attachment attachment)
        {
            return false;
        }
        public override void AddDependenciesToList(List<Attachment> list)
        {
        }

        public unsafe DentalConstruction.ModelAttachments.ModelBase* get_native()
        {
            return this.native;
        }

        #endregion

        #region Properties
        public bool UpperJaw
        {
            get
            {
                return this.isupper;
            }
        }
        /// <summary>
        /// Both properties derive from the same flag, so exactly one of UpperJaw and LowerJaw is
        /// true.
        /// </summary>
        public bool LowerJaw
        {
            get
            {
                return !this.isupper;
            }
        }

        #endregion
    }
}

namespace ModelAttachmentsDotNet
{
	public abstract class Attachment : IAttachmentScope
	{
		#region Constructors

		public Attachment(IModelAttachmentManager manager)
		{
			this.manager = manager;
		}

		#endregion

		#region Fields

		protected IModelAttachmentManager manager;

		protected Matrix4 matrix;

		#endregion

		#region Properties

		public abstract bool InitiallyOnUpperJaw
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get;
		}

		/// <summary>
		/// Multiplies matrix by the manager's current PostAlignmentTransform, with matrix as the
		/// left operand. It is recomputed on every read, so later alignment changes show up without
		/// touching matrix; a null manager throws here.
		/// </summary>
		public virtual Matrix4 Matrix
		{
			get
			{
				Matrix4 postAlignmentTransform = this.manager.PostAlignmentTransform;
				Matrix4 result = this.matrix * postAlignmentTransform;
				GC.KeepAlive(this);
				return result;
			}
		}

		/// <summary>
		/// Returns the instance itself, and subclasses may override it.
		/// </summary>
		public virtual Attachment TheAttachment
		{
			get
			{
				return this;
			}
		}

		#endregion
	}
}
namespace ModelAttachmentsDotNet
{
	public abstract class Component : ModelPart
	{
		#region Fields

		protected IModelAttachmentManager manager;
		protected MeshProvider meshprovider;
		protected unsafe DentalConstruction.ModelAttachments.Component* native;

		#endregion

		#region Methods

		public unsafe DentalConstruction.ModelAttachments.Component* get_native()
		{
			return this.native;
		}
		#endregion
	}
}
