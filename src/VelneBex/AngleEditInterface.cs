using System;

namespace VelneBex
{
    /// <summary>
    /// A rotation angle that the user turns around an axis through a centre.
    /// </summary>
    [Serializable]
    public class AngleEditInterface : BasicEditInterface
    {
        /// <summary>
        /// angle in radians; the axis is stored normalized. Added to the viewer.
        /// </summary>
        public unsafe AngleEditInterface(Viewer viewer, Vec3 center, Vec3 rotationAxis, float angle)
            : base(viewer, (MelsaRen.Object3D*)MelsaRen.AngleEditObject.Create(center, rotationAxis, angle))
        {
        }

        /// <summary>
        /// The press keeps the angle and where the mouse is about the axis.
        /// </summary>
        protected override unsafe void HandleDragStart(ObjectPartInfo part)
        {
            MelsaRen.EditObjectDrag.BeginAngleDrag((MelsaRen.AngleEditObject*)___GetObject3DPointer(), Viewer.getViewerNative());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The angle follows the mouse about the rotation axis.
        /// </summary>
        protected override unsafe void HandleDragStep()
        {
            MelsaRen.EditObjectDrag.AngleDragStep((MelsaRen.AngleEditObject*)___GetObject3DPointer(), Viewer.getViewerNative());
            GC.KeepAlive(this);
        }

        /// <summary>
        /// Radians.
        /// </summary>
        public unsafe float GetAngle()
        {
            MelsaRen.AngleEditObject* native = (MelsaRen.AngleEditObject*)___GetObject3DPointer();
            float angle = (native != null) ? native->m_Angle : 0f;
            GC.KeepAlive(this);
            return angle;
        }

        /// <summary>
        /// Turns the axis the angle is measured around; the angle stays.
        /// </summary>
        public unsafe void ChangeRotationAxis(Vec3 rotationAxis)
        {
            MelsaRen.AngleEditObject* native = (MelsaRen.AngleEditObject*)___GetObject3DPointer();
            if (native != null)
            {
                native->m_RotationAxis = rotationAxis.GetNormalized();
            }
            GC.KeepAlive(this);
        }
    }
}
