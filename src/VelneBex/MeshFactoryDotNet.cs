/*
 * Static helpers around native mesh routines for ViewerObjects. Each Create function makes a fresh
 * native mesh with CreateMesh, initialises it with a Module1 Mesh_Init call, and wraps it in a new
 * ViewerObject (third argument true), unless an existing object is given to take the content over.
 * The processing functions pass meshobj.GetMesh() to the matching MeshFactory_ call, filling
 * rarely used parameters with fixed values, nulls, a dummy cancel token or a dummy progress
 * tracker. Some entries check for null objects or meshes and return -1, false or
 * RetVal.NullPointerError instead of calling native code.
 */
using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
  public partial class MeshFactoryDotNet
    {
      /// <summary>
      /// Single-bit values that combine into the mask returned through errorFlags by check_validity
      /// and passed in as onlyCheckForTheseFlags.
      /// </summary>
      [Flags]        public enum MeshErrorFlags
        {
            ERRFLAG_NOT_MANIFOLD = 1,
            ERRFLAG_NOT_COMPACT = 2,
            ERRFLAG_DEGENERATE_TRIANGLES = 4,
            ERRFLAG_FLIPPED_EDGE = 8,
            ERRFLAG_SELF_INTERSECTING = 16,
            ERRFLAG_BAD_SIGNED_DISTANCES = 32,
            ERRFLAG_INSIDE_OUT = 64
      }


        public delegate Vec3 evaluator(int index1, int index2);


      public static unsafe ViewerObject CreateSphere(Viewer viewer, float radius, int numsubdivisions)
        {
            MelsaRen.IMesh* mesh = Module1.CreateMesh();
            Module1.Mesh_InitSphere(mesh, radius, numsubdivisions);
            ViewerObject returnValue = new ViewerObject(viewer, mesh, true);
            return returnValue;
        }


      public static unsafe ViewerObject CreateCuboid(Viewer viewer, float width, float length, float height, int nWidthSubdivisions, int nLengthSubdivisions, int nHeightSubdivisions)
      {
          MelsaRen.IMesh* mesh = Module1.CreateMesh();
          Module1.Mesh_InitCuboid(mesh, width, length, height, nWidthSubdivisions, nLengthSubdivisions, nHeightSubdivisions);
          ViewerObject returnValue = new ViewerObject(viewer, mesh, true);
          return returnValue;
      }

      public static unsafe ViewerObject CreateDisk(Viewer viewer, float radius, int slicesAngular, int stacksRadius)
      {
          MelsaRen.IMesh* mesh = Module1.CreateMesh();
          // The last argument is always 0f here; callers cannot set it.
          Module1.Mesh_InitDisk(mesh, radius, slicesAngular, stacksRadius, (0f));
          ViewerObject returnValue = new ViewerObject(viewer, mesh, true);
          return returnValue;
      }

      public static unsafe ViewerObject CreateArrow(Viewer viewer, float tiplength, [MarshalAs(UnmanagedType.U1)] bool bidirectional)
      {
          MelsaRen.IMesh* mesh = Module1.CreateMesh();
          Module1.Mesh_InitArrowShaft(mesh, tiplength, bidirectional);
          ViewerObject returnValue = new ViewerObject(viewer, mesh, true);
          return returnValue;
      }

      public static ViewerObject CreatePlanePatch(Viewer viewer, [MarshalAs(UnmanagedType.U1)] bool center_is_0, ViewerObject obj_to_recycle_or_nullptr)
      {
          // Defaults to a 1 by 1 grid.
          return CreatePlanePatch(viewer, 1, 1, center_is_0, obj_to_recycle_or_nullptr);
      }


      /// <summary>
      /// A flat nx by ny grid (see Mesh_InitPlanePatch) as the content of obj_to_recycle_or_nullptr,
      /// or of a new object.
      /// </summary>
      public static unsafe ViewerObject CreatePlanePatch(Viewer viewer, int nx, int ny, [MarshalAs(UnmanagedType.U1)] bool center_is_0, ViewerObject obj_to_recycle_or_nullptr)
      {
          MelsaRen.IMesh* mesh = Module1.CreateMesh();
          Module1.Mesh_InitPlanePatch(mesh, nx, ny, center_is_0);
          if (obj_to_recycle_or_nullptr == null)
              return new ViewerObject(viewer, mesh, true);
          // The recycled object takes the content over (and announces the change); the
          // emptied carrier is freed.
          obj_to_recycle_or_nullptr.SetMeshContent(mesh, false);
          MelsaRen.IMesh.Delete(mesh);
          return obj_to_recycle_or_nullptr;
      }

      /// <summary>
      /// Gives vobj_to_receive_mesh__create_if_null (a new object of meshobj's viewer when null)
      /// meshobj's mesh itself, one more holder on it; its former mesh is deleted with
      /// deleteOldMesh. A null meshobj returns null.
      /// </summary>
      public static unsafe ViewerObject CreateSharedMesh(ViewerObject meshobj, ViewerObject vobj_to_receive_mesh__create_if_null, [MarshalAs(UnmanagedType.U1)] bool deleteOldMesh)
      {
          if (meshobj == null) return null;
          ViewerObject returnValue = vobj_to_receive_mesh__create_if_null;
          if (returnValue == null)
              return new ViewerObject(meshobj.Viewer, MelsaRen.IMesh.AddOwner(meshobj.GetMesh()), true);
          returnValue.SetMesh(MelsaRen.IMesh.AddOwner(meshobj.GetMesh()), false, deleteOldMesh);
          return returnValue;
      }

      public static ViewerObject CreateSharedMesh(ViewerObject meshobj, ViewerObject vobj_to_receive_mesh__create_if_null)
      {
          return CreateSharedMesh(meshobj, vobj_to_receive_mesh__create_if_null, false);
      }


          // -----------------------------------------------
      // procedures for mesh handling

      public static int Weld(ViewerObject meshobj, float maxWeldDistance, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels, int doNotRemoveTheseFeatureLabels, int onlyRemoveTheseFeatureLabels, [MarshalAs(UnmanagedType.U1)] bool removeOutWeldedVertices)
      {
          // This overload welds with onlyWeldBoundaryPoints set to true.
          return Weld(meshobj, true, maxWeldDistance, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels, doNotRemoveTheseFeatureLabels, onlyRemoveTheseFeatureLabels, removeOutWeldedVertices);
      }

      public static unsafe int Weld(ViewerObject meshobj, [MarshalAs(UnmanagedType.U1)] bool onlyWeldBoundaryPoints, float maxWeldDistance, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels, int doNotRemoveTheseFeatureLabels, int onlyRemoveTheseFeatureLabels, [MarshalAs(UnmanagedType.U1)] bool removeOutWeldedVertices)
      {
          // Null is passed for the parameter between the label masks and removeOutWeldedVertices;
          // the native return value is returned unchanged.
          int returnValue = Module1.MeshFactory_Weld(meshobj.GetMesh(), onlyWeldBoundaryPoints, maxWeldDistance, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels, doNotRemoveTheseFeatureLabels, onlyRemoveTheseFeatureLabels, null, removeOutWeldedVertices);
          return returnValue;
      }

      public static unsafe void MidPointSubdivisionConsistent(ViewerObject meshobj, float max_edge_length)
      {
          // Both integer parameters are fixed at 0 and the last argument at null.
          Module1.MeshFactory_MidPointSubdivisionConsistent(meshobj.GetMesh(), max_edge_length, 0, 0, null);
      }

      public static unsafe void EdgeCollapseConsistent(ViewerObject meshobj, float min_edge_length, float epsilon)
      {
          // The two integer parameters are fixed at 0 and the final flag at true.
          Module1.MeshFactory_EdgeCollapseConsistent(meshobj.GetMesh(), min_edge_length, epsilon, 0, 0, true);
      }

      public static unsafe void RegularizePlanarAreas(ViewerObject meshobj, float epsilon)
      {
          Module1.MeshFactory_RegularizePlanarAreas(meshobj.GetMesh(), epsilon);
      }

      public static float  GetMeshExtent(ViewerObject meshobj, Vec3 dir)
      {
          // The identity transform gives the extent of the mesh as stored, with no transform
          // applied.
          Matrix4 trafo  = Matrix4.Identity;
          return GetMeshExtent(meshobj, dir, trafo);
      }

      /// <summary>
      /// The length of meshobj's mesh along dir with its vertices moved by trafo; 0 without a mesh.
      /// </summary>
      public static unsafe float GetMeshExtent(ViewerObject meshobj, Vec3 dir, Matrix4 trafo)
      {
          // Copies the 16 elements in index order, narrowing each to float, because the native
          // call takes a float array.
          float* m = stackalloc float[16];
          for (int i = 0; i < 16; i++)
              m[i] = (float)trafo[i];
          float returnValue = Module1.MeshFactory_GetMeshExtent(meshobj.GetMesh(), dir, m);
          GC.KeepAlive(meshobj);
          return returnValue;
      }

      /// <summary>
      /// Colours the vertices carrying a bit of fl with fillColor, all others with baseColor.
      /// </summary>
      public static unsafe void ColorMeshByFeatureLabel(ViewerObject vo, FeatureLabel fl, System.Drawing.Color baseColor, System.Drawing.Color fillColor)
      {
          // Colours are passed as 32-bit ARGB values, reinterpreted as uint.
          Module1.MeshFactory_ColorMeshByFeatureLabel(vo.GetMesh(), (int)fl, (uint)baseColor.ToArgb(), (uint)fillColor.ToArgb());
          GC.KeepAlive(vo);
      }

      public static int CleanupVertexOverlaps(ViewerObject mobj)
      {
          // Defaults: boundaries may move, no label restrictions, and an overlap distance of
          // 0.00001.
          return CleanupVertexOverlaps(mobj, false, FeatureLabel.NONE, FeatureLabel.NONE, (0.00001));
      }

      public static int CleanupVertexOverlaps(ViewerObject mobj, [MarshalAs(UnmanagedType.U1)] bool keepBoundariesFixed, FeatureLabel dontCollapseVerticesWithTheseFeatureLabels, FeatureLabel onlyCollapseVerticesWithTheseFeatureLabels)
      {
          return CleanupVertexOverlaps(mobj, keepBoundariesFixed, dontCollapseVerticesWithTheseFeatureLabels, onlyCollapseVerticesWithTheseFeatureLabels, (0.00001));
      }

      public static unsafe int CleanupVertexOverlaps(ViewerObject mobj, [MarshalAs(UnmanagedType.U1)] bool keepBoundariesFixed, FeatureLabel dontCollapseVerticesWithTheseFeatureLabels, FeatureLabel onlyCollapseVerticesWithTheseFeatureLabels, double overlapDistanceCustom)
      {
          // A null object returns -1 instead of a native result.
          if (mobj==null) return -1;
          solveren.threading.CancellationToken* cancelToken  = Module1.get_dummyCancelToken();
          // The distance is narrowed to float; 1000 is passed as a fixed value, and the dummy
          // token means the caller has no way to cancel.
          int returnValue = Module1.MeshFactory_CleanupVertexOverlaps(mobj.GetMesh(), keepBoundariesFixed, (int) dontCollapseVerticesWithTheseFeatureLabels, (int) onlyCollapseVerticesWithTheseFeatureLabels, (float) overlapDistanceCustom, 1000, cancelToken);
          return returnValue;
      }



        [return: MarshalAs(UnmanagedType.U1)]
      public static unsafe bool check_validity(ViewerObject meshobj, ref int errorFlags, int onlyCheckForTheseFlags)
      {
          MelsaRen.IMesh* mesh = meshobj.GetMesh();
          bool returnValue = false;
          // With no mesh, errorFlags is left untouched and the result is false. Otherwise the
          // result is true only for a zero mask; for example, flags 1|4 = 5 gives false.
          if (mesh != null)
          {
              errorFlags = Module1.MeshFactory_check_validity(mesh, onlyCheckForTheseFlags);
              returnValue = (errorFlags == 0);
          }
          return returnValue;
      }

      [return: MarshalAs(UnmanagedType.U1)]
      public static bool check_validity(ViewerObject meshobj, ref int errorFlags)
      {
          // int.MaxValue has every bit set, so this overload asks for all flags to be checked.
          return check_validity(meshobj, ref errorFlags, int.MaxValue);
      }


      public static unsafe void closeHolesByFans(ViewerObject viewerObject, int edgeCount, float closeHoleMaxWayLength, int ignoreTheseFeatureLabels, int restrictToTheseFeatureLabels)
      {
          // The unused callbacks and output are passed as null, and progress goes to a dummy
          // tracker.
          Module1.MeshFactory_closeHolesByFans(viewerObject.GetMesh(), edgeCount, closeHoleMaxWayLength, null, null, ignoreTheseFeatureLabels, restrictToTheseFeatureLabels, null, Module1.get_dummyProgressTracker());
      }


          [return: MarshalAs(UnmanagedType.U1)]
      public static unsafe bool test_manifold_topology(ViewerObject meshobj)
      {
          bool returnValue = Module1.MeshFactory_test_manifold_topology(meshobj.GetMesh(), null);
          return returnValue;
      }

      public static unsafe RetVal SmoothMeshWithAdvancedSmoothingParameters(ViewerObject vo, AdvancedSmoothingParameters p, AsyncOperationWatchDog wd)
      {
          // A null object, null parameters, already disposed parameters (null native block) or an
          // empty mesh each return NullPointerError before any native call.
          if (vo == null) return RetVal.NullPointerError;
          if (p == null || p.getNative()==null) return RetVal.NullPointerError;
          solveren.threading.IProgressTracker* prog;
          MelsaRen.IMesh* mesh=vo.GetMesh();
          if (mesh==null) return RetVal.NullPointerError;
          // Progress is reported to the watchdog when it has a native side; otherwise it goes to a
          // dummy tracker.
          if (wd != null && wd.getNative() != null)
              prog = Module1.AsyncOperationWatchDog_createProgressTracker(wd.getNative());
          else
              prog = Module1.get_dummyProgressTracker();
          // The native integer status is cast straight to RetVal.
          RetVal rv=(RetVal)Module1.MeshFactory_SmoothMeshWithAdvancedSmoothingParameters(mesh, p.getNative(), null, null, null, prog);
      
          return rv;
          }


      [return: MarshalAs(UnmanagedType.U1)]
      public static unsafe bool IsFeatureLabelExists(ViewerObject meshObject, FeatureLabel featureLabelToCheck)
      {
          // A null object or an object without a mesh returns false instead of calling native
          // code.
          if (meshObject == null) return false;
          MelsaRen.IMesh* meshObject_c = meshObject.GetMesh();
          if (meshObject_c == null) return false;
          bool returnValue = Module1.MeshFactory_IsFeatureLabelExists(meshObject_c, (int)featureLabelToCheck);
          return returnValue;
      }


    }
}
