using System;
using System.Runtime.InteropServices;
using MelsaRen;
using VelneBex;
using Xunit;

namespace VelneBex.Tests
{
    public unsafe class CoreNativeTests
    {
        static NativeModule.ErrorMessageQueue Queue()
        {
            return (NativeModule.ErrorMessageQueue)GCHandle.FromIntPtr(new IntPtr(*NativeModule.GetLastErrorMessageQueue())).Target;
        }

        [Fact]
        public void ErrorsAreQueuedUntilClearedAndOnlyTheNewestAreKept()
        {
            NativeModule.ClearLastErrorMessageQueue(*NativeModule.GetLastErrorMessageQueue());
            NativeModule.Error(3, "first");
            Assert.Equal(3, Queue().Messages[0].Key);
            Assert.Equal("first", Queue().Messages[0].Value);
            for (int i = 0; i < NativeModule.ErrorMessageQueueCapacity + 10; i++)
                NativeModule.Error(0, "m" + i);
            Assert.Equal(NativeModule.ErrorMessageQueueCapacity, Queue().Messages.Count);
            Assert.Equal("m10", Queue().Messages[0].Value);
            NativeModule.ClearLastErrorMessageQueue(*NativeModule.GetLastErrorMessageQueue());
            Assert.Empty(Queue().Messages);
        }

        [Fact]
        public void ConfidentialityFlagsAreSetPerMeshAndCopiedOneWay()
        {
            IMesh* source = Module1.CreateMesh(), target = Module1.CreateMesh();
            try
            {
                Assert.False(NativeModule.IsOutputAsForgedMeshOnly(source) || NativeModule.IsSaveMeshToFileAllowCryptoOnly(source));
                Assert.False(NativeModule.IsOutputAsForgedMeshOnly(null));
                NativeModule.EnforceOutputAsForgedMeshOnly(source);
                source->SetMetaData_Int("IsConfidentialActivated", 1);
                source->SetMetaData_Int("IsConfidentialActivatedFlags", 0x420);
                Assert.True(NativeModule.IsOutputAsForgedMeshOnly(source));
                Assert.False(NativeModule.IsSaveMeshToFileAllowCryptoOnly(source));
                Assert.True(NativeModule.IsMeshForbiddenForLibraryUse(MelsaRen.mesh.io.MeshFileFormat.DeduceFromFile, source));

                NativeModule.EnforceSaveMeshToFileAllowCryptoOnly(target);
                Assert.Equal(0x420, NativeModule.CopyIsConfidentialActivatedFlags(target, source));
                Assert.Equal(1, target->GetMetaData_Int("IsConfidentialActivated"));
                Assert.True(NativeModule.IsOutputAsForgedMeshOnly(target));
                // Copying from a mesh without the flag does not lift it.
                Assert.True(NativeModule.IsSaveMeshToFileAllowCryptoOnly(target));
                Assert.Equal(0, NativeModule.CopyIsConfidentialActivatedFlags(source, null));
            }
            finally
            {
                IMesh.Delete(source);
                IMesh.Delete(target);
            }
        }
    }
}
