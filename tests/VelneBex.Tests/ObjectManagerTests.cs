using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class ObjectManagerTests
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
    }
}
