using System;
using System.Runtime.InteropServices;

namespace VelneBex
{
    [Serializable]
    public partial class VoxelationObject : ViewerObject
    {
        private void @private__finalizer()
        {
            @this__finalizer();
        }

        /// <summary>
        /// Each branch calls base.Dispose in a finally block, so the base class's cleanup runs even
        /// if this class's own step throws.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
          if (disposing)
            {
                try
                {
                    @private__finalizer();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
          else
            {
                try
                {
                    @this__finalizer();
                }
                finally
                {
                    base.Dispose(false);
                }
            }
        }


        private void @this__finalizer()
        {
        }

        /// <summary>
        /// Numeric values do not follow declaration order: NONE is 15, and PANORAMIC = 8 sits among
        /// later members. The numbers are passed unchanged to native code by the cast in
        /// VisualizationModeRequiresGradientMap.
        /// </summary>
        public enum VisualizationMode
        {
            NONE = 15,
            XRAY = 1,
            XRAY_PANORAMIC = 2,
            ISOSURFACE_DD = 3,
            ISOSURFACE_GF = 4,
            MEDIA = 5,
            MEDIA_CUSTOM = 6,
            SOLID = 7,
            SOLID_FALSECOLOR = 9,
            SOLID_CRITICAL = 10,
            SOLID_SEGMENTATION = 13,
            PANORAMIC = 8,
            PANORAMIC_FALSECOLOR = 11,
            PANORAMIC_CRITICAL = 12,
            PANORAMIC_SEGMENTATION = 14
        };

        public enum density_t
        {   // this must ORDERED by densities!
            DENSITY_TISSUE = 0,
            DENSITY_BONE = 1,
            DENSITY_TOOTH = 2,
            DENSITY_AUX = 3
        };

        public RetVal GenerateIsosurfaceMesh(ViewerObject result, AsyncOperationWatchDog wd, OBox3 bbox)
        {
            // Fills the three trailing parameters with -1, -1f and -1f.
            return GenerateIsosurfaceMesh(result, wd, bbox, -1, (-1f), (-1f));
        }

        public RetVal GenerateIsosurfaceMesh(ViewerObject result, AsyncOperationWatchDog wd)
        {
            return GenerateIsosurfaceMesh(result, wd, -1, (-1f), (-1f));
        }

        public RetVal GenerateIsosurfaceMesh(ViewerObject result, OBox3 bbox)
        {
            // Without a caller-supplied watchdog, a fresh one is created for this single call.
            AsyncOperationWatchDog wd = new AsyncOperationWatchDog();
            return GenerateIsosurfaceMesh(result, wd, bbox, -1, (-1f), (-1f));
        }

        public RetVal GenerateIsosurfaceMesh(ViewerObject result)
        {
            return GenerateIsosurfaceMesh(result, new AsyncOperationWatchDog(), -1, (-1f), (-1f));
        }

        public void SwitchPreviewMode(bool onOff)
        {
            // Uses 250 as the second argument when none is given.
            SwitchPreviewMode(onOff, (uint) (250));
        }

        public static int GetMaxClipPlanes()
        {
            // A fixed limit returned by this class rather than queried from native code.
            return 8;
        }


        // -----------------------------------------------
        // static properties

        public static bool DisableAllPreviewCaching
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The setting is kept on the native side and read on each access; nothing is
                // cached here.
                bool returnValue = Module1.DotNetSWIG_VoxelationObject_DisableAllPreviewCaching_get();
                return returnValue;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                Module1.DotNetSWIG_VoxelationObject_DisableAllPreviewCaching_set(value);
            }
        }

        // -----------------------------------------------
        // flags

        [return: MarshalAs(UnmanagedType.U1)]
        static public bool VisualizationModeRequiresGradientMap(VoxelationObject.VisualizationMode mode)
        {
            // The enum's numeric value is cast straight into the native mode type.
            bool returnValue = Module1.VoxelationObject_VisualizationModeRequiresGradientMap((MelsaRen.VoxelationObject.visparam_t.mode_t)mode);
            return returnValue;
        }
    }
}
