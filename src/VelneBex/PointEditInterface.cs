using System;
using System.Collections.Generic;
using MelsaRen;

namespace VelneBex
{
    /// <summary>
    /// Points shown as spheres that the user drags: the vertices of the object's own mesh, held by
    /// a native point edit object (each point with its own radius, optionally dragged on meshes
    /// only).
    /// </summary>
    [Serializable]
    public class PointEditInterface : BasicEditInterface
    {
        /// <summary>
        /// The points, each with pointRadius; added to the viewer.
        /// </summary>
        public unsafe PointEditInterface(Viewer viewer, Vec3[] points, float pointRadius)
            : base(viewer, (Object3D*)PointEditObject.Create(create_point_mesh(points), pointRadius))
        {
        }

        private static unsafe IMesh* create_point_mesh(Vec3[] points)
        {
            IMesh* mesh = Module1.CreateMesh();
            foreach (Vec3 p in points)
            {
                mesh->AddVertex(p);
            }
            return mesh;
        }

        /// <summary>
        /// The native object goes with the base object; its point radii are freed here first.
        /// </summary>
        protected override unsafe void Dispose(bool disposing)
        {
            CanvasObject* canvas = (CanvasObject*)___GetObject3DPointer();
            if (canvas != null)
            {
                canvas->FreeRadii();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The press grabs the point under the mouse.
        /// </summary>
        protected override unsafe void HandleDragStart(ObjectPartInfo part)
        {
            EditObjectDrag.BeginPointDrag((PointEditObject*)___GetObject3DPointer(), Viewer.getViewerNative(), (part != null) ? part.VertexID : -1);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The grabbed point follows the mouse; with DragOnMeshOnly onto the meshes of the
        /// viewer's other objects.
        /// </summary>
        protected override unsafe void HandleDragStep()
        {
            List<ViewerObject> objects = Viewer.ViewerObjects;
            Object3D*[] scene = new Object3D*[objects.Count];
            for (int i = 0; i < scene.Length; i++)
            {
                if (objects[i] != this)
                {
                    scene[i] = objects[i].___GetObject3DPointer();
                }
            }
            EditObjectDrag.PointDragStep((PointEditObject*)___GetObject3DPointer(), Viewer.getViewerNative(), scene);
            GC.KeepAlive(this);
        }

        /// <summary>
        /// The points where they are now, in their order.
        /// </summary>
        public unsafe Vec3[] Points
        {
            get
            {
                IMesh* mesh = GetMesh();
                Vec3[] points = new Vec3[(mesh != null) ? mesh->GetVertexCount() : 0];
                for (int i = 0; i < points.Length; i++)
                {
                    points[i] = mesh->GetVertex(i)->GetPosition();
                }
                GC.KeepAlive(this);
                return points;
            }
        }
    }
}
