/*
 * Mesh provider with separate front and back settings, each made of an extrusion, an extend-to
 * name, a cap, a fail extrusion and a fail cap, plus a projection epsilon. It also holds a native
 * mesh pointer, a native point buffer and a point count. GetMesh returns the stored pointer.
 * Dispose and the private Destroy both go through ReleaseNative.
 */
using MelsaRen;
using VelneBex;
using System;

namespace ModelAttachmentsDotNet
{
	public partial class ProfileProvider : MeshProvider, IDisposable
	{
		/// <summary>
		/// Each property below only stores or returns its field, with no range check and no mesh
		/// rebuild, so a change takes effect only when other code reads the fields.
		/// </summary>
		private float _frontExtrusion;

		private string _frontExtendTo;

		private int _frontCap;

		private float _frontFailExtrusion;

		private int _frontFailCap;

		private float _backExtrusion;

		private string _backExtendTo;

		private int _backCap;

		private float _backFailExtrusion;

		private int _backFailCap;

		private float _projectionEpsilon;

		/// <summary>
		/// Returned unchanged by GetMesh, so callers receive this raw pointer.
		/// </summary>
		private unsafe IMesh* mesh;

		private unsafe mi* points;

		private int numpoints;

		public float FrontExtrusion
		{
			get
			{
				return _frontExtrusion;
			}
			set
			{
				_frontExtrusion = value;
			}
		}

		public string FrontExtendTo
		{
			get
			{
				return _frontExtendTo;
			}
			set
			{
				_frontExtendTo = value;
			}
		}

		public int FrontCap
		{
			get
			{
				return _frontCap;
			}
			set
			{
				_frontCap = value;
			}
		}

		public float FrontFailExtrusion
		{
			get
			{
				return _frontFailExtrusion;
			}
			set
			{
				_frontFailExtrusion = value;
			}
		}

		public int FrontFailCap
		{
			get
			{
				return _frontFailCap;
			}
			set
			{
				_frontFailCap = value;
			}
		}

		public float BackExtrusion
		{
			get
			{
				return _backExtrusion;
			}
			set
			{
				_backExtrusion = value;
			}
		}

		public string BackExtendTo
		{
			get
			{
				return _backExtendTo;
			}
			set
			{
				_backExtendTo = value;
			}
		}

		public int BackCap
		{
			get
			{
				return _backCap;
			}
			set
			{
				_backCap = value;
			}
		}

		public float BackFailExtrusion
		{
			get
			{
				return _backFailExtrusion;
			}
			set
			{
				_backFailExtrusion = value;
			}
		}

		public int BackFailCap
		{
			get
			{
				return _backFailCap;
			}
			set
			{
				_backFailCap = value;
			}
		}

		public float ProjectionEpsilon
		{
			get
			{
				return _projectionEpsilon;
			}
			set
			{
				_projectionEpsilon = value;
			}
		}

		private void Destroy()
		{
			ReleaseNative();
		}

		public override unsafe IMesh* GetMesh()
		{
			return mesh;
		}

		/// <summary>
		/// The disposing flag is ignored, so both paths release the same way.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			ReleaseNative();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
			GC.KeepAlive(this);
		}
	}
}
