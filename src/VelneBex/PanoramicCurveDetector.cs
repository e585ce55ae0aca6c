/*
 * An empty class: it declares no fields, methods or behavior.
 */
namespace VelneBex
{
    public class PanoramicCurveDetector
    {
    }
}
