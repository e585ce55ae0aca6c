/*
 * Part info that hands a spline curve drawing interface to the base, cast to ViewerObject.
 */
namespace VelneBex;


internal class SplineCurveDrawingInterface_ForecastOnlyArgs_ObjectPartInfo
    : ObjectPartInfo
{
    public SplineCurveDrawingInterface_ForecastOnlyArgs_ObjectPartInfo(SplineCurveDrawingInterface itf)
        : base((ViewerObject)itf)
    {
    }
}
