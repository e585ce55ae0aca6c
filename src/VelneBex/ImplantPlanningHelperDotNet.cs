/*
 * Viewer helpers: one blocks the caller while a temporary sphere marker grows at a point over a
 * given number of milliseconds and is then removed, and the other makes one viewer object use
 * another's mesh or clears it.
 */
namespace VelneBex
{
    public class ImplantPlanningHelperDotNet
    {
        public static void SphereAnimation(Viewer viewer, Vec3 point, uint animationLength, double maxRadius, System.Drawing.Color color)
        {
            // animationLength is unsigned, so this test only rejects zero, which would otherwise
            // be the divisor in the radius formula.
            if (viewer == null || point.isNaN_Or_Infinity || animationLength <= 0 || maxRadius <= 0)
                return;

            const double defaultSphereRadius = 0.009;

            ulong startTime = Time.TimeDotNet.MsecNow();

            SphereObject sphere = viewer.AddSphereMarker(point, defaultSphereRadius, color, true);
            // The marker is kept out of serialization and mouse picking; it is removed before the
            // method returns.
            sphere.SerializationDisabled = true;
            sphere.IsMouseCollider = MouseColliderState.Never;

            ulong now = Time.TimeDotNet.MsecNow();
            ulong endTime = animationLength + startTime;
            // If the clock has already passed endTime, the sphere is removed without growing.
            if (now < endTime)
            {
                while (sphere.Radius < maxRadius)
                {
                    viewer.EnforceDrawNow();
                    // Radius grows linearly with elapsed time on top of the starting radius, e.g.
                    // animationLength 1000 and maxRadius 0.1 give 500*0.1/1000 + 0.009 = 0.059 at
                    // 500 ms.
                    sphere.Radius = (now - startTime) * maxRadius / animationLength + defaultSphereRadius;

                    now = Time.TimeDotNet.MsecNow();
                    if (now >= endTime)
                        break;
                }
            }
            viewer.RemoveObject(sphere, true);
        }

        public static void SetSharedMesh(ViewerObject objectWithMasterMesh, ViewerObject objectWithSharedMesh)
        {
            if (objectWithSharedMesh == null)
                return;

            // With a master mesh the target shares that same mesh without deleting its previous
            // one; otherwise its mesh is set to null and the previous one is deleted.
            if (objectWithMasterMesh != null && objectWithMasterMesh.GetMesh() != null)
            {
                bool? deletePreviousMeshBeforeSetting = false;
                objectWithSharedMesh.SetMesh(objectWithMasterMesh.GetMesh(), false, deletePreviousMeshBeforeSetting);
            }
            else
            {
                bool? deletePreviousMeshBeforeSetting = true;
                objectWithSharedMesh.SetMesh(null, false, deletePreviousMeshBeforeSetting);
            }
        }
    }
}
