using System;
using MelsaRen;
using VelneBex;
using VelneBex.Animation;
using Xunit;

namespace VelneBex.Tests
{
    /// <summary>
    /// The core behind the host check: no Viewer can be created here, so the objects have none.
    /// </summary>
    public unsafe class CoreTests
    {
        static ViewerObject Cube(float size)
        {
            var obj = new ViewerObject(null, (Object3D*)null, false);
            Module1.Mesh_InitCuboid(obj.GetMesh(), size, size, size, 1, 1, 1);
            return obj;
        }

        [Fact]
        public void TheViewerRefusesThisHost()
        {
            var e = Assert.Throws<TypeInitializationException>(() => new Viewer());
            Assert.Equal(typeof(Viewer), Type.GetType(e.TypeName + ", VelneBex"));
        }

        [Fact]
        public void ObjectBoxCentreAndTransform()
        {
            var obj = Cube(2);
            Assert.Equal(8, obj.VertexCount);
            Assert.Equal(12, obj.TriangleCount);
            ABox3 box = obj.BoundingBox;
            Assert.Equal(2.0, box.Max.x - box.Min.x, 6);
            Vec3 centre = obj.GetCenter();
            obj.Transform(Matrix4.Translation(new Vec3(10, 0, -3)));
            Assert.True(obj.GetCenter().isAlmostEqual(centre + new Vec3(10, 0, -3)));
            Assert.Equal(box.Min.x + 10, obj.BoundingBox.Min.x, 6);
            // The hash of the moved vertices is not the hash of the mesh as stored.
            Assert.False(obj.GetMeshGeometryHashWithMatrix(false).IsGeometryOnlyEqual(obj.GetMeshGeometryHashWithMatrix(true)));
            // Transform applies after the current matrix: a turn now moves the moved box.
            obj.Transform(Matrix4.TransformationToCoordinateSystem(Vec3.AxisY, -Vec3.AxisX, Vec3.AxisZ, Vec3.Zero));
            Assert.True(obj.GetCenter().isAlmostEqual(new Vec3(-centre.y, centre.x + 10, centre.z - 3)));
            obj.Dispose();
        }

        [Fact]
        public void MeshMetadataAndChangeNumbers()
        {
            var obj = Cube(1);
            Assert.Null(obj.GetMeshData_Int("count"));
            obj.SetMeshData_Int("count", 42);
            Assert.Equal(42, obj.GetMeshData_Int("count"));
            obj.SetMeshData_Int("count", null);
            Assert.Null(obj.GetMeshData_Int("count"));

            // What ProcessMeshChangedEvents compares: one position change, one new number.
            int position = obj.LastMeshChangedNumber_PositionData, index = obj.LastMeshChangedNumber_IndexData;
            var before = new ViewerObjectChangeNumbers(obj);
            obj.GetMesh()->GetVertex(0)->SetPosition(new Vec3(5, 5, 5));
            Assert.NotEqual(position, obj.LastMeshChangedNumber_PositionData);
            Assert.Equal(index, obj.LastMeshChangedNumber_IndexData);
            Assert.True(before != obj);
            Assert.True(new ViewerObjectChangeNumbers(obj) == obj);
            obj.Dispose();
        }

        [Fact]
        public void ViewerObjectTypeNameReadsBackAsTheSameType()
        {
            var type = ViewerObjectType.Tooth | ViewerObjectType.Pontic;
            Assert.Equal(type, ViewerObject.ViewerObjectTypeFromString(ViewerObject.ViewerObjectTypeToString(type)));
        }

        [Fact]
        public void ViewerObjectSerializesWithoutItsEventSubscribers()
        {
            var obj = Cube(1);
            var form = new System.Windows.Forms.Form();
            obj.OnRestartAfterDeserialization += () => form.Text = "restarted";
            var stream = new System.IO.MemoryStream();
            new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Serialize(stream, obj);
            stream.Position = 0;
            var copy = (ViewerObject)new System.Runtime.Serialization.Formatters.Binary.BinaryFormatter().Deserialize(stream);
            copy.InvokeOnRestartAfterDeserialization();
            Assert.Equal("", form.Text);
            form.Dispose();
            obj.Dispose();
        }

        [Fact]
        public void TrackInterpolatesBetweenTwoFrames()
        {
            var track = new Track();
            track.Append(new ViewerFrame(0, Matrix4.Translation(Vec3.Zero), 1.0));
            track.Append(new ViewerFrame(100, Matrix4.Translation(new Vec3(10, 0, 0)), 3.0));
            var mid = (ViewerFrame)track.FrameAt(50);
            Assert.Equal(5.0, mid.viewMatrix[12], 6);
            Assert.Equal(2.0, mid.zoom, 6);
            var end = (ViewerFrame)track.FrameAt(200);
            Assert.Equal(10.0, end.viewMatrix[12], 6);
            Assert.True(track.IsOver(100));
            Assert.False(track.InRange(100));
        }
    }
}
