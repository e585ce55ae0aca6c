using System;
using System.Collections.Generic;
using System.Threading;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using MelsaRen;
using System.Diagnostics;

namespace VelneBex
{
	public partial class Viewer : UserControl, ISerializable, IDeserializationCallback
    {
        public event OnVisibilityChangedEvent OnVisibilityOfObjectChanged
        {
            // Synchronized on an instance accessor locks on this, so add and remove are serialized
            // with each other and with other synchronized members.
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                alrg = (OnVisibilityChangedEvent)Delegate.Combine(alrg, value);
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                alrg = (OnVisibilityChangedEvent)Delegate.Remove(alrg, value);
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
            }
        }

        /// <summary>
        /// Callers that may be off the UI thread should use RaiseOnVisiblityOfObjectChangedEvent,
        /// which marshals to the UI thread before calling this.
        /// </summary>
        [SpecialName]
        protected void raise_OnVisibilityOfObjectChanged(ViewerObject value0)
        {
            // Read the delegate into a local so a concurrent remove between the null test and the
            // call cannot leave a null to invoke.
            var handler = alrg;
            if (handler != null) handler(value0);
        }


        public void RaiseOnVisiblityOfObjectChangedEvent(ViewerObject obj)
        {
            // If the window handle does not exist yet, InvokeRequired is false and the event is
            // raised on the calling thread. BeginInvoke returns at once, so handlers run later on
            // the UI thread.
            if (InvokeRequired)
            {
                //we have no idea on which thread this component lives, so
                //syncronize our update events with the correct (GUI) thread!
                BeginInvoke(new OnVisibilityChangedEvent(RaiseOnVisiblityOfObjectChangedEvent), new object[] { obj });
            }
            else
            {
                raise_OnVisibilityOfObjectChanged(obj);
            }
        }

        public event OnPrintfFromMelsaRenEvent OnPrintfFromMelsaRen
        {
            [MethodImpl(MethodImplOptions.Synchronized)]
            add
            {
                printfFromMelsaRenHandler = (OnPrintfFromMelsaRenEvent)Delegate.Combine(printfFromMelsaRenHandler, value);
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
            }
            [MethodImpl(MethodImplOptions.Synchronized)]
            remove
            {
                printfFromMelsaRenHandler = (OnPrintfFromMelsaRenEvent)Delegate.Remove(printfFromMelsaRenHandler, value);
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
            }
        }

        [SpecialName]
        protected void raise_OnPrintfFromMelsaRen(string value0, int value1)
        {
            var handler = printfFromMelsaRenHandler;
            if (handler != null) handler(value0, value1);
        }


        #region Static Functions

        public void SetMousePositionDirectlyByRenderer(System.Drawing.Point v)
        {
            unsafe
            {
                // Does nothing unless both the native viewer and its aizr() object exist. The two
                // branches issue their native calls in different orders.
                if (m_pViewer != null && m_pViewer->aizr() != null)
                {
                    if (m_pViewer->ajgg(0, 0, 0, 0, 0) > 0)
                    {
                        m_pViewer->ajiq(v.X, v.Y, true);
                        m_pViewer->ajip(v.X, v.Y);
                    }
                    else
                    {
                        m_pViewer->aizr()->ajio(v.X, v.Y);
                        m_pViewer->ajiq(v.X, v.Y, true);
                    }
                }
            }
        }

        public static void CopyToolStripContent(ToolStripItemCollection from, ToolStripItemCollection to)
        {
            if (from != null && to != null)
            {
                // Moving a collection onto itself is skipped. It would remove and re-add every
                // item.
                if (from != to)
                {
                    // Snapshot the items first. Adding a ToolStripItem to another collection
                    // removes it from its current owner, which would change 'from' while it is
                    // being enumerated. The items are moved, not copied, so 'from' ends up empty.
                    var li = new List<ToolStripItem>(from.Count);
                    foreach (ToolStripItem c in from) li.Add(c);
                    foreach (ToolStripItem c in li) to.Add(c);
                }
            }

        }

        #endregion


        #region serialization


        public static System.Runtime.Serialization.SerializationBinder GetSerializationBinder()
        {
            return new ViewerDotNetSerializationBinder();
        }




        public static float SerializationFileFormatVersionMaxSupported
        {
            get
            {
                return Module1.ajzs();
            }
        }



        #endregion

        /// <summary>
        /// IsSerializingRightNow is only true during calls of GetObjectData and OnDeserialization. 
        /// this is useful to detect these calls from within OnVisibilityChanged and other visibility call context change events
        /// </summary>
        public virtual bool IsSerializingRightNow
        {
            get
            {
                // This is a counter rather than a flag, so nested serialization calls keep it true
                // until the outermost one finishes.
                return _IsSerializingRightNow > 0;
            }
        }

        public string FileDialog_LoadMesh_Filter
        {
            get
            {
                string extPlusFilter = "All Supported|*.stl;*.off;*.wrl;*.obj;*.eoff;*.eoffmeta;*.nest;*.gdm;*.curve;*.xyz;*.xyzn;*.xyznb;*.xyzc;*.ply";
                if (CustomerIDForBrandingPurposes == 4)
                    extPlusFilter += ";*.lcsdfa";

                string cryptoMeshLoadExt = MelsaRenNatives.CryptoMeshLoadExtension; // add auto decr
                // If no load extension is configured, the save extension is offered for loading
                // too, unless this is a PPU customer. CustomerPPU returns false here, so the
                // fallback applies whenever the load extension is empty.
                if (String.IsNullOrEmpty(cryptoMeshLoadExt) && !CustomerPPU)
                    cryptoMeshLoadExt = MelsaRenNatives.CryptoMeshSaveExtension;
                if (!String.IsNullOrEmpty(cryptoMeshLoadExt))
                    extPlusFilter += ";*" + cryptoMeshLoadExt;

                string cryptoPCNormalsExt = MelsaRenNatives.CryptoPointCloudWithNormalsExtension; // add auto decr
                if (!String.IsNullOrEmpty(cryptoPCNormalsExt))
                    extPlusFilter += ";*" + cryptoPCNormalsExt;

                if (FileDialogFilter_AllowForeignDataType1)
                    extPlusFilter += ";*.dcm";

                // Windows Forms filters are description|pattern pairs joined by '|', and one pair
                // may hold several patterns separated by ';'. An unbalanced pair count makes
                // FileDialog.Filter throw, so every addition must keep the pairs whole.
                string filter = extPlusFilter +
                    "|(*.off)|*.off" +
                    "|(*.stl)|*.stl" +
                    "|WRL(ASCII)|*.wrl" +
                    "|OBJ(ASCII)|*.obj" +
                    "|GDM|*.gdm" +
                    "|Extended Off File Format|*.eoff" +
                    "|Any|*.*";

                if (FileDialogFilter_AllowForeignDataType1)
                    filter += "|.dcm (Open Systems Only)|*.dcm";

                if (!String.IsNullOrEmpty(cryptoMeshLoadExt))
                    filter += "|*" + cryptoMeshLoadExt + "|*" + cryptoMeshLoadExt;
                if (!String.IsNullOrEmpty(cryptoPCNormalsExt))
                    filter += "|*" + cryptoPCNormalsExt + "|*" + cryptoPCNormalsExt;

                {
                    var netParams = MelsaRenNatives.CryptoMeshExtension_Nesting;
                    if (!String.IsNullOrEmpty(netParams))
                        filter += ";*" + netParams;

                    var interopCode = MelsaRenNatives.CryptoMeshExtension_NestingInterop;
                    // The interop extension is added only when it differs from the nesting one, so
                    // the same pattern is not listed twice.
                    if (!string.IsNullOrEmpty(interopCode) && !string.Equals(netParams, interopCode))
                        filter += ";*" + interopCode;
                }


                // Derive OBJ and PLY variants by replacing the last three characters of the
                // extension. For example, ".xmsh" (length 5) becomes ".xm", giving "*.xmobj" and
                // "*.xmply". Requiring length > 4 keeps at least two characters before the suffix.
                if (!string.IsNullOrEmpty(cryptoMeshLoadExt) && cryptoMeshLoadExt.Length > 4)
                {
                    var tl = cryptoMeshLoadExt.Substring(0, cryptoMeshLoadExt.Length - 3);
                    filter += ";*" + tl + "obj";
                    filter += ";*" + tl + "ply";
                }


                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                return filter;
            }
        }

        public string FileDialog_SaveMesh_Filter
        {
            get
            {
                string filter = "All Supported|*.stl";
                // add auto encr
                string cryptoMeshSaveExt = MelsaRenNatives.CryptoMeshSaveExtension;
                string cryptoPCSaveExt = FileDialog_SavePointCloud_Extensions;
                // When only standard meshes are shown, everything below is skipped and the filter
                // stays "All Supported|*.stl".
                if (!FileDialog_ShowOnlyStandardMeshes)
                {
                    filter += "; *.off; *.obj; *.ply";

                    if (!String.IsNullOrEmpty(cryptoMeshSaveExt))
                        filter += ";*" + cryptoMeshSaveExt;
                    if (!String.IsNullOrEmpty(cryptoPCSaveExt))
                        filter += ";*" + cryptoPCSaveExt;


                    // Same derivation as in the load filter. A five-character extension keeps its
                    // first two characters and gets "obj" or "ply" appended.
                    if (!string.IsNullOrEmpty(cryptoMeshSaveExt) && cryptoMeshSaveExt.Length > 4)
                    {
                        var tl = cryptoMeshSaveExt.Substring(0, cryptoMeshSaveExt.Length - 3);
                        filter += ";*" + tl + "obj";
                        filter += ";*" + tl + "ply";
                    }

                    filter +=
                "|(*.off)|*.off" +
                "|(*.stl)|*.stl" +
                "|OBJ(ASCII)|*.obj" +
                "|Extended Off File Format|*.eoff"
                ;

                    //LCSDFA
                    filter += "|LCSDFA|*.lcsdfa";
                    if (CustomerOutputEncrypted)
                    {
                        // An encrypted-output build drops every pair built so far. Only the
                        // encrypted pairs below remain, so no unencrypted format can be picked.
                        filter = "";//make sure there is NO pontential non encrypted export possible for PPUs
                    }
                    if (!String.IsNullOrEmpty(cryptoMeshSaveExt))
                    {
                        // Here the filter is empty, so this pair starts the string and needs no
                        // leading '|'. The else branch appends to existing pairs and does need it.
                        if (CustomerOutputEncrypted)
                            filter += cryptoMeshSaveExt + "|*" + cryptoMeshSaveExt;
                        else
                            filter += "|*" + cryptoMeshSaveExt + "|*" + cryptoMeshSaveExt;
                    }
                    // cryptoPCSaveExt already carries its own "*" prefixes, so it is used as the
                    // pattern without adding one.
                    if (!String.IsNullOrEmpty(cryptoPCSaveExt))
                        filter += "|PointClouds|" + cryptoPCSaveExt;



                    // Encrypted output returns before the "Any" pair is added, so no catch-all
                    // pattern is offered.
                    if (CustomerOutputEncrypted)
                    {
                        GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                        return filter;
                    }

                    filter += "|Any|*.*";
                }
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                return filter;
            }
        }

        public string FileDialog_Save2dImage_Filter
        {
            get
            {
                string filter = this.FileDialog_SaveMesh_Filter;
                // With only standard meshes shown, the mesh filter is returned unchanged: "All
                // Supported|*.stl".
                if (!FileDialog_ShowOnlyStandardMeshes)
                {
                    // Strip the trailing "Any" pair so the image pair can be added and "Any" stays
                    // last. Replace removes every occurrence.
                    filter = filter.Replace("|Any|*.*", "");
                    filter += "|Image|*.jpg;*.jpeg;*.png;*.bmp;*.gif";
                    if (CustomerOutputEncrypted)
                        filter = "";//make sure there is NO pontential non encrypted export possible for PPUs
                    else
                        filter += "|Any|*.*";
                }
                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                return filter;
            }
        }

        public bool FileDialog_ShowOnlyStandardMeshes
        {
            get { return _fileDialog_ShowOnlyStandardMeshes; }
            set { _fileDialog_ShowOnlyStandardMeshes = value; }
        }

        public string FileDialog_SavePointCloud_Extensions
        {
            get
            {
                // Returns "" when point clouds are disallowed. Callers test IsNullOrEmpty and then
                // add no point cloud pattern.
                if (FileDialogFilter_AllowPointClouds == false)
                {
                    GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                    return "";
                }

                string cryptoPCSaveExt = MelsaRenNatives.CryptoPointCloudWithNormalsExtension;
                // With encrypted output and no point cloud extension, the mesh save extension
                // stands in. Only that single encrypted pattern is returned, with none of the
                // plain point cloud types.
                if (CustomerOutputEncrypted && String.IsNullOrEmpty(cryptoPCSaveExt))
                    cryptoPCSaveExt = MelsaRenNatives.CryptoMeshSaveExtension;
                if (CustomerOutputEncrypted)
                {
                    GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                    return "*" + cryptoPCSaveExt;
                }

                string extPlusFilter = "*.xyzn;*.xyznb;*.xyz;*.asc;*.curve";
                if (!String.IsNullOrEmpty(cryptoPCSaveExt))
                    extPlusFilter += ";*" + cryptoPCSaveExt;

                GC.KeepAlive(this); //keep alive, since otherwise also the destructor can be called
                return extPlusFilter;
            }
        }

        public static bool FileDialogFilter_AllowPointClouds
        {
            get { return m_FileDialogFilter_AllowPointClouds; }
            set { m_FileDialogFilter_AllowPointClouds = value; }
        }

        public static bool FileDialogFilter_AllowForeignDataType1
        {
            get { return m_FileDialogFilter_AllowForeignDataType1; }
            set { m_FileDialogFilter_AllowForeignDataType1 = value; }

        }

        public bool ContextMenusDisabled
        {
            get
            {
                // Menus count as disabled while any disable lock is held, while KioskMode is above
                // zero, or while user input is suppressed.
                return (m_ContextMenusDisabled.Value > 0) || (KioskMode > 0) || SuppressUserInput;
            }
        }

        public bool ContextMenusDisabled_AlsoDisableExpertWizardButton
        {
            // The U1 attributes here and below make the bool cross native boundaries as one byte.
            // Managed callers are not affected.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool rv = m_ContextMenusDisabled_ExpertWizardButtonDisabled.Value > 0;
                // Keeps the control reachable until the value has been read, as the other
                // accessors do.
                GC.KeepAlive(this);
                return rv;
            }
        }

        /// <summary>
        /// Since our UI guys do not bother to call the lock function for these freaking custom editors with freaking
        /// mouse down events for the background that will show our stupid cad freaking context menues instead of their
        /// freaking expert ones, we need to insert code that reacts when the mouse down even on the next event following
        /// these calls ( MouseUp ) sets an internal flag (that works like a lock) setting freaking ContextMenusDisabled 
        /// on next context requests that allow that for a short period of time setting it back to non disabled thereafter.
        /// This way we can check that "state" in our cm popup requests and disable them being shown!
        /// </summary>
        public void SetContextMenuDisabledForNextMouseUpEvent()
        {
            // The flag is set only while the right mouse button is actually down. Called at any
            // other time this does nothing.
            if ((MouseButtons & MouseButtons.Right) != 0)
                m_ContextMenusDisabledForNextMouseUpEvent = true;
        }


        /// <param name="alsoDisabledExpertWizardButton">if true it will call a second lock that disables the display of 
        /// the expert wizard button in the right side top area...</param>
        public ContextMenusDisabledLock GetContextMenusDisabledLock([MarshalAs(UnmanagedType.U1)] bool alsoDisabledExpertWizardButton)
        {
            return new ContextMenusDisabledLock(this, alsoDisabledExpertWizardButton);
        }
        public ContextMenusDisabledLock GetContextMenusDisabledLock()
        {
            return GetContextMenusDisabledLock(false);
        }

        /// <summary>
        /// If != NULL, this custom backcolor will be used for the viewer when ContextMenusDisabled is true
        /// </summary>
        public Color? BackColorWhenContextMenuDisabled
        {
            get
            {
                return m_BackColorWhenContextMenuDisabled;
            }
            set
            {
                m_BackColorWhenContextMenuDisabled = value;
                // Re-applies the disabled state right away so a new back color shows without
                // waiting for the next lock change.
                updatedContextMenusDisabled();

            }
        }





        public bool SuppressDraw //cannot be static !!
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // True while at least one suppress-draw lock is outstanding, since the value is a
                // count.
                bool rv = m_SuppressDraw.Value > 0;
                GC.KeepAlive(this);
                return rv;
            }
        }

        public SuppressDrawLock GetSuppressDrawLock(int waitForAllDrawingToBeFinishedTimeout)
        {
            return new SuppressDrawLock(this, waitForAllDrawingToBeFinishedTimeout);
        }

        public SuppressDrawLock GetSuppressDrawLock()
        {
            return new SuppressDrawLock(this, -1);
        }

        public int Input3DMouseEnabled
        {
            get
            {
                unsafe
                {
                    // Without the native viewer, or if ajjo(0) fails, the getter reports 0 and the
                    // setter does nothing.
                    if (m_pViewer != null && m_pViewer->ajjo(0))
                    {
                        var rv = m_pViewer->ajhp();
                        GC.KeepAlive(this);
                        return rv ? 1 : 0;
                    }
                    GC.KeepAlive(this);
                    return 0;
                }
            }
            set
            {
                unsafe
                {
                    if (m_pViewer != null && m_pViewer->ajjo(0))
                    {
                        // Zero takes one native call and any other value takes the other, so every
                        // nonzero value acts like 1. The getter reports only 0 or 1.
                        if (value == 0)
                            m_pViewer->ajho();
                        else
                            m_pViewer->ajhn();
                        GC.KeepAlive(this);
                    }
                    else
                        GC.KeepAlive(this);
                }
            }
        }

        public int Input3DMouseModeFlags
        {
            get
            {
                unsafe
                {
                    // Without the native viewer the getter returns 0 and the setter below is
                    // silently ignored.
                    if (m_pViewer == null) return 0;
                    var rv = m_pViewer->ajtx();
                    GC.KeepAlive(this);
                    return rv;
                }
            }
            set
            {
                unsafe
                {
                    if (m_pViewer != null)
                        m_pViewer->ajtw(value);
                    GC.KeepAlive(this);
                }
            }
        }
        public bool Input3DMouseDisableButtonBindings
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    if (m_pViewer == null) return false;
                    var rv = m_pViewer->ajtu();
                    GC.KeepAlive(this);
                    return rv;
                }
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    if (m_pViewer != null)
                        m_pViewer->ajtt(value);
                    GC.KeepAlive(this);
                }
            }
        }

        public static int Input3DMouseViewModeFlagsForAllViewers
        {
            get { return Module1.ajud(); }
            set { Module1.ajuc(value); }
        }

        /// <summary>
        /// This will be used for all newly created viewers
        /// </summary>
        public static bool StylusPenSupportEnabledForNewViewers
        {
            get { return Viewer.m_StylusPenSupportEnabledForNewViewers; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { Viewer.m_StylusPenSupportEnabledForNewViewers = value; }
        }

        /// <summary>
        /// This will be used for all viewers (per instance, constructors read the static property above for defaults)
        /// </summary>
        public unsafe bool StylusPenSupportEnabled
        {
            get { return m_StylusPenSupportEnabled; }
            set
            {
                // The value is stored only once the native viewer exists. A value set before that
                // is dropped.
                if (m_pViewer != null)
                    m_StylusPenSupportEnabled = value;
            }
        }

        /// <summary>
        /// TRUE iff the same process had called StylusPenSupportEnabled at least ONCE somewhere
        /// </summary>
        public bool StylusPenWasUsedOnceSinceStart
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return Viewer.g_StylusPenWasUsedOnceSinceStart; }
        }

        public bool IsSingleObjectModeViewer
        {
            set
            {
                // This is write-only and replaces all mode flags. Any other bits set earlier
                // through Input3DMouseModeFlags are lost.
                if (value)
                    this.Input3DMouseModeFlags = 3;
                else
                    this.Input3DMouseModeFlags = 0;
            }
        }


        public bool DoEventsDuringForcedDraws
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_DoEventsDuringForcedDraws; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_DoEventsDuringForcedDraws = value; }
        }

        /// <summary>
        /// Used for testing only. Do NOT use otherwise!
        /// </summary>
        public static int WriteTrace(string thisIsVersion1, int id, string something2)
        {
            Thread.SpinWait(1);
            System.Diagnostics.Trace.WriteLine(thisIsVersion1 + id + something2);
            // Always returns 1. The trace line is the three arguments concatenated with no
            // separators.
            return 1;
        }

        public static bool ShowExpertsMenu
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                // The getter ignores the stored value. Setting true only clears m_HideExpertMenus,
                // which the QA property reads.
                return false;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                m_HideExpertMenus = !value;
            }
        }

        public static bool ShowExpertMenuForQATestingPurposesOnly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (ShowExpertsMenu)
                    return true;
                // The stored flag matters only when the process command line contains this switch.
                // Contains is a case-sensitive substring test over the whole command line.
                if (!CommandLine.Contains("/DebugShowWelnodorInternalTestMenus"))
                    return false;
                return !m_HideExpertMenus;
            }
        }








        public static string BuildInfo
        {
            get
            {
                return VelneBexInfo.BuildInfo;
            }
        }

        public static int BuildNumberDay
        {
            get
            {
                return 8820;
            }
        }

        public static string BuildSystemString
        {
            get
            {
                return "welnodor GmbH, Dental CAD, Build System, Date: 2024-02-24-22:00:00, BuildDay: 8820, Type: generic-lab-net6, Compiler: VC2022-64bit MSBuild: 17.6.3.22601 CL: 19.36.32545 CSC: 4.6.0-3.23329.3, DotNetVersion: 6.0, VSSolution: DentalCAD/DentalCADWithMelsaRenForScanners.sln, VSConfiguration: ReleaseNET6|x64, BranchName: release3.2, Revisions: selmetec/buildscripts.git@a72b8bc7b5bf55ed669e1614e68a4a2026aa3d09 selmetec/melsaren.git@21f1611502a523bc7de09ddf2d048e24f43597bd selmetec/melsaren.snk.git@79f7b9f95286951e0ccff7218b53156f3f86f12a selmetec/VelneBexCSharp.git@2c4334e1d53dc988de9ec0deff38e099ce508a86 selmetec/dentalcad.git@2f3c38f6f9a65d37b09a38d864fb7e5af7c8ae38 selmetec/DentalCADAppLibraryTester.git@11d998973275764baec9ed281200bc7b23d98783 selmetec/DentalCADexocam.git@f25de05e2583d5770698bd2bc8227a7a6305d270 selmetec/DentalCADLibrary.git@ff506771a750e9d8b375b25e045ded91da17dd0b selmetec/dentalconfig.git@0595fd1a545086973189f7be97d8d2efd50f685a selmetec/DentalConfigControl.git@8f69f10cc661402772c3bae7fadc4d3a3ba2fa86 selmetec/dentalscanners.git@af2d440aee206d7e00fb226b5ea16fa77c016483 selmetec/DLL.git@cd04004e7cadb23a6593f634312559f95bcbe311 selmetec/encryption.git@aa2763b4f3401a468bdea21c8f8a6a41810984ad selmetec/exocadlicenseclientcsharp.git@b4f05494fe8d57427c754f3e332a49c34b42a63c selmetec/exocsclientwebportal.git@987b0957e3e4f61a24f0d6d7b3038314bed133ca selmetec/exoImplantEditor.git@dd3568cb7a01d2b4129ca4bea420219dd0c66e6f selmetec/opensource.dll-licenses.git@d67b3574acfc83070af1f56bb907ca83193bd828 selmetec/Skins.git@7cb1eb48ab66b1645cdb41ea1ce559de469a0935 selmetec/snk.git@68095f78bf417ff470d5c0baaa78e73dce524c7e selmetec/toolselectioncontrolbinaries.git@1cb7cc497288a8f5b51fdf9a4fe1bfe8ebbdc53f selmetec/webviewExport.git@5d01a79061f6f6b120f23d0b6af12814f4fb08b7 evlelia/dentalcadapplaunchers.git@2488d035b95d478ab455e87215a9fe2136d8f54a evlelia/themida.git@4118cbfd66881c6c83f3ea68a5f972ad9ee61aad";
            }
        }

        public static bool IsInternalOrPrototypeVersion
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return VelneBexInfo.IsInternalOrPrototypeVersion;
            }
        }

        public static bool IsScanDongle
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

        public static bool IsDongleTypeWithoutCADByDefault
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        public static int CustomerID
        {
            get
            {
                return 6;
            }
        }
        public static int CustomerIDForBrandingPurposes
        {
            get
            {
                return 6;
            }
        }

        public static int BuildDongleType
        {
            get
            {
                return 2;
            }
        }
        static bool? CreateMaintenanceRequired_AllowOfflineUsageForEver(int targetCustomerID)
        {
            // Only the last three digits of the ID count. For example, 1052 % 1000 = 52 falls in
            // 51–80 and gives true, while 6 gives null. Null rather than false lets the caller
            // fall through to the next ID.
            if ((targetCustomerID % 1000 >= 51 && targetCustomerID % 1000 <= 80) ||
                (targetCustomerID % 1000 >= 40 && targetCustomerID % 1000 <= 49) ||
                targetCustomerID % 1000 == 58 //IDs for special customers (unlimited)
                )
                return true;
            else
                return null;
        }

        public static bool? IsMaintenanceRequiredAllowOfflineUsageForEverCustomerId
        {
            get
            {
                {
                    {
                        // CustomerID is tried first and DiDCustomer second, and the first non-null
                        // answer wins. CustomerID is 6 here, which maps to null, so the result
                        // comes from DiDCustomer or ends as null.
                        var x = CreateMaintenanceRequired_AllowOfflineUsageForEver(CustomerID);
                        if (x != null) return x;
                    }
                    {
                        var x = CreateMaintenanceRequired_AllowOfflineUsageForEver(DiDCustomer);
                        if (x != null) return x;
                    }
                    return null;
                }
            }
        }

        public static bool LCSDFASupported
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return MelsaRenNatives.GetAllowLCSDFADataType();
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                MelsaRenNatives.SetAllowLCSDFADataType(value);
            }
        }

        public static string Customer
        {
            get
            {
                return VelneBexInfo.Customer;
            }
        }

        public static string CommandLine
        {
            get
            {
                return Environment.CommandLine;
            }
        }

        public static bool CustomerPPU
        {
            get
            {
                return false;
            }
        }

        public static bool CustomerOutputEncrypted
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// If true, no files will be written automatically as part of offline mode visualization or ppu
        /// This is best done using an additional checks for CustomerOutputEncrypted as well.
        /// This can also be changed by the customer on the fly in expert mode.
        /// </summary>
        public static bool CustomerDisableOutputWriting
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return g_CustomerDisableOutputWritingForce;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                g_CustomerDisableOutputWritingForce = value;
            }
        }

        public static ulong DongleId
        {
            get
            {
                return VelneBexInfo.ZZZ_InternalDiD;
            }
        }

        public static int DiDVersion
        {
            get
            {
                return VelneBexInfo.DiDVersion;
            }
        }

        public static int DiDCustomer
        {
            get
            {
                return VelneBexInfo.DiDCustomer;
            }
        }


        /// <summary>
        /// If true, no scenes will EVER be written automatically as part of offline mode or PPU
        /// This is best done using an additional checks for CustomerOutputEncrypted as well.
        /// This can also be changed by the customer on the fly in expert mode.
        /// </summary>
        public static bool CustomerDisableOutputWritingScenes
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return g_CustomerDisableOutputWritingScenesForce;
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                g_CustomerDisableOutputWritingScenesForce = value;
            }
        }


        /// <summary>
        /// This is eq to ProcessHasFocus 
        /// </summary>
        public bool IsForegroundProcess
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                bool rv = Module1.ajhr();
                GC.KeepAlive(this);
                return rv;
            }
        }

        /// <summary>
        /// This is eq to m_LastActiveRendererAliveCheckFromApp from MelsaRen and represents the real
        /// truth w.r.t. actuallly being in foreground/backgroudn also when multiple !Toplevel windows are around ...
        /// </summary>
        public bool IsForegroundWindow
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    if (m_pViewer == null) return false;
                    // This is the same native check as IsForegroundWindowOrItsOwner, differing
                    // only in the second argument, which decides whether a foreground owner also
                    // counts.
                    bool rv = m_pViewer->ajhq(m_pViewer->ajjv(), false);
                    GC.KeepAlive(this);
                    return rv;
                }
            }
        }

        /// <summary>
        /// Before attempting to set focus on this viewer or control, make sure to check this carefully.
        /// If this returns TRUE we can get focus and WM_MouseEvents without invoking focus.
        /// You could also simply check for Focused == true directly for the control (less reliable when multiple controls are around though)
        /// </summary>
        public unsafe bool IsForegroundWindowAndWillReceiveMouseEventsDirectly
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                if (m_pViewer == null) return false;
                //problem is to truely be foreground we need to handle owned windows correctly here (to support splash screen/ControlForm only type of scenarios)
                if (!this.IsForegroundWindow) return false;
                // Both are required: the window must be in front and this control must hold focus.
                // Focus alone is not enough.
                if (this.Focused) return true;
                return false;
            }
        }

        /// <summary>
        /// If true, this window either is currently a foreground or has a foreground owner and thus should be shown in front of non related windows ...
        /// </summary>
        public bool IsForegroundWindowOrItsOwner
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    if (m_pViewer == null) return false;
                    // Passing true also accepts a foreground owner window.
                    bool rv = m_pViewer->ajhq(m_pViewer->ajjv(), true);
                    GC.KeepAlive(this);
                    return rv;
                }
            }
        }

        /// <summary>
        /// current draw scale state
        /// </summary>
        public bool DrawScale
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    // Without the native viewer the getter reports false and the setter does
                    // nothing.
                    if (m_pViewer != null)
                    {
                        bool rv = m_pViewer->ajzn();
                        GC.KeepAlive(this);
                        return rv;
                    }
                    GC.KeepAlive(this);
                    return false;
                }
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    if (m_pViewer != null)
                    {
                        m_pViewer->ajzm(value);
                    }
                    GC.KeepAlive(this);
                }
            }
        }

        public int InvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds
        {
            get
            {
                unsafe
                {
                    // Without the native viewer the time reads as 0 and a value set is discarded.
                    if (m_pViewer == null) return 0;

                    var rv = m_pViewer->ajqo();
                    GC.KeepAlive(this);
                    return rv;
                }
            }
            set
            {
                unsafe
                {
                    if (m_pViewer != null)
                        m_pViewer->ajqn(value);
                    GC.KeepAlive(this);
                }
            }
        }

        public bool InvisibleAutoHideObstructionStatusConsidered
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                unsafe
                {
                    // Without the native viewer this reads false and a value set is discarded.
                    if (m_pViewer == null) return false;
                    var rv = m_pViewer->ajqm();
                    GC.KeepAlive(this);
                    return rv;
                }
            }
            [param: MarshalAs(UnmanagedType.U1)]
            set
            {
                unsafe
                {
                    if (m_pViewer != null)
                        m_pViewer->ajql(value);
                    GC.KeepAlive(this);
                }
            }
        }

    }
}
