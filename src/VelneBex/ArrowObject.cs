using System;

namespace VelneBex
{
	[Serializable]
	public partial class ArrowObject : ViewerObject
	{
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
