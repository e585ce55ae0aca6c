/*
 * A user control that sits over a Viewer. It finds its Viewer from a weakly held reference set
 * from outside, or else by walking up through its parents. Whenever it paints its content or its
 * background, it asks that viewer to update the overlay copy of itself, except while the viewer is
 * drawing overlay controls. Its background is cleared to one fixed color, and buffering and resize
 * redraw are turned on before the designer setup runs.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using System.Reflection.Emit;
using MelsaRen;

namespace VelneBex
{
   //
   public class ViewerDotNetOverlayControl : System.Windows.Forms.UserControl
   {
      #region UI implementation
      /// <summary>
      /// Weak, so this control does not keep the viewer alive. Once the viewer has been collected,
      /// Target is null and the getter returns null without falling back to the search.
      /// </summary>
      [NonSerialized]
         private System.WeakReference m_ViewerRef;
      /// <summary>
      /// Hidden from designer serialization, so the reference is never written into designer code.
      /// </summary>
      [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
      public Viewer Viewer
      {
         // With no reference set, the getter checks this control and then each ancestor for being
         // a Viewer. At the top ancestor, which has no parent, it also checks that control's
         // direct children, so a viewer placed directly in the root is found but a deeper one is
         // not. Nothing is cached, so every call walks the chain again.
         get
         {
            if (m_ViewerRef == null)
            {
               global::System.Windows.Forms.Control ctrl = this;
               while (ctrl != null)
               {
                  Viewer viewer = ctrl as Viewer;
                  if (viewer != null)
                  {
                     return viewer;
                  }
                  if (ctrl.Parent == null)
                  {
                     foreach (global::System.Windows.Forms.Control ctrl2 in ctrl.Controls)
                     {
                        Viewer viewer2 = ctrl2 as Viewer;
                        if (viewer2 != null)
                        {
                           return viewer2;
                        }
                     }
                     break;
                  }
                  ctrl = ctrl.Parent;
               }
               return null;
            }
            return m_ViewerRef.Target as Viewer;
         }
         set
         {
            // Null clears the reference, so the getter goes back to searching the parents.
            if (value == null)
            {
               m_ViewerRef = null;
            }
            else
            {
               m_ViewerRef = new System.WeakReference(value);
            }
         }
      }// End of Viewerls
      // ---------------------------------------------------------------
      private System.ComponentModel.Container components;
      public ViewerDotNetOverlayControl()
      {
         // This call is required by the Windows.Forms Designer.
         this.setMyStyle();
         InitializeComponent();
      }
      /// <summary>
      /// Only the designer container is disposed. The viewer reference is weak and is left as it
      /// is.
      /// </summary>
      protected override void Dispose(bool disposing)
      {
         if( disposing )
         {
            if (components != null) 
            {
               components.Dispose();
            }
         }
         base.Dispose( disposing );
      }
      
      protected override void DefWndProc(ref Message msg)
      {
         base.DefWndProc(ref msg);
      }// End of DefWndProc()
      // -------------------------------------------------------------------------
      protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
      {
         Viewer viewer = this.Viewer;
         if (viewer != null)
         {
            // Skipped while the viewer is drawing overlay controls, so a paint that happens during
            // that drawing does not ask for another update.
            if (!viewer.ViewerIsDrawingOverlayControls)
               viewer.UpdateOverlayRenderControlOnlyIfItWasAdded( this);
         }// End if( viewer
         base.OnPaint(e);
      }// End of Viewer.OnPaint()
      
      protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs e)
      {
         Viewer viewer = this.Viewer;
         if (viewer != null)
         {
            if (!viewer.ViewerIsDrawingOverlayControls)
               viewer.UpdateOverlayRenderControlOnlyIfItWasAdded(this);
         }// End if( viewer
         Graphics graphics = e.Graphics;
         // The whole clip area is filled with one fixed color before the base background painting
         // runs.
         Color sc = Color.FromArgb( 0xfe, 0xfd, 0xfc );
         graphics.Clear(sc);
         base.OnPaintBackground(e);
      }// End of OnPaintBackground()
      // -------------------------------------------------------------------------
      protected void setMyStyle()
      {
         // With ResizeRedraw, every resize repaints the control, so each resize also reaches the
         // viewer update in the paint handlers. EnableNotifyMessage makes OnNotifyMessage receive
         // the window messages.
         this.SetStyle( ControlStyles.OptimizedDoubleBuffer, true);
         this.SetStyle( ControlStyles.EnableNotifyMessage | ControlStyles.ResizeRedraw, true);
         this.DoubleBuffered = true;
      }
      private void InitializeComponent()
      {
         this.SuspendLayout();
         // 
         // ViewerDotNetOverlayControl
         // 
         this.Name = "ViewerDotNetOverlayControl";
         this.ResumeLayout(false);
      }
      private void ViewerDotNetOverlayControl_Load(object sender, System.EventArgs e)
      {
      }
      #endregion
      // -------------------------------------------------------------------------
   }
}// End of namespace VelneBex
