using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class ViewerObjectEngineTests
    {
        [Fact]
        public void NewTypedMeshIsEmpty()
        {
            IMesh* m = ObjectManager.create_new_typed_mesh();
            Assert.True(m != null && m->GetVertexCount() == 0 && m->GetTriangleCount() == 0);
            IMesh.Delete(m);
        }

        [Fact]
        public void SharedMeshLivesUntilItsLastHolderDeletesIt()
        {
            IMesh* m = ObjectManager.create_new_typed_mesh();
            m->AddVertex(new Vec3(1, 2, 3));
            Object3D* a = Object3D.Create(m);
            Object3D* b = Object3D.Create(IMesh.AddOwner(m));
            Object3D.Delete(a);
            // b still holds the mesh: its content is intact and it can be changed.
            Assert.True(b->GetMesh() == m && m->GetVertexCount() == 1);
            m->AddVertex(new Vec3(4, 5, 6));
            Assert.Equal(new Vec3(4, 5, 6), m->GetVertex(1)->GetPosition());
            Object3D.Delete(b);
            Assert.True(IMesh.AddOwner(null) == null);
        }
    
        [Fact]
        public void NativeObjectFindsItsHolderThroughIdAndWeakReference()
        {
            Object3D* o = Object3D.Create(null);
            var holder = new object();
            Assert.True(Module1.GetObject3DViewerObjectID(o) == 0 && *o->GetViewerObjectReference() == 0);
            o->SetViewerObjectID(7);
            o->SetViewerObjectReference(new System.WeakReference(holder));
            var handle = System.Runtime.InteropServices.GCHandle.FromIntPtr(new System.IntPtr(*o->GetViewerObjectReference()));
            Assert.Same(holder, ((System.WeakReference)handle.Target).Target);
            Assert.Equal(7, Module1.GetObject3DViewerObjectID(o));
            o->SetViewerObjectReference(null);
            Assert.Equal(0L, *o->GetViewerObjectReference());
            Object3D.Delete(o);
        }
}
}
