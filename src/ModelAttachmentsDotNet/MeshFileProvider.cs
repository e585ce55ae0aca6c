/*
 * Holds a mesh as a native pointer, together with native original coordinates and a vertex count,
 * plus selection entries that pair a feature label with an invert flag and optional transforms.
 * GetMesh returns the stored pointer as it is. Dispose and the private Destroy both go through
 * ReleaseNative, and Dispose then suppresses finalization.
 */
using MelsaRen;
using VelneBex;
using System;
using System.Collections.Generic;

namespace ModelAttachmentsDotNet
{
	public partial class MeshFileProvider : MeshProvider, IDisposable
	{
		public class Select
		{
			private FeatureLabel label;

			private bool invert;

			private IAffineTransform[] transforms;

			public Select(FeatureLabel label, bool invert, IAffineTransform[] transforms)
			{
				this.label = label;
				this.invert = invert;
				this.transforms = transforms;
			}

			/// <summary>
			/// The mask is always the label's full integer value, whatever invert says.
			/// </summary>
			public int GetLabelMask()
			{
				return (int)label;
			}

			/// <summary>
			/// For example, a label whose integer is 4 gives value 4, or 0 when inverted, while the
			/// mask stays 4.
			/// </summary>
			public int GetLabelValue()
			{
				int num;
				if (!invert)
				{
					num = (int)label;
				}
				else
				{
					num = 0;
				}
				return num;
			}

			/// <summary>
			/// The result is a fresh sorted set on each call, so names shared by several transforms
			/// appear once. Null transforms give an empty set.
			/// </summary>
			public SortedSet<string> GetDependencies()
			{
				SortedSet<string> sortedSet = new SortedSet<string>();
				if (transforms != null)
				{
					IAffineTransform[] array = transforms;
					for (int i = 0; i < array.Length; i++)
					{
						IAffineTransform affineTransform = array[i];
						sortedSet.UnionWith(affineTransform.GetDependencies());
					}
				}
				return sortedSet;
			}
		}

		private Select[] seltransforms;

		private unsafe IMesh* mesh;

		private int numvertices;

		private unsafe mi* origcoords;

		private void Destroy()
		{
			ReleaseNative();
		}

		public override unsafe IMesh* GetMesh()
		{
			return mesh;
		}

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
