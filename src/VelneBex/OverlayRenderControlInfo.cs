using System;
using System.Drawing;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.Reflection.Emit;
using MelsaRen;

namespace VelneBex
{
   partial class OverlayRenderControlInfo : System.IDisposable
   {
      
      /// <summary>
      /// Maps the window handle of the control and each of its descendants to a weak reference so
      /// the hook can find the control without keeping it alive.
      /// </summary>
      public readonly System.Collections.Generic.Dictionary<IntPtr, System.WeakReference> m_ChildHwndMap =
         new System.Collections.Generic.Dictionary<IntPtr, System.WeakReference>();
      public Win32Hook.CallWndProcEvent m_Win32Hook_CallWndProc;
      public System.Windows.Forms.ControlEventHandler m_ControlAddedEventHandler;
      public System.Windows.Forms.ControlEventHandler m_ControlRemovedEventHandler;
      
      // unmanaged objects
      public IntPtr m_hdcBmp;
      public IntPtr m_hBitmap;
      public Int32 m_hBitmapWidth;
      public Int32 m_hBitmapHeight;
      public unsafe ColorRGBA* m_pBitmapData;
      public Rectangle dirtyRectangle;
      public System.Windows.Forms.PaintEventHandler m_onPaintEventHandler;
      public Control ctrl;
      /// <summary>
      /// Update requested and update done counters; while they differ, a redraw is pending and new
      /// dirty areas are merged into it.
      /// </summary>
      public InterlockedInteger m_LastUpdateNumber;
      public InterlockedInteger m_LastUpdateNumberDone;
      
      public System.Drawing.Region rgn;
      public int rgnwidth;
      public int rgnheight;
      public unsafe Renderer* pRenderer;
      public Viewer viewer;
      public UInt64 lastInvalidationTime;
      public unsafe TextureDescriptor* m_pTextureDescriptor;
      public unsafe RandomGenerator* pRG;

      // is this drawer object during a DrawNow ?
      public bool duringDrawNow;

      // GDI
      [DllImport("gdi32.dll", EntryPoint = "GetDIBits")]
      public static extern UInt32 GetDIBits(
          [System.Runtime.InteropServices.In] IntPtr hdc,
          [System.Runtime.InteropServices.In] IntPtr hbmp,
          uint uStartScan,
          uint cScanLines,
          [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] IntPtr lpvBits,
          [System.Runtime.InteropServices.In, System.Runtime.InteropServices.Out] IntPtr lpBitmapInfo,
          uint uUsage);
      [DllImport("gdi32.dll")]
      public static extern IntPtr CreateDIBSection(
          IntPtr hdc,
          IntPtr /*[In] ref BITMAPINFO */pBitmapInfo,
         uint Usage,
         IntPtr /*out*/ ppvBits,
         IntPtr hSection,
         uint dwOffset);


      // User32 external function
      [DllImport("user32.dll", EntryPoint = "BeginPaint")]
      public static extern IntPtr BeginPaint(IntPtr hwnd, IntPtr lpPAINTSTRUCT); // A handle (to the device context) used to draw here

      [DllImport("user32.dll", EntryPoint = "EndPaint")]
      public static extern bool EndPaint(IntPtr hwnd, IntPtr lpPAINTSTRUCT); // Stop drawing here

      [DllImport("user32.dll", EntryPoint = "RedrawWindow")]
      public static extern bool RedrawWindow(IntPtr hwnd, IntPtr lpRect, IntPtr hrgn, uint flags);

      [DllImport("user32.dll", EntryPoint = "GetDC")]
      public static extern IntPtr GetDC(IntPtr hwnd); //< the window for which to retrieve the device context. We draw here


      [DllImport("user32.dll", EntryPoint = "GetWindowDC")]
      public static extern IntPtr GetWindowDC(IntPtr hwnd); //< the window for which to retrieve the device context. We draw here

      [DllImport("user32.dll", EntryPoint = "GetDCEx")]
      public static extern IntPtr GetDCEx(IntPtr hwnd, IntPtr hrgn, uint flags);


      [DllImport("gdi32.dll", EntryPoint = "CreateCompatibleDC")]
      public static extern IntPtr CreateCompatibleDC(IntPtr hdc);

      [DllImport("user32.dll", EntryPoint = "SendMessage")]
      public static extern  int SendMessage(
        IntPtr handle,   // handle to window
        uint message,  // message
        int wParam,   // first message parameter
        int lParam    // second message parameter
         );
      [DllImport("gdi32.dll", EntryPoint = "SelectObject")]
      public static extern IntPtr SelectObject(IntPtr hdc, IntPtr hgiobj);

      [DllImport("user32.dll", EntryPoint = "ReleaseDC")]
      public static extern IntPtr ReleaseDC(IntPtr hwnd, IntPtr hdc); //< release the device context


      [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
      public static extern int GetDeviceCaps(IntPtr hdc, int nIndex);


      [DllImport("gdi32.dll", EntryPoint = "DeleteDC")]
      public static extern IntPtr DeleteDC(IntPtr hdc);


      [DllImport("gdi32.dll", EntryPoint = "DeleteObject")]
      public static extern bool DeleteObject(IntPtr hObject);

      
      [DllImport("gdi32.dll", EntryPoint = "GdiFlush")]
      public static extern Boolean GdiFlush();

      [DllImport("gdi32.dll", EntryPoint = "BitBlt")]
      public static extern  Boolean BitBlt (
         IntPtr hdcDest,
         Int32 xDest,
         Int32 yDest,
         Int32 nWidth,
         Int32 nHeight,
         IntPtr hdcSrc,
         Int32 nXSrc,
         Int32 nYSrc,
         UInt32 dwRop);
      
      [DllImport("user32.dll", EntryPoint = "GetDpiForWindow")]
      public static extern int GetDpiForWindow(
          [System.Runtime.InteropServices.In()] IntPtr hWnd
          );

      public OverlayRenderControlInfo()
      {
      }
      /// <summary>
      /// Turns a message for a tracked child window into a dirty area in the overlay control's
      /// client coordinates.
      /// </summary>
      public void CallWndProcHook(IntPtr hwnd, UInt32 msg, Int32 wParam, Int32 lParam)
      {
         if (this.ctrl != null)
         {
            Viewer viewer = this.viewer;
            if (viewer != null)
            {
               // Messages caused by the overlay's own drawing are ignored so drawing does not mark
               // itself dirty again.
               if (!duringDrawNow && !viewer.ViewerIsDrawingOverlayControlsRightNow)
               {
                  if (m_ChildHwndMap.ContainsKey(hwnd))
                  {
                      // The target can be null if the child has been collected while its handle is
                      // still in the map.
                      Control c = (Control)m_ChildHwndMap[hwnd].Target;
                      if (c == null) return;
                      int h = c.Height;
                      int w = c.Width;
                      System.Drawing.Rectangle rect0 = new System.Drawing.Rectangle( 0, 0, w, h );
                      System.Drawing.Rectangle rect1 = c.RectangleToScreen(rect0);
                      System.Drawing.Rectangle rect = ctrl.RectangleToClient(rect1);
                      // A redraw is still pending, so the new area is added to the existing dirty
                      // area instead of replacing it.
                      if (this.m_LastUpdateNumber.Value != this.m_LastUpdateNumberDone.Value)
                      {
                         dirtyRectangle = Rectangle.Union( dirtyRectangle, rect );
                      }
                      else
                      {
                         dirtyRectangle = rect;
                      }
                      this.m_LastUpdateNumber++;
                  }
               }
            }// End if( viewer
         }// End if( viewer
      }// End of CallWndProcHook
      public void dirtyAll()
      {
         // A rectangle of maximum size so any later clip covers the whole control.
         System.Drawing.Rectangle rect = new System.Drawing.Rectangle(0, 0, Int32.MaxValue, Int32.MaxValue);
         this.dirtyRectangle = rect;
         m_LastUpdateNumber++;
      }// End of dirtyAll()
      // --------------------
      public void AddEventHandlersThisAndAllChildren(Control ctrl)
      {
         if (ctrl != null)
         {
            // Reading Handle creates the window handle if it does not exist yet.
            if (!this.m_ChildHwndMap.ContainsKey(ctrl.Handle))
            {
               this.m_ChildHwndMap.Add(ctrl.Handle, new WeakReference(ctrl));
            }
            // Handlers are added without a check, so calling this twice on the same control
            // subscribes them twice.
            ctrl.Paint += this.m_onPaintEventHandler;
            ctrl.ControlAdded += this.m_ControlAddedEventHandler;
            ctrl.ControlRemoved += this.m_ControlRemovedEventHandler;
            foreach (Control ctrl2 in ctrl.Controls)
            {
               this.AddEventHandlersThisAndAllChildren(ctrl2);
            }
         }// End if( ctrl != null
      }// End of AddEventHandlersThisAndAllChildren()
      
      public void AddEventHandlersThisAndAllChildren()
      {
         this.AddEventHandlersThisAndAllChildren(this.ctrl);
      }// End of AddEventHandlersThisAndAllChildren()

      public void RemoveEventHandlerFromThisAndAllChildren(Control ctrl)
      {
         if (ctrl != null)
         {
            // Disposed controls are skipped along with their children, since reading Handle on
            // them would fail.
            if (ctrl.IsDisposed)
               return;
            if (this.m_ChildHwndMap.ContainsKey(ctrl.Handle))
            {
               this.m_ChildHwndMap.Remove(ctrl.Handle);
            }
            ctrl.Paint -= this.m_onPaintEventHandler;
            ctrl.ControlAdded -= this.m_ControlAddedEventHandler;
            ctrl.ControlRemoved -= this.m_ControlRemovedEventHandler;
            foreach (Control ctrl2 in ctrl.Controls)
            {
               this.RemoveEventHandlerFromThisAndAllChildren(ctrl2);
            }
         }// End if( ctrl != null
      }// End of RemoveEventHandlerFromThisAndAllChildren()
      
      public void RemoveEventHandlerFromThisAndAllChildren()
      {
         this.RemoveEventHandlerFromThisAndAllChildren(this.ctrl);
      }// End of RemoveEventHandlerFromThisAndAllChildren()


      /// <summary>
      /// The memory DC is deleted before the bitmap, because a bitmap still
      /// selected into a DC cannot be deleted.
      /// </summary>
      public unsafe void DeleteBitmap()
      {
         m_pBitmapData = null;
         
         if (m_hdcBmp.ToPointer() != null)
         {
            IntPtr zero = new IntPtr(0);
            SelectObject(this.m_hdcBmp, zero);
         }
         
         if (m_hdcBmp.ToPointer() != null)
         {
            DeleteDC(m_hdcBmp);
            m_hdcBmp = new IntPtr(0);
         }
         
         if (m_hBitmap.ToPointer() != null)
         {
            DeleteObject(m_hBitmap);
            m_hBitmap = new IntPtr(0);
         }
         
         m_hBitmapHeight = 0;
         m_hBitmapWidth = 0;
      }
      /// <summary>
      /// Counts as a change so the overlay is redrawn even when the event carries no control.
      /// </summary>
      public void CatchChildControlAdded(object sender, ControlEventArgs e)
      {
         if (e != null && e.Control != null)
         {
            Control control = e.Control;
            this.AddEventHandlersThisAndAllChildren(control);
         }
         this.m_LastUpdateNumber++;
      }// End of CatchChildControlAdded()
      
      public void CatchChildControlRemoved(object sender, ControlEventArgs e)
      {
         if (e != null && e.Control != null)
         {
            Control control = e.Control;
            this.RemoveEventHandlerFromThisAndAllChildren(control);
         }
         this.m_LastUpdateNumber++;
      }// End of CatchChildControlRemoved()

      /// <summary>
      /// Paint handler of the control and its children: the painted area, in the control's client
      /// coordinates, becomes dirty (merged into a pending one) so the overlay picks up the new
      /// look on the next draw. Without a painting child (the viewer calls it with nulls to
      /// refresh) the whole control is dirty.
      /// </summary>
      public void CatchPaintEventHandler(object sender, PaintEventArgs e)
      {
         Control painted = sender as Control;
         if (this.ctrl == null || painted == null || painted == this.ctrl || painted.IsDisposed)
         {
            dirtyAll();
            return;
         }
         Rectangle clip = e != null ? e.ClipRectangle : painted.ClientRectangle;
         Rectangle rect = ctrl.RectangleToClient(painted.RectangleToScreen(clip));
         if (this.m_LastUpdateNumber.Value != this.m_LastUpdateNumberDone.Value)
            dirtyRectangle = Rectangle.Union(dirtyRectangle, rect);
         else
            dirtyRectangle = rect;
         this.m_LastUpdateNumber++;
      }

      /// <summary>
      /// Detaches from the hook and every tracked control and frees the GDI bitmap. The renderer,
      /// its texture descriptor and the random generator belong to the renderer, so they are only
      /// let go of here. Safe to call twice.
      /// </summary>
      private unsafe void _Dispose()
      {
         if (m_Win32Hook_CallWndProc != null)
         {
            Win32Hook.OnCallWndProc -= m_Win32Hook_CallWndProc;
            m_Win32Hook_CallWndProc = null;
         }
         RemoveEventHandlerFromThisAndAllChildren();
         DeleteBitmap();
         if (rgn != null)
         {
            rgn.Dispose();
            rgn = null;
         }
         m_pTextureDescriptor = null;
         pRG = null;
         pRenderer = null;
         ctrl = null;
         viewer = null;
      }

      #region IDisposable Member
      protected virtual void Dispose(bool disposing)
      {
         _Dispose();
      }// End of Dispose()
      
      public void Dispose()
      {
         this.Dispose(true);
         GC.SuppressFinalize(this);
      }// Dispose
      #endregion
   }// End of class OverlayRenderControlInfo

}// End of namespace VelneBex
