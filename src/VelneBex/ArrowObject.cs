using System;

namespace VelneBex
{
	[Serializable]
	public partial class ArrowObject : ViewerObject
	{
		private LineSegment m_LineSegment;

		private double m_BodyRadiusToLengthRatio = 0.02;

		private double m_HeadRadiusToBodyRadiusRatio = 2.5;

		private double m_BodyHeadLengthRatio = 0.8;

		public ArrowObject(Viewer viewer, LineSegment lineSegment) : base(viewer)
		{
			m_LineSegment = lineSegment;
			UpdateArrowMesh();
		}

		/// <summary>
		/// Rebuilds the mesh from LineSegment and the ratios (in world coordinates).
		/// </summary>
		private unsafe void UpdateArrowMesh()
		{
			MelsaRen.IMesh* mesh = GetMesh();
			if (mesh != null)
			{
				Module1.Mesh_InitArrow(mesh, m_LineSegment.Start, m_LineSegment.End, m_BodyRadiusToLengthRatio, m_HeadRadiusToBodyRadiusRatio, m_BodyHeadLengthRatio);
				NotifyMeshChanged(false, true, true);
			}
		}

		/// <summary>
		/// The arrow runs from Start (its tail) to End (the tip of its head).
		/// </summary>
		public LineSegment LineSegment
		{
			get
			{
				return m_LineSegment;
			}
			set
			{
				m_LineSegment = value;
				UpdateArrowMesh();
			}
		}

		/// <summary>
		/// Radius of the body as a share of the arrow's length (default 0.02).
		/// </summary>
		public double BodyRadiusToLengthRatio
		{
			get
			{
				return m_BodyRadiusToLengthRatio;
			}
			set
			{
				m_BodyRadiusToLengthRatio = value;
				UpdateArrowMesh();
			}
		}

		/// <summary>
		/// Radius of the head's base as a multiple of the body radius (default 2.5).
		/// </summary>
		public double HeadRadiusToBodyRadiusRatio
		{
			get
			{
				return m_HeadRadiusToBodyRadiusRatio;
			}
			set
			{
				m_HeadRadiusToBodyRadiusRatio = value;
				UpdateArrowMesh();
			}
		}

		/// <summary>
		/// Length of the body as a share of the arrow's length, the head taking the rest (default 0.8).
		/// </summary>
		public double BodyHeadLengthRatio
		{
			get
			{
				return m_BodyHeadLengthRatio;
			}
			set
			{
				m_BodyHeadLengthRatio = value;
				UpdateArrowMesh();
			}
		}

		public Vec3 Start
		{
			get
			{
				LineSegment lineSegment = LineSegment;
				Vec3 start = lineSegment.Start;
				GC.KeepAlive(this);
				return start;
			}
			set
			{
				LineSegment lineSegment = new LineSegment(value, End);
				LineSegment = lineSegment;
				GC.KeepAlive(this);
			}
		}

		public Vec3 End
		{
			get
			{
				LineSegment lineSegment = LineSegment;
				Vec3 end = lineSegment.End;
				GC.KeepAlive(this);
				return end;
			}
			set
			{
				LineSegment lineSegment = new LineSegment(Start, value);
				LineSegment = lineSegment;
				GC.KeepAlive(this);
			}
		}

		public override ViewerObject CloneForSecondaryView(ISecondarySceneViewControl control)
		{
			LineSegment lineSegment = LineSegment;
			return new ArrowObject(control.GetViewer(), lineSegment);
		}
	}
}
