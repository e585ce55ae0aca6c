
/*
 * Declares a mesh class that has only an empty parameterless constructor.
 */
namespace VelneBex
{
    public class PanoramaMapMesh
    {
        public PanoramaMapMesh()
        {
        }
    }
}
