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
    /// A point set whose points the user drags (EditObjectDrag); with DragOnMeshOnly a dragged
    /// point goes onto the meshes of the other objects of the scene.
    /// </summary>
    public unsafe struct PointEditObject
    {
        internal CanvasObject m_Canvas;
        internal byte m_DragOnMeshOnly;
        /// <summary>
        /// The point a press grabbed (-1: none) and its world position minus the mouse ray's point
        /// on the plane through it that faces the camera, at the press.
        /// </summary>
        internal int m_DragVertex;
        internal Vec3 m_DragOffset;

        public static PointEditObject* Create(IMesh* points, float defaultPointRadius)
        {
            PointEditObject* obj = (PointEditObject*)Module1.@new((ulong)sizeof(PointEditObject));
            *obj = default(PointEditObject);
            obj->m_Canvas.InitCanvas(points, defaultPointRadius);
            obj->m_Canvas.m_Object3D.m_Kind = Object3DKind.PointEdit;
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
            obj->m_Object3D.m_Kind = Object3DKind.DirectionEdit;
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
        /// <summary>
        /// At the press: the world direction from the centre to the mouse ray's point on the plane
        /// through the centre normal to the axis, and the angle.
        /// </summary>
        internal Vec3 m_DragStartDirection;
        internal float m_DragStartAngle;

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

    /// <summary>
    /// The drags of the edit objects under the mouse ray of the viewer (Module1.Viewer_MouseRay
    /// at the mouse position the viewer last took): the press keeps what the steps need, each
    /// step moves the grabbed element to follow the mouse. Positions are turned between the
    /// object's coordinates and the world by the object's transformation.
    /// </summary>
    public static unsafe class EditObjectDrag
    {
        /// <summary>
        /// Grabs point vertex of the point set (-1 or an index outside the points: none).
        /// </summary>
        public static void BeginPointDrag(PointEditObject* obj, Viewer* v, int vertex)
        {
            obj->m_DragVertex = vertex;
            CVertex* grabbed = obj->m_Canvas.m_Object3D.m_Mesh->GetVertex(vertex);
            if (grabbed != null)
            {
                Vec3 position = Module1.Object3D_GetMatrix4((Object3D*)obj).Mult(grabbed->GetPosition());
                obj->m_DragOffset = position - OnViewPlane(v, position);
            }
        }

        /// <summary>
        /// Moves the grabbed point with the mouse in the plane through it that faces the camera;
        /// with DragOnMeshOnly to where the mouse ray first hits the mesh of one of the scene's
        /// objects (null entries stand for none), and nowhere while it hits none.
        /// </summary>
        public static void PointDragStep(PointEditObject* obj, Viewer* v, Object3D*[] scene)
        {
            CVertex* grabbed = obj->m_Canvas.m_Object3D.m_Mesh->GetVertex(obj->m_DragVertex);
            if (grabbed == null)
            {
                return;
            }
            Matrix4 toWorld = Module1.Object3D_GetMatrix4((Object3D*)obj);
            Vec3 position = Vec3.NaN;
            if (obj->GetDragOnMeshOnly())
            {
                Ray ray = MouseRay(v);
                double nearest = double.MaxValue;
                MeshHit hit;
                foreach (Object3D* other in scene)
                {
                    if (Module1.Object3D_FindRayIntersection(other, ray, 0.0, nearest, 0, 0, &hit))
                    {
                        nearest = hit.Distance;
                        position = hit.Location;
                    }
                }
                if (position.isNaN_Or_Infinity)
                {
                    return;
                }
            }
            else
            {
                position = OnViewPlane(v, toWorld.Mult(grabbed->GetPosition())) + obj->m_DragOffset;
            }
            grabbed->SetPosition(toWorld.Inverse().Mult(position));
        }

        /// <summary>
        /// Turns the arrow about its origin toward the mouse ray's point on the plane through its
        /// tip that faces the camera, so that on screen its tip points at the mouse; the direction
        /// becomes a unit vector.
        /// </summary>
        public static void DirectionDragStep(DirectionEditObject* obj, Viewer* v)
        {
            Matrix4 toWorld = Module1.Object3D_GetMatrix4((Object3D*)obj);
            Vec3 origin = toWorld.Mult(obj->m_Origin);
            Vec3 tip = toWorld.Mult(obj->m_Origin + obj->m_Direction.GetNormalized() * obj->m_ArrowLength);
            obj->m_Direction = toWorld.Inverse().MultDirMatrix(OnViewPlane(v, tip) - origin).GetNormalized();
        }

        public static void BeginAngleDrag(AngleEditObject* obj, Viewer* v)
        {
            obj->m_DragStartDirection = AngleDirection(obj, v);
            obj->m_DragStartAngle = obj->m_Angle;
        }

        /// <summary>
        /// The angle at the press plus the angle about the axis from the direction at the press to
        /// the direction now; it stays while the plane is seen edge-on.
        /// </summary>
        public static void AngleDragStep(AngleEditObject* obj, Viewer* v)
        {
            Vec3 axis = Module1.Object3D_GetMatrix4((Object3D*)obj).MultDirMatrix(obj->m_RotationAxis).GetNormalized();
            Vec3 start = obj->m_DragStartDirection;
            Vec3 now = AngleDirection(obj, v);
            if (!(now - start).isNaN_Or_Infinity)
            {
                obj->m_Angle = (float)(obj->m_DragStartAngle + System.Math.Atan2(axis.Dot(start.Cross(now)), start.Dot(now)));
            }
        }

        /// <summary>
        /// The world direction from the centre to the mouse ray's point on the plane through the
        /// centre normal to the axis.
        /// </summary>
        static Vec3 AngleDirection(AngleEditObject* obj, Viewer* v)
        {
            Matrix4 toWorld = Module1.Object3D_GetMatrix4((Object3D*)obj);
            Vec3 center = toWorld.Mult(obj->m_Center);
            return OnPlane(MouseRay(v), toWorld.MultDirMatrix(obj->m_RotationAxis), center) - center;
        }

        static Ray MouseRay(Viewer* v)
        {
            return Module1.Viewer_MouseRay(v, v->m_MouseX, v->m_MouseY);
        }

        /// <summary>
        /// The mouse ray's point on the plane through point that faces the camera.
        /// </summary>
        static Vec3 OnViewPlane(Viewer* v, Vec3 point)
        {
            float* d = stackalloc float[3];
            Module1.CameraObject_GetViewDirection(v->m_pCamera, d);
            return OnPlane(MouseRay(v), new Vec3(d[0], d[1], d[2]), point);
        }

        /// <summary>
        /// The point of the ray's line on the plane through point with normal.
        /// </summary>
        static Vec3 OnPlane(Ray ray, Vec3 normal, Vec3 point)
        {
            return ray.Origin + ray.Direction * (normal.Dot(point - ray.Origin) / normal.Dot(ray.Direction));
        }
    }
}
