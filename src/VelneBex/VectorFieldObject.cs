/*
 * Disposal of a vector field viewer object: aoyh runs in both the disposing and finalizing paths,
 * and base disposal follows even if it throws.
 */
namespace VelneBex;

using System;

[Serializable]
public partial class VectorFieldObject : ViewerObject
{
    protected override void Dispose(bool disposing)
    {
        if (disposing)
        {
            try
            {
                aoyh();
            }
            finally
            {
                base.Dispose(true);
            }
        }
        else
        {
            try
            {
                aoyh();
            }
            finally
            {
                base.Dispose(false);
            }
        }
    }
}
