/*
 * Builds file-dialog filter strings, reports and sets the flags and counters that block context
 * menus, drawing and user input, and lays out context menu strips. The locks from the GetXxxLock
 * methods are the intended way to change the block counters; the properties here only read them,
 * and ContextMenusDisabled also folds in kiosk mode and native input suppression. Context menu
 * layout runs through a chain of PerformLayoutOnContextMenu overloads: strip, then item
 * collection, then item, then recursion into child items. Each overload first hands the work to
 * the renderer when it implements IToolStripProfessionalRendererApplyLayout. The file also holds
 * events with synchronized add/remove accessors, raise helpers, and highlight flags that refresh
 * every ViewerObject when they change.
 */
using MelsaRen;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace VelneBex;

public partial class Viewer
  : UserControl,
    IDisposable,
    ISerializable,
    IDeserializationCallback
{
    /// <summary>
    /// Filter for saving 2D images, derived from the mesh filter. When ShowOnlyStandardMeshes is
    /// false, the "Any" entry is taken out, the image entry is appended, and "Any" is added back
    /// after it, so "Any" stays last. For example "Mesh|*.stl|Any|*.*" becomes
    /// "Mesh|*.stl|Image|*.jpg;...|Any|*.*". When ShowOnlyStandardMeshes is true, the mesh filter
    /// is returned unchanged.
    /// </summary>
    public string FileDialog_Save2dImage_Filter
    {
        get
        {
            string saveMeshFilter = FileDialog_SaveMesh_Filter;
            if (!FileDialog_ShowOnlyStandardMeshes)
            {
                // Built from the same Gettext text as the entry appended below, so Replace finds
                // it, removing every occurrence, only when both texts match exactly.
                string oldValue = "|" + DotNetString.Gettext("Any") + "|*.*";
                saveMeshFilter = saveMeshFilter.Replace(oldValue, "");
                saveMeshFilter = saveMeshFilter + "|" + DotNetString.Gettext("Image") + "|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                // With encrypted output the result ends at the image entry, and the "Any" entry
                // removed above is not put back.
                if (CustomerOutputEncrypted)
                    return saveMeshFilter;
                saveMeshFilter = saveMeshFilter + "|" + DotNetString.Gettext("Any") + "|*.*";
            }
            return saveMeshFilter;
        }
    }

    public bool FileDialog_ShowOnlyStandardMeshes
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return _fileDialog_ShowOnlyStandardMeshes;
        }
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            _fileDialog_ShowOnlyStandardMeshes = value;
        }
    }

    /// <summary>
    /// Returns a semicolon-separated extension list for point-cloud save dialogs, or an empty
    /// string when the static FileDialogFilter_AllowPointClouds switch is off.
    /// </summary>
    public string FileDialog_SavePointCloud_Extensions
    {
        get
        {
            if (!Viewer.FileDialogFilter_AllowPointClouds)
                return "";
            // Strings.Len treats a null string as length 0, so a missing native extension counts
            // the same as an empty one in both checks below.
            string withNormalsExtension = MelsaRenNatives.CryptoPointCloudWithNormalsExtension;
            if (CustomerOutputEncrypted && Strings.Len((object) withNormalsExtension) == 0)
                withNormalsExtension = MelsaRenNatives.CryptoMeshSaveExtension;
            // Encrypted output offers a single pattern: "*" plus the native extension, or plus the
            // mesh save extension when the first is empty.
            if (CustomerOutputEncrypted)
                return "*" + withNormalsExtension;
            string str = "*.xyzn;*.xyznb;*.xyz;*.asc;*.curve";
            // Unencrypted output keeps the five fixed patterns and appends the native one only
            // when it exists. For an extension E the result ends in ";*E".
            if (Strings.Len((object) withNormalsExtension) > 0)
                str = str + ";*" + withNormalsExtension;
            return str;
        }
    }

    /// <summary>
    /// Static, so one value is shared by every Viewer instance and read by
    /// FileDialog_SavePointCloud_Extensions on each access.
    /// </summary>
    public static bool FileDialogFilter_AllowPointClouds
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return Viewer.m_FileDialogFilter_AllowPointClouds;
        }
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            Viewer.m_FileDialogFilter_AllowPointClouds = value;
        }
    }

    /// <summary>
    /// Static switch shared by all Viewer instances, like FileDialogFilter_AllowPointClouds.
    /// </summary>
    public static bool FileDialogFilter_AllowForeignDataType1
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return Viewer.m_FileDialogFilter_AllowForeignDataType1;
        }
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            Viewer.m_FileDialogFilter_AllowForeignDataType1 = value;
        }
    }

    /// <summary>
    /// True when any of three sources blocks menus: the disabled counter is above zero, KioskMode
    /// is above zero, or the native viewer reports suppressed user input.
    /// </summary>
    public bool ContextMenusDisabled
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return this.m_ContextMenusDisabled.Value > 0 || this.KioskMode > 0 || this.SuppressUserInput;
        }
    }

    public bool ContextMenusDisabled_AlsoDisableExpertWizardButton
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            // Reads its own counter, which is separate from the one behind ContextMenusDisabled.
            // GC.KeepAlive keeps this Viewer reachable until the read has finished.
            int num = this.m_ContextMenusDisabled_ExpertWizardButtonDisabled.Value > 0 ? 1 : 0;
            GC.KeepAlive(this);
            return num != 0;
        }
    }

    /// <summary>
    /// Sets the one-shot flag only while the right mouse button is held down. If the button is
    /// already up when this is called, it does nothing.
    /// </summary>
    public void SetContextMenuDisabledForNextMouseUpEvent()
    {
        if ((Control.MouseButtons & MouseButtons.Right) == MouseButtons.None)
            return;
        this.m_ContextMenusDisabledForNextMouseUpEvent = true;
    }

    /// <summary>
    /// The lock constructor gets the negation of the argument: true passes false, and false passes
    /// true.
    /// </summary>
    public ContextMenusDisabledLock GetContextMenusDisabledLock([MarshalAs(UnmanagedType.U1)] bool alsoDisabledExpertWizardButton)
    {
        byte num = !alsoDisabledExpertWizardButton ? (byte) 1 : (byte) 0;
        return new ContextMenusDisabledLock(this, num != 0);
    }

    /// <summary>
    /// Convenience overload that passes false, so the lock constructor receives true.
    /// </summary>
    public ContextMenusDisabledLock GetContextMenusDisabledLock() => 
        this.GetContextMenusDisabledLock(false);

    public System.Nullable<Color> BackColorWhenContextMenuDisabled
    {
        get => this.m_BackColorWhenContextMenuDisabled;
        // Calls updatedContextMenusDisabled after storing the value, so a new color, or null,
        // takes effect at once and not at the next change of the disabled state.
        set
        {
            this.m_BackColorWhenContextMenuDisabled = value;
            this.updatedContextMenusDisabled();
        }
    }

    public bool SuppressDraw
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            int num = this.m_SuppressDraw.Value > 0 ? 1 : 0;
            GC.KeepAlive(this);
            return num != 0;
        }
    }

    /// <summary>
    /// The other overloads below pass -1 whenever no timeout is given, and omit the dispose
    /// behaviour when it is not given.
    /// </summary>
    public Viewer.SuppressDrawLock GetSuppressDrawLock(
        int waitForAllDrawingToBeFinishedTimeout,
        SuppressDrawLock.OnDisposeBehaviour onDisposeBehaviour)
    {
        return new SuppressDrawLock(this, waitForAllDrawingToBeFinishedTimeout, onDisposeBehaviour);
    }

    public Viewer.SuppressDrawLock GetSuppressDrawLock(int waitForAllDrawingToBeFinishedTimeout) => 
        new SuppressDrawLock(this, waitForAllDrawingToBeFinishedTimeout);

    public Viewer.SuppressDrawLock GetSuppressDrawLock(
        SuppressDrawLock.OnDisposeBehaviour onDisposeBehaviour)
    {
        return new SuppressDrawLock(this, -1, onDisposeBehaviour);
    }

    public Viewer.SuppressDrawLock GetSuppressDrawLock() => 
        new SuppressDrawLock(this, -1);

    /// <summary>
    /// Reads the flag from the native viewer. Before a native viewer exists the pointer is null and
    /// the property reports false.
    /// </summary>
    public unsafe bool SuppressUserInput
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            MelsaRen.Viewer* viewerNative = this.getViewerNative();
            if (viewerNative == null)
            {
                GC.KeepAlive(this);
                return false;
            }
            bool flag = Module1.Viewer_GetSuppressUserInput(viewerNative);
            GC.KeepAlive(this);
            return flag;
        }
    }

    public Viewer.SuppressUserInputLock GetSuppressUserInputLock() => 
        new SuppressUserInputLock(this);

    public Viewer.SuppressUserZoomLock GetSuppressUserZoomLock() => 
        new SuppressUserZoomLock(this);

    /// <summary>
    /// Same pattern as SuppressUserInput, reading the native zoom flag. A null native viewer yields
    /// false.
    /// </summary>
    public unsafe bool SuppressUserZoom
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            MelsaRen.Viewer* viewerNative = this.getViewerNative();
            if (viewerNative == null)
                return false;
            bool flag = Module1.Viewer_GetSuppressUserZoom(viewerNative);
            GC.KeepAlive(this);
            return flag;
        }
    }

    public static string RetValToString(RetVal rv) => Module1.RetValToString(rv);

    /// <summary>
    /// Lays out one menu item and, up to maxDepth levels, its dropdown children. A renderer that
    /// implements IToolStripProfessionalRendererApplyLayout gets the whole job. Its third argument
    /// is the screen point when one is given, and otherwise this Viewer.
    /// </summary>
    public void PerformLayoutOnContextMenu(
        System.Windows.Forms.ToolStripItem tm,
        int maxDepth,
        System.Nullable<Point> pointInScreenCoordinatesWhereItIsSupposedToBeShown)
    {
        if (tm == null)
            return;
        using (BenchmarkToken benchmarkToken = new BenchmarkToken("PerformLayoutOnContextMenu(ItemText=" + tm.Text + ", ItemName=" + tm.Name + ", ItemTag=" + RuntimeHelpers.GetObjectValue(tm.Tag) + ")"))
        {
            if (m_ContextMenuToolStripRenderer is IToolStripProfessionalRendererApplyLayout contextMenuToolStripRenderer)
            {
                contextMenuToolStripRenderer.ApplyLayoutOnContextMenu(tm, maxDepth, pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue ? RuntimeHelpers.GetObjectValue(pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value) : RuntimeHelpers.GetObjectValue(this));
                GC.KeepAlive(this);
            }
            else
            {
                System.Windows.Forms.ToolStripMenuItem toolStripMenuItem = tm as System.Windows.Forms.ToolStripMenuItem;
                // Items named VertexFeatures or VertexSurfaceTypes are left untouched when they
                // are ToolStripMenuItems, and so are their children.
                if (!(toolStripMenuItem != null && (toolStripMenuItem.Name == "VertexFeatures" || toolStripMenuItem.Name == "VertexSurfaceTypes")))
                {
                    tm.AutoToolTip = false;
                    tm.Overflow = System.Windows.Forms.ToolStripItemOverflow.Never;
                    // Recursion decrements maxDepth. With maxDepth 2, the item, its children
                    // (depth 1) and its grandchildren (depth 0) are adjusted, but the
                    // grandchildren's own dropdowns are not walked.
                    if (maxDepth > 0 && toolStripMenuItem != null && toolStripMenuItem.HasDropDownItems && toolStripMenuItem.DropDownItems != null)
                    {
                        foreach (System.Windows.Forms.ToolStripItem tm1 in toolStripMenuItem.DropDownItems)
                        {
                            // Under StatisticsMenu the two vertex entries are skipped by name
                            // here, whatever their item type, before recursion.
                            if (!((toolStripMenuItem.Name == "StatisticsMenu") && (string.Compare(tm1.Name, "VertexFeatures") == 0 || string.Compare(tm1.Name, "VertexSurfaceTypes") == 0)))
                                this.PerformLayoutOnContextMenu(tm1, maxDepth - 1, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
                        }
                    }
                    // Switching AutoSize off and back on makes the item compute its size again
                    // after the changes above. Items with AutoSize off keep their fixed size.
                    if (tm.AutoSize)
                    {
                        tm.AutoSize = false;
                        tm.AutoSize = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Fixed-depth entry point (two levels) for a single item. Without a suitable renderer it falls
    /// through to the recursive overload; a null item is rejected there.
    /// </summary>
    public void PerformLayoutOnContextMenu(
        System.Windows.Forms.ToolStripItem tm,
        System.Nullable<Point> pointInScreenCoordinatesWhereItIsSupposedToBeShown)
    {
        IToolStripProfessionalRendererApplyLayout contextMenuToolStripRenderer = m_ContextMenuToolStripRenderer as IToolStripProfessionalRendererApplyLayout;
        if (contextMenuToolStripRenderer != null)
        {
            contextMenuToolStripRenderer.ApplyLayoutOnContextMenu(tm, 2, pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue ? RuntimeHelpers.GetObjectValue(pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value) : RuntimeHelpers.GetObjectValue(this));
            GC.KeepAlive(this);
        }
        else
            this.PerformLayoutOnContextMenu(tm, 2, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
    }

    /// <summary>
    /// Walks a whole item collection. Without a suitable renderer, each item goes through the
    /// depth-2 single-item overload.
    /// </summary>
    public void PerformLayoutOnContextMenu(
        System.Windows.Forms.ToolStripItemCollection tm,
        System.Nullable<Point> pointInScreenCoordinatesWhereItIsSupposedToBeShown)
    {
        if (tm == null)
            return;
        IToolStripProfessionalRendererApplyLayout contextMenuToolStripRenderer = this.m_ContextMenuToolStripRenderer as IToolStripProfessionalRendererApplyLayout;
        if (contextMenuToolStripRenderer != null)
        {
            contextMenuToolStripRenderer.ApplyLayoutOnContextMenu(tm, 2, pointInScreenCoordinatesWhereItIsSupposedToBeShown.HasValue ? RuntimeHelpers.GetObjectValue(pointInScreenCoordinatesWhereItIsSupposedToBeShown.Value) : RuntimeHelpers.GetObjectValue(this));
            GC.KeepAlive(this);
        }
        else
        {
            // The cast picks the enumerator of the base collection type. Each item then checks the
            // renderer again and, finding none, uses the manual recursion.
            foreach (System.Windows.Forms.ToolStripItem tm1 in (ArrangedElementCollection) tm)
                this.PerformLayoutOnContextMenu(tm1, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
        }
    }

    /// <summary>
    /// Layout is suspended while items are adjusted. ResumeLayout(true) then applies the pending
    /// layout once, and the AutoSize toggle makes the strip size itself from the final item sizes.
    /// </summary>
    public void PerformLayoutOnContextMenu(
        ToolStrip strip,
        System.Nullable<Point> pointInScreenCoordinatesWhereItIsSupposedToBeShown)
    {
        if (strip == null)
            return;
        strip.SuspendLayout();
        this.PerformLayoutOnContextMenu(strip.Items, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
        strip.CanOverflow = false;
        strip.ShowItemToolTips = false;
        strip.ResumeLayout(true);
        strip.AutoSize = false;
        strip.AutoSize = true;
        GC.KeepAlive(this);
    }

    /// <summary>
    /// Turns off the drop shadow first. The explicit cast selects the ToolStrip overload; without
    /// it, this overload would call itself.
    /// </summary>
    public void PerformLayoutOnContextMenu(
        ContextMenuStrip strip,
        System.Nullable<Point> pointInScreenCoordinatesWhereItIsSupposedToBeShown)
    {
        if (strip == null)
            return;
        strip.DropShadowEnabled = false;
        this.PerformLayoutOnContextMenu((ToolStrip) strip, pointInScreenCoordinatesWhereItIsSupposedToBeShown);
    }

    /// <summary>
    /// Synchronized accessors lock on this instance, so concurrent subscribe and unsubscribe calls
    /// cannot lose a handler when Delegate.Combine or Remove replaces the field. The other events
    /// below use the same pattern.
    /// </summary>
    public event OnCreateContextMenuEvent OnCreateContextMenu
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnCreateContextMenuHandler = (OnCreateContextMenuEvent) Delegate.Combine(m_OnCreateContextMenuHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnCreateContextMenuHandler = (OnCreateContextMenuEvent) Delegate.Remove(m_OnCreateContextMenuHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnCreateContextMenu(object value0, System.Windows.Forms.ToolStripItemCollection value1)
    {
        // The field is copied to a local first, so a concurrent unsubscribe that sets it to null
        // cannot cause a null call between the check and the invoke. The raise helpers below do
        // the same.
        OnCreateContextMenuEvent handler = this.m_OnCreateContextMenuHandler;
        if (handler == null)
            return;
        handler(value0, value1);
    }

    public event GetContextMenuStripContentEvent GetContextMenuStripContent
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_GetContextMenuStripContentHandler = (GetContextMenuStripContentEvent) Delegate.Combine(m_GetContextMenuStripContentHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_GetContextMenuStripContentHandler = (GetContextMenuStripContentEvent) Delegate.Remove(m_GetContextMenuStripContentHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_GetContextMenuStripContent(System.Windows.Forms.ToolStripItemCollection value0, ObjectPartInfo value1)
    {
        GetContextMenuStripContentEvent handler = this.m_GetContextMenuStripContentHandler;
        if (handler == null)
            return;
        handler(value0, value1);
    }

    public event OnContextMenuBeforePerformLayoutEvent OnContextMenuBeforePerformLayout
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnContextMenuBeforePerformLayoutHandler = (OnContextMenuBeforePerformLayoutEvent) Delegate.Combine(m_OnContextMenuBeforePerformLayoutHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnContextMenuBeforePerformLayoutHandler = (OnContextMenuBeforePerformLayoutEvent) Delegate.Remove(m_OnContextMenuBeforePerformLayoutHandler, value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The point and flag are passed by reference. Each handler in the chain sees what earlier
    /// handlers wrote, and the caller gets the last values.
    /// </summary>
    protected void raise_OnContextMenuBeforePerformLayout(
        object value0,
        System.Windows.Forms.ContextMenuStrip value1,
        ref Point value2,
        ref bool value3)
    {
        OnContextMenuBeforePerformLayoutEvent handler = this.m_OnContextMenuBeforePerformLayoutHandler;
        if (handler == null)
            return;
        handler(value0, value1, ref value2, ref value3);
    }

    public event OnContextMenuShownEvent OnContextMenuShown
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnContextMenuShownHandler = (OnContextMenuShownEvent) Delegate.Combine(m_OnContextMenuShownHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnContextMenuShownHandler = (OnContextMenuShownEvent) Delegate.Remove(m_OnContextMenuShownHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnContextMenuShown(System.Windows.Forms.ContextMenuStrip value0)
    {
        OnContextMenuShownEvent handler = this.m_OnContextMenuShownHandler;
        if (handler == null)
            return;
        handler(value0);
    }

    public event OnContextMenuImmediatlyBeforeShowEvent OnContextMenuImmediatlyBeforeShow
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnContextMenuImmediatlyBeforeShowHandler = (OnContextMenuImmediatlyBeforeShowEvent) Delegate.Combine(m_OnContextMenuImmediatlyBeforeShowHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnContextMenuImmediatlyBeforeShowHandler = (OnContextMenuImmediatlyBeforeShowEvent) Delegate.Remove(m_OnContextMenuImmediatlyBeforeShowHandler, value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Handlers may move the show point through the ref parameter, and the caller receives the
    /// final value.
    /// </summary>
    protected void raise_OnContextMenuImmediatlyBeforeShow(
        object value0,
        System.Windows.Forms.ContextMenuStrip value1,
        ref Point value2)
    {
        OnContextMenuImmediatlyBeforeShowEvent handler = this.m_OnContextMenuImmediatlyBeforeShowHandler;
        if (handler == null)
            return;
        handler(value0, value1, ref value2);
    }

    public event OnCreateCutViewContextMenuEvent OnCreateCutViewContextMenu
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnCreateCutViewContextMenuHandler = (OnCreateCutViewContextMenuEvent) Delegate.Combine(m_OnCreateCutViewContextMenuHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnCreateCutViewContextMenuHandler = (OnCreateCutViewContextMenuEvent) Delegate.Remove(m_OnCreateCutViewContextMenuHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnCreateCutViewContextMenu(System.Windows.Forms.ToolStripItemCollection value0, ObjectPartInfo value1)
    {
        OnCreateCutViewContextMenuEvent handler = this.m_OnCreateCutViewContextMenuHandler;
        if (handler == null)
            return;
        handler(value0, value1);
    }

    /// <summary>
    /// Public wrapper that lets outside code fire the cut-view menu event with its own item
    /// collection and part info.
    /// </summary>
    public void RaiseOnCreateCutViewContextMenuEvent(
        System.Windows.Forms.ToolStripItemCollection contextMenu,
        ObjectPartInfo partInfo)
    {
        this.raise_OnCreateCutViewContextMenu(contextMenu, partInfo);
    }

    public event TemporaryExternal3DMouseEventBlockedCheckerEventHandler TemporaryExternal3DMouseEventBlockedChecker
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_TemporaryExternal3DMouseEventBlockedCheckerHandler = (TemporaryExternal3DMouseEventBlockedCheckerEventHandler) Delegate.Combine(m_TemporaryExternal3DMouseEventBlockedCheckerHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_TemporaryExternal3DMouseEventBlockedCheckerHandler = (TemporaryExternal3DMouseEventBlockedCheckerEventHandler) Delegate.Remove(m_TemporaryExternal3DMouseEventBlockedCheckerHandler, value);
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// With several handlers the ref flag is shared, so a later handler can overwrite an earlier
    /// handler's answer.
    /// </summary>
    protected void raise_TemporaryExternal3DMouseEventBlockedChecker(Viewer value0, ref bool value1)
    {
        TemporaryExternal3DMouseEventBlockedCheckerEventHandler handler = this.m_TemporaryExternal3DMouseEventBlockedCheckerHandler;
        if (handler == null)
            return;
        handler(value0, ref value1);
    }

    /// <summary>
    /// Starts at false and asks the subscribers. With no subscribers the result is always false.
    /// </summary>
    public bool TemporaryExternal3DMouseEventBlocked
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            bool flag = false;
            this.raise_TemporaryExternal3DMouseEventBlockedChecker(this, ref flag);
            return flag;
        }
    }

    public event KeyEventHandler OnViewerKeyDown
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnViewerKeyDownHandler = (KeyEventHandler) Delegate.Combine(m_OnViewerKeyDownHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnViewerKeyDownHandler = (KeyEventHandler) Delegate.Remove(m_OnViewerKeyDownHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerKeyDown(object value0, KeyEventArgs value1)
    {
        KeyEventHandler handler = this.m_OnViewerKeyDownHandler;
        if (handler == null)
            return;
        handler(value0, value1);
    }

    /// <summary>
    /// Raises the event with this Viewer as sender, whoever calls it.
    /// </summary>
    public void InvokeOnViewerKeyDownEvent(KeyEventArgs e)
    {
        this.raise_OnViewerKeyDown(this, e);
    }

    public event KeyEventHandler OnViewerKeyUp
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnViewerKeyUpHandler = (KeyEventHandler) Delegate.Combine(m_OnViewerKeyUpHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnViewerKeyUpHandler = (KeyEventHandler) Delegate.Remove(m_OnViewerKeyUpHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerKeyUp(object value0, KeyEventArgs value1)
    {
        KeyEventHandler handler = this.m_OnViewerKeyUpHandler;
        if (handler == null)
            return;
        handler(value0, value1);
    }

    public void InvokeOnViewerKeyUpEvent(KeyEventArgs e)
    {
        this.raise_OnViewerKeyUp(this, e);
    }

    public event OnViewerObjectSelectedEvent OnViewerObjectSelected
    {
        [MethodImpl(MethodImplOptions.Synchronized)]
        add
        {
            this.m_OnViewerObjectSelectedHandler = (OnViewerObjectSelectedEvent) Delegate.Combine(m_OnViewerObjectSelectedHandler, value);
            GC.KeepAlive(this);
        }
        [MethodImpl(MethodImplOptions.Synchronized)]
        remove
        {
            this.m_OnViewerObjectSelectedHandler = (OnViewerObjectSelectedEvent) Delegate.Remove(m_OnViewerObjectSelectedHandler, value);
            GC.KeepAlive(this);
        }
    }

    protected void raise_OnViewerObjectSelected(ViewerObject value0)
    {
        OnViewerObjectSelectedEvent handler = this.m_OnViewerObjectSelectedHandler;
        if (handler == null)
            return;
        handler(value0);
    }

    /// <summary>
    /// Forwards the object to subscribers unchanged. Null is not filtered out here.
    /// </summary>
    public void InvokeOnViewerObjectSelectedEvent(ViewerObject obj)
    {
        this.raise_OnViewerObjectSelected(obj);
    }

    public bool VisualizeSelectedDisabled
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return m_VisualizeSelectedDisabled;
        }
        // Only a real change triggers the refresh. Each ViewerObject then recomputes its
        // illumination color, so the new setting is visible without touching the objects one by
        // one.
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            if (m_VisualizeSelectedDisabled != value)
            {
                m_VisualizeSelectedDisabled = value;
                foreach (ViewerObject viewerObject in ViewerObjects)
                    viewerObject.updateIlluminationColorToObject3d(false);
            }
            GC.KeepAlive(this);
        }
    }

    public bool VisualizeSelectedIsUsingFreeformAllowedColor
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return m_VisualizeSelectedIsUsingFreeformAllowedColor;
        }
        // Same change-only refresh of every ViewerObject's illumination color as
        // VisualizeSelectedDisabled.
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            if (m_VisualizeSelectedIsUsingFreeformAllowedColor != value)
            {
                m_VisualizeSelectedIsUsingFreeformAllowedColor = value;
                foreach (ViewerObject viewerObject in ViewerObjects)
                    viewerObject.updateIlluminationColorToObject3d(false);
            }
            GC.KeepAlive(this);
        }
    }

    public double TruSmileSelectedColorInfluence
    {
        get => m_SollaDorSelectedColorInfluence;
        // Clamps the value to the range 0..1. For example, -0.5 is stored as 0, 1.7 as 1, and 0.3
        // unchanged. NaN fails both comparisons and is stored as it is.
        set
        {
            double num;
            if (value < 0.0)
                num = 0.0;
            else
                num = value > 1.0 ? 1.0 : value;
            m_SollaDorSelectedColorInfluence = num;
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// Plain storage. Unlike the visualize flags, setting it does not refresh the ViewerObjects.
    /// </summary>
    public System.Nullable<Color> TruSmileSelectedColor
    {
        get => m_SollaDorSelectedColor;
        set => m_SollaDorSelectedColor = value;
    }

    public bool VisualizeDisableAllHighlightEffects
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return m_VisualizeDisableAllHighlightEffects;
        }
        // Change-only, with the same per-object illumination refresh as the other visualize flags.
        [param:MarshalAs(UnmanagedType.U1)] set
        {
            if (m_VisualizeDisableAllHighlightEffects != value)
            {
                m_VisualizeDisableAllHighlightEffects = value;
                foreach (ViewerObject viewerObject in ViewerObjects)
                    viewerObject.updateIlluminationColorToObject3d(false);
            }
            GC.KeepAlive(this);
        }
    }

    /// <summary>
    /// The attribute keeps the designer from writing this property into generated code. The getter
    /// returns a constant.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public bool MathUseLAPACK
    {
        [return:MarshalAs(UnmanagedType.U1)] get
        {
            return true;
        }
        [param:MarshalAs(UnmanagedType.U1)] set
        {
        }
    }
}
