/*
 * Part of the Viewer user control. It reads the input and zoom suppression flags from the native
 * viewer and lays out context menus. It declares and raises the control's events, stores highlight
 * flags, clears the scene, and manages selection and pickability. The context-menu layout
 * overloads chain from ContextMenuStrip to ToolStrip, then to the item collection, then to single
 * items. At each level they first hand the whole job to m_ContextMenuToolStripRenderer when it
 * implements IToolStripProfessionalRendererApplyLayout, and otherwise fall back to laying out
 * items one by one. Most members end with GC.KeepAlive(this), so the control stays reachable until
 * their work with the native pointer or child objects is done.
 */
using MelsaRen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;
using System.Windows.Forms;
using System.Xml.Serialization;
using TextBox = System.Windows.Forms.TextBox;

namespace VelneBex
{
    public partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
    { 

         /// <summary>
         /// Asks the native viewer through Module1.ajyy and returns false when getViewerNative
         /// yields null, so the property is safe to read before a native viewer exists.
         /// </summary>
         public unsafe bool SuppressUserInput
         {
             // Marshals the bool as a single byte for the native boundary.
             [return: MarshalAs(UnmanagedType.U1)]get
                                                   {
                                                       MelsaRen.Viewer* viewerNative = getViewerNative();
                                                       if (viewerNative != null)
                                                       {
                                                           bool res = Module1.ajyy(viewerNative);
                                                           GC.KeepAlive(this);
                                                           return res;
                                                       }
                                                       GC.KeepAlive(this);
                                                       return false;
                                                   }
         }

     /// <summary>
     /// Each call returns a new SuppressUserInputLock constructed with this viewer.
     /// </summary>
     public SuppressUserInputLock GetSuppressUserInputLock()
        { 
        return new SuppressUserInputLock(this);
        }

		public SuppressUserZoomLock GetSuppressUserZoomLock() { return new SuppressUserZoomLock(this); }

		/// <summary>
		/// Same pattern as SuppressUserInput, using Module1.ajzb; the null-pointer branch returns
		/// false straight away, without the KeepAlive call.
		/// </summary>
		public	unsafe bool SuppressUserZoom
			{
			[return: MarshalAs(UnmanagedType.U1)]
			get		
					{
					MelsaRen.Viewer* viewerNative = getViewerNative();
					if (viewerNative == null) return false;
					bool res = Module1.ajzb(viewerNative);
					GC.KeepAlive(this);
					return res;
					}
			}	
        
        

        /// <summary>
        /// Static pass-through, so no Viewer instance is needed to turn a RetVal into text.
        /// </summary>
        public static string RetValToString(RetVal rv)
            {
            return Module1.RetValToString(rv);
            }


        /// <summary>
        /// Lays out one item and, recursively, its drop-down items. When the renderer supports
        /// ApplyLayoutOnContextMenu, the whole subtree goes to it and nothing else runs. Otherwise
        /// the item gets tooltips off and overflow Never, then its children are visited with
        /// maxDepth reduced by one. With maxDepth 2 the item, its children and its grandchildren
        /// are processed; at 0 no further recursion happens. A null item does nothing apart from
        /// the KeepAlive call.
        /// </summary>
        public void PerformLayoutOnContextMenu(ToolStripItem tm, int maxDepth, Point? pointInScreenCoordinatesWhereItIsSupposedToBeShown)
            {

            // Tag, Text and Name are read only when tm is non-null; otherwise the description
            // string shows the literal text "null".
            Object p0 = null != tm ? tm.Tag : null;
            String p1 = String.Format("PerformLayoutOnContextMenu(ItemText={0}, ItemName={1}, ItemTag={2})", null != tm ? tm.Text : "null", null != tm ? tm.Name : "null", p0);
           
            BenchmarkToken b = null;

            if (null != tm)
                {
                ToolStripMenuItem tp = tm as ToolStripMenuItem;

                // The token is created only for a non-null item, so every early return inside this
                // block disposes it before leaving.
                b = new BenchmarkToken(p1);

                {
                ToolStripProfessionalRenderer tspr = m_ContextMenuToolStripRenderer;  
                if(null != tspr)
                    {
                    IToolStripProfessionalRendererApplyLayout iapl = tspr as IToolStripProfessionalRendererApplyLayout;
                    if(null != iapl)
                        {
                        // The layout anchor is either this control or, when given, the screen
                        // point; ApplyLayoutOnContextMenu takes it as an Object for that reason.
                        Object param = this;//using "this" (where this is the VelneBex.Viewer object) makes the menu "attach" to the viewers edge
                        if(pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue)
                            {
                            param = pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value;
                            }

                        iapl.ApplyLayoutOnContextMenu(tm, maxDepth, param);

                        GC.KeepAlive(this);

                        b.Dispose();
                        
                        return;
                        }
                    }
                }

                // tp is null for items that are not ToolStripMenuItem, such as separators, so
                // those never recurse into drop-downs.
                if (tp != null)
                    {
                    // Items with these two names are returned unchanged: no tooltip, overflow or
                    // size changes are made.
                    if (tp.Name == "VertexFeatures"||
			 tp.Name == "VertexSurfaceTypes"
			 )
                        {
                        GC.KeepAlive(this);

                        b.Dispose();
                        
                        return;
                        }
                    }

                tm.AutoToolTip = false;
                tm.Overflow = ToolStripItemOverflow.Never;


                if (maxDepth>0 && tp != null && tp.HasDropDownItems)
                {
                ToolStripItemCollection tsic = tp.DropDownItems;
                if(tsic!=null)
			  {
			  foreach (ToolStripItem t in tsic)
				{
                    //skip "pseudo" menu items
                    if (tm.Name == "StatisticsMenu")
                           {
                           // Under the "StatisticsMenu" item, children with these names are
                           // skipped here, so no recursive call or benchmark token is made for
                           // them.
                           if (t.Name == "VertexFeatures"||
					 t.Name == "VertexSurfaceTypes"
					 )
                             {
                             continue;
                             }
                           }
				  PerformLayoutOnContextMenu(t, maxDepth-1, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
				}
				}
                   

                }

                // Toggling AutoSize off and on makes the item re-measure itself after the changes
                // above; items with a fixed size are left at that size.
                if (tm.AutoSize)
                    {
                    tm.AutoSize = false;
                    tm.AutoSize = true;
                    }

                b.Dispose();
                }

            

            GC.KeepAlive(this);
            
            }


        /// <summary>
        /// Uses a fixed depth of 2. The renderer shortcut is tried here first; if it is not
        /// available, the call falls through to the depth-taking overload, which repeats the same
        /// check before laying out manually.
        /// </summary>
        public void PerformLayoutOnContextMenu(ToolStripItem tm, Point? pointInScreenCoordinatesWhereItIsSupposedToBeShown)//this handles the menu-items...
            {
            {
            ToolStripProfessionalRenderer tspr = m_ContextMenuToolStripRenderer;  
            if(null != tspr)
                {
                IToolStripProfessionalRendererApplyLayout iapl = tspr as IToolStripProfessionalRendererApplyLayout;
                if(null != iapl)
                    {
                    Object param = this;//using "this" (where this is the VelneBex.Viewer object) makes the menu "attach" to the viewers edge
                    if(pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue)
                        {
                        param = pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value;
                        }

                    iapl.ApplyLayoutOnContextMenu(tm, 2, param);


                    GC.KeepAlive(this);
                    return;
                    }
                }
            }
            
            PerformLayoutOnContextMenu(tm, 2, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
            }


     /// <summary>
     /// A null collection is ignored. The renderer, when available, receives the whole collection
     /// at once with depth 2; otherwise each item goes through the two-argument item overload.
     /// </summary>
     public void PerformLayoutOnContextMenu(ToolStripItemCollection tm, Point? pointInScreenCoordinatesWhereItIsSupposedToBeShown)
        {
        if(null!=tm)
            {
            ToolStripProfessionalRenderer tspr = m_ContextMenuToolStripRenderer;  
            if(null != tspr)
                {
                IToolStripProfessionalRendererApplyLayout iapl = tspr as IToolStripProfessionalRendererApplyLayout;
                if(null != iapl)
                    {
                    Object param = this;//using "this" (where this is the VelneBex.Viewer object) makes the menu "attach" to the viewers edge
                    if(pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue)
                        {
                        param = pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value;
                        }

                    iapl.ApplyLayoutOnContextMenu(tm, 2, param);

                    GC.KeepAlive(this);
                    return;
                    }
                }


			// Each item is laid out separately here, so per-item skips such as the two special
			// names still apply.
			foreach (ToolStripItem t in tm)
				{
				  PerformLayoutOnContextMenu(t, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
				}

            GC.KeepAlive(this);
			}
        }

     /// <summary>
     /// Layout is suspended while the items change, so the strip performs one layout pass in
     /// ResumeLayout(true) instead of one per change. The AutoSize toggle afterwards makes the
     /// strip re-measure itself to its new item sizes.
     /// </summary>
     public void PerformLayoutOnContextMenu(ToolStrip strip, Point? pointInScreenCoordinatesWhereItIsSupposedToBeShown)
         {
         if (null != strip)
             {
             strip.SuspendLayout();
             PerformLayoutOnContextMenu(strip.Items, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
             strip.CanOverflow = false;
             strip.ShowItemToolTips = false;
             strip.ResumeLayout(true);
             strip.AutoSize = false;
             strip.AutoSize = true;

             GC.KeepAlive(this);
             }
         }

     /// <summary>
     /// The drop shadow is turned off first; the rest of the work is shared with plain ToolStrip
     /// instances.
     /// </summary>
     public void PerformLayoutOnContextMenu(ContextMenuStrip strip, Point? pointInScreenCoordinatesWhereItIsSupposedToBeShown)
         {
         if(null!=strip)
            {
		    strip.DropShadowEnabled = false;
		    // The cast selects the ToolStrip overload; without it, overload resolution would pick
		    // this same method again.
		    PerformLayoutOnContextMenu((ToolStrip)strip, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
            }
         }




		// Event declaration
        public event OnCreateContextMenuEvent OnCreateContextMenu; 
        /// <summary>
        /// Copying the delegate to a local before the null check means a handler removed between
        /// the check and the call cannot cause a null invocation; the same pattern is used by every
        /// raise method below.
        /// </summary>
        protected void raise_OnCreateContextMenu(Object value0, ToolStripItemCollection value1)
            {
            OnCreateContextMenuEvent ocm = OnCreateContextMenu;
            if (null != ocm)
                ocm(value0,value1);   
            }

		// Event declaration
        public event GetContextMenuStripContentEvent GetContextMenuStripContent; 
        protected void raise_GetContextMenuStripContent(ToolStripItemCollection value0, ObjectPartInfo value1)
            {
            GetContextMenuStripContentEvent ocm = GetContextMenuStripContent;
            if (null != ocm)
                ocm(value0,value1);   
            }

      	// Event declaration
        public event OnContextMenuBeforePerformLayoutEvent OnContextMenuBeforePerformLayout; 
        /// <summary>
        /// Both the point and the bool are passed by reference, so handlers can change them and the
        /// caller sees the new values after this returns.
        /// </summary>
        protected void raise_OnContextMenuBeforePerformLayout(Object value0, ContextMenuStrip value1, ref Point value2, [MarshalAs(UnmanagedType.U1)] ref bool value3)
            {
            OnContextMenuBeforePerformLayoutEvent ocm = OnContextMenuBeforePerformLayout;
            if (null != ocm)
                {
                    ocm(value0, value1, ref value2, ref value3);
                }
            }

     	// Event declaration
        public event OnContextMenuImmediatlyBeforeShowEvent OnContextMenuImmediatlyBeforeShow; 
        /// <summary>
        /// Handlers may move the point through the ref parameter; the caller reads it back
        /// afterwards.
        /// </summary>
        protected void raise_OnContextMenuImmediatlyBeforeShow(Object value0, ContextMenuStrip value1, ref Point value2)
            {
            OnContextMenuImmediatlyBeforeShowEvent ocm = OnContextMenuImmediatlyBeforeShow;
            if (null != ocm)
                {
                    ocm(value0, value1, ref value2);
                }
            }




		// Event declaration
        public event OnCreateCutViewContextMenuEvent OnCreateCutViewContextMenu; 
        protected void raise_OnCreateCutViewContextMenu(ToolStripItemCollection value0, ObjectPartInfo value1)
            {
            OnCreateCutViewContextMenuEvent ocm = OnCreateCutViewContextMenu;
            if (null != ocm)
                ocm(value0,value1);   
            }
        /// <summary>
        /// Public entry so code outside the class can raise this protected event.
        /// </summary>
        public void RaiseOnCreateCutViewContextMenuEvent(ToolStripItemCollection contextMenu, ObjectPartInfo partInfo)
            {
            raise_OnCreateCutViewContextMenu(contextMenu,partInfo);
            }



        //Event declaration for hooking into: TemporaryExternal3DMouseEventBlocked
        public event TemporaryExternal3DMouseEventBlockedCheckerEventHandler TemporaryExternal3DMouseEventBlockedChecker; 
        /// <summary>
        /// The bool is shared by reference across all subscribed handlers, so each handler sees the
        /// value left by the one before it.
        /// </summary>
        protected void raise_TemporaryExternal3DMouseEventBlockedChecker(Viewer value0, [MarshalAs(UnmanagedType.U1)] ref bool value1)
            {
            TemporaryExternal3DMouseEventBlockedCheckerEventHandler ocm = TemporaryExternal3DMouseEventBlockedChecker;
            if (null != ocm)
                ocm(value0,ref value1);
            }

        //this property is set by hooking into onMouseDown et al from the outside...
        public bool TemporaryExternal3DMouseEventBlocked
                {
                // Starts at false and returns whatever the handlers leave in it: false with no
                // subscribers, and the last assignment wins when several handlers set it.
                [return: MarshalAs(UnmanagedType.U1)]
                get
                    {
                    bool ret = false;
                    raise_TemporaryExternal3DMouseEventBlockedChecker(this, ref ret);
                    return ret;
		            }
                } 


    	// Event declaration
        public event System.Windows.Forms.KeyEventHandler OnViewerKeyDown; 
        protected void raise_OnViewerKeyDown(Object value0, KeyEventArgs value1)
            {
            System.Windows.Forms.KeyEventHandler ocm = OnViewerKeyDown;
            if (null != ocm)
                ocm(value0,value1);
            }
        /// <summary>
        /// Raises the event with this viewer as the sender.
        /// </summary>
        public void InvokeOnViewerKeyDownEvent(KeyEventArgs e)
            {
            raise_OnViewerKeyDown(this, e);
            }

    	// Event declaration
        public event System.Windows.Forms.KeyEventHandler OnViewerKeyUp; 
        protected void raise_OnViewerKeyUp(Object value0, KeyEventArgs value1)
            {
            System.Windows.Forms.KeyEventHandler ocm = OnViewerKeyUp;
            if (null != ocm)
                ocm(value0,value1);
            }
        /// <summary>
        /// Same wrapper as for key-down, passing this viewer as the sender.
        /// </summary>
        public void InvokeOnViewerKeyUpEvent(KeyEventArgs e)
            {
            raise_OnViewerKeyUp(this, e);
            }




    	// Event declaration
        public event OnViewerObjectSelectedEvent OnViewerObjectSelected; 
        protected void raise_OnViewerObjectSelected(ViewerObject value0)
            {
            OnViewerObjectSelectedEvent ocm = OnViewerObjectSelected;
            if (null != ocm)
                ocm(value0);
            }

        /// <summary>
        /// Public entry for raising the protected selection event with the given object.
        /// </summary>
        public void InvokeOnViewerObjectSelectedEvent(ViewerObject obj)
            {
            raise_OnViewerObjectSelected(obj);
            }

		/// <summary>
		/// The setter does work only on a real change: every object in ViewerObjects refreshes its
		/// illumination colour. Assigning the current value does nothing more, and ViewerObjects
		/// must be non-null whenever the value changes.
		/// </summary>
		public bool VisualizeSelectedDisabled 
			{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_VisualizeSelectedDisabled; }
			[param:MarshalAs(UnmanagedType.U1)]
			set
				{
				if(m_VisualizeSelectedDisabled != value)
					{
					m_VisualizeSelectedDisabled = value;
					ViewerObjects.ForEach(x=>x.updateIlluminationColorToObject3d(false));
					}
					GC.KeepAlive(this);
				}
			}
			
		/// <summary>
		/// Same change-only refresh of every object's illumination colour as
		/// VisualizeSelectedDisabled.
		/// </summary>
		public bool VisualizeSelectedIsUsingFreeformAllowedColor 
			{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_VisualizeSelectedIsUsingFreeformAllowedColor; }
			[param:MarshalAs(UnmanagedType.U1)]
			set
				{
				if(m_VisualizeSelectedIsUsingFreeformAllowedColor != value)
					{
					m_VisualizeSelectedIsUsingFreeformAllowedColor = value;
					ViewerObjects.ForEach(x=>x.updateIlluminationColorToObject3d(false));
					}
					GC.KeepAlive(this);
				}
			}
			
			
		/// <summary>
		/// Same pattern again: a real change makes every viewer object recompute its illumination
		/// colour.
		/// </summary>
		public bool VisualizeDisableAllHighlightEffects 
			{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_VisualizeDisableAllHighlightEffects; }
			[param:MarshalAs(UnmanagedType.U1)]
			set
				{
				if(m_VisualizeDisableAllHighlightEffects != value)
					{
					m_VisualizeDisableAllHighlightEffects = value;
					ViewerObjects.ForEach(x=>x.updateIlluminationColorToObject3d(false));
					}
					GC.KeepAlive(this);
				}
			}



        /// <summary>
        /// Hidden from designer serialization; the getter reports true whatever value is assigned.
        /// </summary>
        [System.ComponentModel.DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool MathUseLAPACK 
			{
			[return: MarshalAs(UnmanagedType.U1)]
			get 
                {
                return true;
                }
			[param:MarshalAs(UnmanagedType.U1)]
			set
                {
                }
                
			}



		

         /// <summary>
         /// Resets the scene in a fixed order. Touch buttons go off first, then each object is
         /// removed and disposed, then any live objects left in the ID map are disposed and the map
         /// is cleared. After that the pickable and under-cursor lists are emptied, scale settings
         /// are reset, and a garbage collection runs.
         /// </summary>
         public virtual void ClearScene()
             {
             SetTouchScreenButtonStateAllOff();
             
             if(null!=ViewerObjects) 
                 {
                 // The loop iterates over a copy, so it stays stable even if RemoveObject changes
                 // ViewerObjects during the loop.
                 List<ViewerObject> op = new List<ViewerObject>(this.ViewerObjects);//make copy
                 for(int j=0; j<op.Count; j=j+1)
                    {
                    ViewerObject p = op[j];
                    RemoveObject(p,true);
                    p?.Dispose();
                    }
                }


        if(null!=m_Map_ID_TO_ViewerObject) 
            {
            List<ViewerObject> op = new List<ViewerObject>();

            bool localLockTaken = false;
            // Waits up to 5000 ms for the map's lock and continues either way; localLockTaken
            // records whether Exit must be called later.
            System.Threading.Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref localLockTaken);
            foreach(int id in m_Map_ID_TO_ViewerObject.Keys)
                {
                // Null entries, collected targets and objects already disposed are skipped, so
                // only live objects are disposed below.
                WeakReferenceT<ViewerObject> wrp = m_Map_ID_TO_ViewerObject[id];
                if (null != wrp)
                    {
                    ViewerObject p = wrp.Target;
                    if (null != p && !p.IsDisposedViewerObject) 
                        {
                        op.Add(p);
                        }
                    }
                }

            if(op.Count > 0)
                {
                // Disposal runs outside the lock, and the lock is then tried again, with the same
                // 5000 ms limit, before the map is cleared.
                if(localLockTaken)
                    System.Threading.Monitor.Exit(m_Map_ID_TO_ViewerObject);//release lock, or deadlock

                foreach (ViewerObject p in op)  
                    p?.Dispose();

                localLockTaken = false;
                System.Threading.Monitor.TryEnter(m_Map_ID_TO_ViewerObject, 5000, ref localLockTaken);
                               }
             // The map is cleared whether or not the lock was obtained on the second attempt.
             m_Map_ID_TO_ViewerObject.Clear();

            if (localLockTaken)
                System.Threading.Monitor.Exit(m_Map_ID_TO_ViewerObject);
            }


             // A local copy of m_pInfo keeps the null check and the later use on the same
             // instance.
             ViewerDotNetSerializableInfo info = m_pInfo;
             
             if (null != info)
                 {
                 List<ViewerObject> lo = info.m_PickableObjects;
                 if(null!=lo)
                    {
                    lo.Clear();
                    }
                 }

             
             {
            List<ObjectPartInfo> lopi = m_ObjectsUnderCursor;
            if(null!=lopi)
                {
                lopi.Clear();
                }
            }
  
           {
            List<ObjectPartInfo> lopi = m_ObjectsUnderCursorConsideringRenderDepthOffset;
            if(null!=lopi)
                {
                lopi.Clear();
                }
            }

            // A new ScaleSettings replaces the previous one, so the next scene starts from default
            // scaling.
            this.ScaleSettings = new ScaleSettings();

            // A collection is forced only while the control is not disposed.
            if (!m_IsDisposed)
                {
                GC.Collect(); //release references to objects
                }


             GC.KeepAlive(this);
             }


        ///A list of references to the objects the user has selected
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]///hide this property from the designer
        public List<ViewerObject> SelectedObjects
            {
            // Builds a new list on each read, holding the non-null objects that are both added to
            // the viewer and selected; it returns null when ViewerObjects is null.
            get
                {
		List<ViewerObject> lop = ViewerObjects;
		if(null==lop)
			{
			return null;
			}

                List<ViewerObject> vop = new List<ViewerObject>(lop.Count);

                using (var ien = lop.GetEnumerator())
                while(ien.MoveNext())
                    {
                    ViewerObject t = ien.Current;
                    if (null != t)
                        {
                        if (t.IsAddedToViewer && t.IsSelected)
                            {
                            vop.Add(t);
                            }
                        }
                    }

                GC.KeepAlive(this);
                
                return vop;
                }
            // Works in two passes. First every given object that is added to this viewer is
            // selected; then every object in ViewerObjects that is not in value is deselected.
            // Example: with A, B and C, where B is selected, assigning [A] leaves only A selected.
            // value must be non-null.
            set
                {
                foreach (ViewerObject v in value)
                    {
                    if(null!=v && v.IsAddedToViewer && v.Viewer==this)
                        v.IsSelected = true;
                    }

                List<ViewerObject> lop = ViewerObjects;
                if(null!=lop)
                    {
			using (var ien = lop.GetEnumerator())
			while(ien.MoveNext())
                        {
                        ViewerObject p = ien.Current;
                        if (!value.Contains(p))
                            p.IsSelected = false;
                        }

                    GC.KeepAlive(this);
                    }
                }
            }








        /// <summary>
        /// Stores the type mask in m_pInfo first, then sets Pickable on each object from
        /// isPickableType of its Type and counts the pickable ones. For example, five objects of
        /// which two qualify give a return value of 2. m_pInfo and ViewerObjects must be non-null.
        /// </summary>
        public int SetPickableObjectTypes(ViewerObjectType objectTypes)
            {
		int ret=0;

            ViewerDotNetSerializableInfo info = m_pInfo;   
            info.m_PickableObjectTypes = objectTypes;

			using (var ien = ViewerObjects.GetEnumerator())
			while(ien.MoveNext())
				{
				ViewerObject v = ien.Current;
                ViewerObjectType type = v.Type;
                bool b =  isPickableType(type);
                v.Pickable = b;
                if (b)
                    {
                    ret = ret + 1;
                    }
				}
               
            GC.KeepAlive(this);
            
            return ret;
            }


        ///Specify which types of objects are pickable (hilightable) and which not
        public void SetPickableObjectTypes()
            {
            // Passes ViewerObjectType.Undefined as the mask.
            SetPickableObjectTypes(ViewerObjectType.Undefined);
            }



        /// <summary>
        /// Forwards the string to the native print routine, with 0 as its second argument.
        /// </summary>
        public static void Printf(string str)
            {
            Module1.ViewerDotNet_MyPrintf(str, 0);
            }






        /// <summary>
        /// Fills in false for the final argument of the full overload.
        /// </summary>
        public System.Drawing.Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)]bool restoreProjectionSettingsAndMatrices, int maximumVerticalResolution)
        {
            return DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, maximumVerticalResolution, false);
        }
        /// <summary>
        /// Uses Int32.MaxValue as the maximum vertical resolution, together with the false default.
        /// </summary>
        public System.Drawing.Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution, [MarshalAs(UnmanagedType.U1)]bool restoreProjectionSettingsAndMatrices)
        {
            return DrawToImage(bottomLeft, right, up, horizontalResolution, restoreProjectionSettingsAndMatrices, Int32.MaxValue, false);
        }
        /// <summary>
        /// Restores projection settings and matrices by default. The chain runs from this overload
        /// to the five-argument one, then to the full overload with Int32.MaxValue and false.
        /// </summary>
        public System.Drawing.Image DrawToImage(Vec3 bottomLeft, Vec3 right, Vec3 up, int horizontalResolution)
        {
            return DrawToImage(bottomLeft, right, up, horizontalResolution, true);
        }






    	// Event declaration
        public event OnObjectsUnderCursorChangedEvent OnObjectsUnderCursorChanged; 
        /// <summary>
        /// Raises the event with the given viewer; nothing happens when no handler is subscribed.
        /// </summary>
        protected void raise_OnObjectsUnderCursorChanged(Viewer value0)
            {
            OnObjectsUnderCursorChangedEvent ocm = OnObjectsUnderCursorChanged;
            if (null != ocm)
                ocm(value0);
            }






    	// Event declaration
        public event OnAddObjectEvent OnAddObject; 
        
		}//end of class Viewer

		




}//end of namespace
