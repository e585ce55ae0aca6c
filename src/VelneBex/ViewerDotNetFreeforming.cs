/*
 * Static helpers for the hard vertex paint mode of a Viewer. A restore token holds the viewer's
 * brush and freeform settings, and deactivation writes them back and turns freeforming off on
 * every given object. The brush radius and the vertex color are each changed by reading the
 * viewer's FreeformSettings, editing it and assigning it back.
 */
using MelsaRen;
using System.Collections.Generic;
using System.Drawing;

namespace VelneBex
{
   public class ViewerDotNetFreeforming
   {
      public class HardVertexPaintRestoreToken
      {
         public bool useVertexColoring;
         public int textCoordId;
         public bool freeformingAllowed;
         public bool showBrushOnMeshes;
         public bool showFreeformBrushOnMeshs;
         public float brushClipValue;
         public bool showFreeformBrushInOverlay;
         public ViewerMouseButtons freeformButtons;
         public FreeformSettings freeformSettings;
      };
      
      /// <summary>
      /// Nothing happens if the viewer, the list or the token is null, and null entries in the list
      /// are skipped. Every object ends with FreeformingAllowed false, whatever the token holds.
      /// </summary>
      public static void HardVertexPaintModeDeactivate(Viewer viewer, List<ViewerObject> vobjs, HardVertexPaintRestoreToken token, bool deleteTexture)
      {
         if (viewer != null)
            if (vobjs != null)
               if (token != null)
               {
                  foreach (ViewerObject vobj in vobjs)
                  {
                     if (vobj != null)
                     {
                        // With deleteTexture the object stops using vertex coloring, and
                        // SetTexture is called with null for the token's textCoordId.
                        if (deleteTexture)
                        {
                           vobj.UseVertexColoring = false;
                           
                           // Delete the texture
                           vobj.SetTexture(token.textCoordId, false, null, true, 0);
                        }

                        // Reset the freeforming flag
                        vobj.FreeformingAllowed = false;
                     }
                  }

                  // Reset all other viewer settings
                  viewer.ShowBrushOnMeshes = token.showBrushOnMeshes;
                  viewer.BrushClipValue = token.brushClipValue;
                  viewer.ShowFreeformBrushInOverlay = token.showFreeformBrushInOverlay;
                  viewer.ShowFreeformBrushOnMesh = token.showFreeformBrushOnMeshs;

                  viewer.FreeformButtons = token.freeformButtons;
                  viewer.FreeformSettings = token.freeformSettings;
               }
      }
      /// <summary>
      /// Same as the four-argument form with deleteTexture true.
      /// </summary>
      public static void HardVertexPaintModeDeactivate(Viewer viewer, List<ViewerObject> vobjs, HardVertexPaintRestoreToken token)
      {
         HardVertexPaintModeDeactivate(viewer, vobjs, token, true);
      }
      public static void HardVertexPaintModeSetBrushRadius(Viewer viewer, double brushRadius)
      {
         if (viewer != null)
         {
            // The settings are assigned back as a whole, so the change reaches the viewer through
            // its setter.
            FreeformSettings fs = viewer.FreeformSettings;
            // The first argument is twice the radius; a radius of 5 gives 10. The other arguments
            // are fixed.
            WeightFunction brush_wfnc = WeightFunction.cubicDistributionExp(brushRadius * 2, 1, 1, 0, 1);
            fs.wfnc = brush_wfnc;
            viewer.FreeformSettings = fs;
         }
      }
      public static void HardVertexPaintModeSetVertexColor( Viewer viewer, System.Drawing.Color col )
      {
         if( viewer != null )
         {
            FreeformSettings fs = viewer.FreeformSettings;
            fs.VertexColor = col;
            viewer.FreeformSettings = fs;
         }
      }
};
}// End of namespace VelneBex
