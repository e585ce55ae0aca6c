using VelneBex;

namespace MelsaRen
{
    /// <summary>
    /// The native point set: an Object3D (first field, so the object's Object3D* is also its
    /// CanvasObject*) whose mesh vertices are the points, each drawn with its own radius.
    /// </summary>
    public unsafe struct CanvasObject
    {
        internal Object3D m_Object3D;
        internal float* m_PointRadii;
        internal int m_PointRadiusCount;
        internal float m_DefaultPointRadius;

        internal void InitCanvas(IMesh* mesh, float defaultPointRadius)
        {
            Object3D* basePart = Object3D.Create(mesh);
            m_Object3D = *basePart;
            Module1.delete(basePart, (ulong)sizeof(Object3D));
            m_DefaultPointRadius = defaultPointRadius;
        }

        /// <summary>
        /// The radius of point index: its own one once set, the default radius otherwise.
        /// </summary>
        public float GetPointRadius(int index)
        {
            return (index >= 0 && index < m_PointRadiusCount) ? m_PointRadii[index] : m_DefaultPointRadius;
        }

        /// <summary>
        /// Gives the points first..last the radius; first -1 means every point (and the default
        /// for points added later), last -1 means first alone. Indices past the mesh's vertices
        /// are ignored.
        /// </summary>
        public void SetPointRadius(float radius, int first, int last)
        {
            int count = (m_Object3D.m_Mesh != null) ? m_Object3D.m_Mesh->GetVertexCount() : 0;
            if (first < 0)
            {
                m_DefaultPointRadius = radius;
                first = 0;
                last = count - 1;
            }
            else if (last < 0)
            {
                last = first;
            }
            last = System.Math.Min(last, count - 1);
            if (last < first)
            {
                return;
            }
            if (m_PointRadiusCount < count)
            {
                float* radii = (float*)Module1.@new((ulong)(count * sizeof(float)));
                for (int i = 0; i < count; i++)
                {
                    radii[i] = (i < m_PointRadiusCount) ? m_PointRadii[i] : m_DefaultPointRadius;
                }
                if (m_PointRadii != null)
                {
                    Module1.delete(m_PointRadii, (ulong)(m_PointRadiusCount * sizeof(float)));
                }
                m_PointRadii = radii;
                m_PointRadiusCount = count;
            }
            for (int i = first; i <= last; i++)
            {
                m_PointRadii[i] = radius;
            }
        }

        internal void FreeRadii()
        {
            if (m_PointRadii != null)
            {
                Module1.delete(m_PointRadii, (ulong)(m_PointRadiusCount * sizeof(float)));
            }
            m_PointRadii = null;
            m_PointRadiusCount = 0;
        }
    }

    /// <summary>
    /// A point set whose points the user drags; with DragOnMeshOnly a dragged point stays on the
    /// surface of the mesh it was placed on.
    /// </summary>
    public unsafe struct PointEditObject
    {
        internal CanvasObject m_Canvas;
        internal byte m_DragOnMeshOnly;

        public static PointEditObject* Create(IMesh* points, float defaultPointRadius)
        {
            PointEditObject* obj = (PointEditObject*)Module1.@new((ulong)sizeof(PointEditObject));
            *obj = default(PointEditObject);
            obj->m_Canvas.InitCanvas(points, defaultPointRadius);
            return obj;
        }

        public bool GetDragOnMeshOnly()
        {
            return m_DragOnMeshOnly != 0;
        }

        public void SetDragOnMeshOnly(bool value)
        {
            m_DragOnMeshOnly = (byte)(value ? 1 : 0);
        }
    }

    /// <summary>
    /// An arrow from Origin along Direction that the user turns: its length, shaft thickness and
    /// the aperture of the cone it may be turned in (0: free).
    /// </summary>
    public unsafe struct DirectionEditObject
    {
        internal Object3D m_Object3D;
        internal Vec3 m_Origin;
        internal Vec3 m_Direction;
        internal float m_ConeAperture;
        internal float m_ArrowLength;
        internal float m_ArrowThickness;

        public static DirectionEditObject* Create(Vec3 origin, Vec3 direction, float arrowLength)
        {
            DirectionEditObject* obj = (DirectionEditObject*)Module1.@new((ulong)sizeof(DirectionEditObject));
            *obj = default(DirectionEditObject);
            Object3D* basePart = Object3D.Create(null);
            obj->m_Object3D = *basePart;
            Module1.delete(basePart, (ulong)sizeof(Object3D));
            obj->m_Origin = origin;
            obj->m_Direction = direction;
            obj->m_ArrowLength = arrowLength;
            obj->m_ArrowThickness = arrowLength * 0.02f;
            return obj;
        }
    }

    /// <summary>
    /// A rotation shown around an axis through Center: the user turns the angle (radians).
    /// </summary>
    public unsafe struct AngleEditObject
    {
        internal Object3D m_Object3D;
        internal Vec3 m_Center;
        internal Vec3 m_RotationAxis;
        internal float m_Angle;

        public static AngleEditObject* Create(Vec3 center, Vec3 rotationAxis, float angle)
        {
            AngleEditObject* obj = (AngleEditObject*)Module1.@new((ulong)sizeof(AngleEditObject));
            *obj = default(AngleEditObject);
            Object3D* basePart = Object3D.Create(null);
            obj->m_Object3D = *basePart;
            Module1.delete(basePart, (ulong)sizeof(Object3D));
            obj->m_Center = center;
            obj->m_RotationAxis = rotationAxis.GetNormalized();
            obj->m_Angle = angle;
            return obj;
        }
    }
}
