using System;

namespace VelneBex
{
    /// <summary>
    /// A sphere marker (Viewer.AddSphereMarker): an icosphere mesh of Radius around Position. With
    /// RadiusRelativeToView the radius is meant relative to the view, which the renderer applies.
    /// </summary>
    [Serializable]
    public class SphereObject : ViewerObject
    {
        private double m_Radius;
        private bool m_RadiusRelativeToView;

        public unsafe SphereObject(Viewer viewer, Vec3 position, double radius, bool radiusRelativeToView) : base(viewer)
        {
            m_Radius = radius;
            m_RadiusRelativeToView = radiusRelativeToView;
            MelsaRen.IMesh* mesh = GetMesh();
            if (mesh != null)
            {
                Module1.Mesh_InitSphere(mesh, (float)radius, 2);
            }
            MatrixToWorld = Matrix4.Translation(position);
        }

        public Vec3 Position
        {
            get { return MatrixToWorld.Mult(Vec3.Zero); }
        }

        public double Radius
        {
            get { return m_Radius; }
        }

        public bool RadiusRelativeToView
        {
            get { return m_RadiusRelativeToView; }
        }
    }

    /// <summary>
    /// A cylinder marker (Viewer.AddCylinderMarker): a closed cylinder of Radius standing on
    /// Position and reaching Height along Axis, in world coordinates.
    /// </summary>
    [Serializable]
    public class CylinderObject : ViewerObject
    {
        private Vec3 m_Position;
        private double m_Radius;
        private Vec3 m_Axis;
        private double m_Height;
        private bool m_SizeRelativeToView;

        public unsafe CylinderObject(Viewer viewer, Vec3 position, double radius, Vec3 axis, double height, bool sizeRelativeToView) : base(viewer)
        {
            m_Position = position;
            m_Radius = radius;
            m_Axis = axis;
            m_Height = height;
            m_SizeRelativeToView = sizeRelativeToView;
            MelsaRen.IMesh* mesh = GetMesh();
            if (mesh != null)
            {
                Module1.Mesh_InitCylinder(mesh, position, axis, radius, height, 32);
            }
        }

        public Vec3 Position { get { return m_Position; } }
        public double Radius { get { return m_Radius; } }
        public Vec3 Axis { get { return m_Axis; } }
        public double Height { get { return m_Height; } }
        public bool SizeRelativeToView { get { return m_SizeRelativeToView; } }
    }

    /// <summary>
    /// A box marker (Viewer.AddBoxMarker) showing Box: the standard box (-1..1 on each axis) as its
    /// mesh, placed by Box.MatrixFromStandardBox as its MatrixToWorld.
    /// </summary>
    [Serializable]
    public class BoxObject : ViewerObject
    {
        private OBox3 m_Box = OBox3.EmptyBox;

        public unsafe BoxObject(Viewer viewer) : base(viewer)
        {
            MelsaRen.IMesh* mesh = GetMesh();
            if (mesh != null)
            {
                Module1.Mesh_InitCuboid(mesh, 2, 2, 2, 1, 1, 1);
            }
        }

        public OBox3 Box
        {
            get { return m_Box; }
            set
            {
                m_Box = value;
                MatrixToWorld = value.MatrixFromStandardBox;
            }
        }
    }

    /// <summary>
    /// A text marker that labels CaptionObject (Viewer.AddCaptionTextMarker).
    /// </summary>
    [Serializable]
    public class CaptionTextObject : TextObject
    {
        private ViewerObject m_CaptionObject;

        public CaptionTextObject(Viewer viewer, ViewerObject captionObject, string text, double fontSize) : base(viewer, text, fontSize)
        {
            m_CaptionObject = captionObject;
        }

        public ViewerObject CaptionObject
        {
            get { return m_CaptionObject; }
        }
    }

    /// <summary>
    /// A text marker that labels Arrow (Viewer.AddArrowTextMarker), its anchor at the arrow's start.
    /// </summary>
    [Serializable]
    public class ArrowTextObject : TextObject
    {
        private ArrowObject m_Arrow;

        public ArrowTextObject(Viewer viewer, ArrowObject arrow, string text, double fontSize) : base(viewer, text, fontSize)
        {
            m_Arrow = arrow;
            Location = arrow.Start;
        }

        public ArrowObject Arrow
        {
            get { return m_Arrow; }
        }
    }
}
