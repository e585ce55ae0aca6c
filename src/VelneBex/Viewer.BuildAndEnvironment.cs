/*
 * Sets up the Viewer control's shared static state and exposes its build, customer, environment
 * and per-viewer settings. The static constructor must complete before any Viewer member is used.
 * It resets shared defaults, checks the assembly version and build constant, reads command-line
 * switches and sets the defaults for new viewers. If any check throws, the type cannot be used.
 * Per-viewer properties forward to native calls on m_pViewer, return a default when it is null,
 * and call GC.KeepAlive(this) so the control stays reachable until the native call returns. The
 * file dialog filters are built from fixed extension lists plus extension strings read from
 * MelsaRenNatives.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.Serialization;
using System.Runtime.CompilerServices;

namespace VelneBex
{
  public unsafe partial class Viewer : UserControl, IDisposable, ISerializable, IDeserializationCallback
  {
    /// <summary>
    /// Runs once per AppDomain before first use of Viewer; any exception thrown here surfaces as
    /// TypeInitializationException on that use and on every later one.
    /// </summary>
    static Viewer()
    {
      SerializationMaxWriteChunkSizeMB = null;
      SerializationUseTemporaryFile = null;

      // Synchronized wraps the list so each single call takes a lock; enumerating it still needs a
      // lock on SyncRoot held by the caller.
      VelneBex_Clients = ArrayList.Synchronized(new ArrayList());

      sm_AutoFocusOnMouseMoveDisabled = new InterlockedInteger { Value = 0 };
      m_LastMouseMovePositionOnScreenStaticVariable = new Point();
      m_ViewerRendererSettingsForNewViewers = default(ViewerRendererSettings);
      m_FileDialogFilter_AllowPointClouds = true;
      m_StylusPenSupportEnabledForNewViewers = false;
      g_StylusPenWasUsedOnceSinceStart = false;
      // Values are weak references, so this map from native viewer handle to managed Viewer does
      // not by itself keep a Viewer alive.
      g_NativeViewersToDotNetViewers = new Dictionary<IntPtr, WeakReferenceT<Viewer>>();

      // GetAssembly returns the assembly that defines Viewer; the version check below is skipped
      // only if that is null.
      System.Reflection.Assembly myAssembly = System.Reflection.Assembly.GetAssembly(typeof(Viewer));
      if (myAssembly != null)
      {
        System.Version version = myAssembly.GetName().Version;
        // Both Major and Minor must equal 3; a different assembly version makes the static
        // constructor fail.
        if (version.Major != 3 || version.Minor != 3)
          throw new System.Exception("Invalid MelsaRen_Build_MajorVersion or MelsaRen_Build_MinorVersion for Assembly");
      }

      MelsaRenNatives.RedirectStandardOutToTraceListenerIfRequired();

      // Contains is a plain substring test on the whole command line, so passing
      // "/CustomerDisableOutputWritingScenes" also matches this shorter switch and sets both
      // flags.
      if (Environment.CommandLine.Contains("/CustomerDisableOutputWriting"))
      {
        CustomerDisableOutputWriting = true;
      }

      if (Environment.CommandLine.Contains("/CustomerDisableOutputWritingScenes"))
      {
        CustomerDisableOutputWritingScenes = true;
      }

      // The range test comes first, then the exact value; because BuildNumberDay is a constant
      // 9823 as shown, the inner branch is taken and neither throw runs.
      if (BuildNumberDay >= 4000 && BuildNumberDay <= 100000)
      {
        if (BuildNumberDay == 9823)
        {
          // The discard evaluates AssemblyAttributeVelneBex.My only for the effect of reading it;
          // the value itself is dropped.
          _ = AssemblyAttributeVelneBex.My;
          Input3DMouseEnabledForNewViewers = 1;
          TouchScreenEnabledForNewViewers = 1;
          StylusPenSupportEnabledForNewViewers = false;

          // CompanyName comes from the entry assembly's company attribute; lowercasing makes the
          // following Contains test case-insensitive on this side only.
          string company = Application.CompanyName.ToLowerInvariant();
          // Without an attached debugger, the lowercased company name must contain the text
          // decoded from the fixed Base64 string, or a parameterless exception stops type
          // initialization.
          if (!Debugger.IsAttached && !company.Contains(System.Text.Encoding.ASCII.GetString(Convert.FromBase64String("ZXhvY2FkIGdtYmg="))))
          {
            throw new System.Exception();
          }

          // Renderer defaults for new viewers are replaced only once every check above has passed.
          m_ViewerRendererSettingsForNewViewers = ViewerRendererSettings.Default;
        }
        else
        {
          throw new System.Exception("Invalid Build Number Day");
        }
      }
      else
      {
        throw new System.Exception("Invalid Build Number Day");
      }
    }

    /// <summary>
    /// Spins once, then writes the three arguments concatenated with no separator to Trace, e.g.
    /// ("v", 7, "x") writes "v7x"; it returns 1 on every call.
    /// </summary>
    public static int _VTI1(string thisIsVersion1, int id, string something2)
    {
      Thread.SpinWait(1);

      Trace.WriteLine(thisIsVersion1 + id + something2);
      return 1;
    }

    /// <summary>
    /// Synchronized accessors lock the instance for add and remove; Combine and Remove build a new
    /// delegate each time, so readers holding the old one are unaffected.
    /// </summary>
    public event OnPrintfFromMelsaRenEvent OnPrintfFromMelsaRen
    {
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_OnPrintfFromMelsaRen = (OnPrintfFromMelsaRenEvent)System.Delegate.Combine(m_OnPrintfFromMelsaRen, value);
        GC.KeepAlive(this);
      }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        m_OnPrintfFromMelsaRen = (OnPrintfFromMelsaRenEvent)System.Delegate.Remove(m_OnPrintfFromMelsaRen, value);
        GC.KeepAlive(this);
      }
    }

    protected void raise_OnPrintfFromMelsaRen(System.String value0, System.Int32 value1)
    {
      {
        // Copying the field to a local first means a concurrent remove that sets it to null cannot
        // cause a NullReferenceException between the check and the call.
        OnPrintfFromMelsaRenEvent onPrintfFromMelsaRenDelegate = m_OnPrintfFromMelsaRen;
        if (onPrintfFromMelsaRenDelegate != null)
          onPrintfFromMelsaRenDelegate(value0, value1);
      }
    }

    /// <summary>
    /// Evaluated on each access; nothing is cached here.
    /// </summary>
    public static float SerializationFileFormatVersionMaxSupported => SerializationFileFormatVersionMaxSupportedImpl();


    /// <summary>
    /// Treated as a counter: any positive value, including nested serializations, reports true.
    /// </summary>
    public virtual bool IsSerializingRightNow => _IsSerializingRightNow > 0;

    /// <summary>
    /// Builds a WinForms filter of description|pattern pairs separated by '|', with multiple
    /// patterns inside one pair separated by ';'.
    /// </summary>
    public string FileDialog_LoadMesh_Filter
    {
      get
      {
        string filter = "All Supported|*.stl;*.off;*.wrl;*.obj;*.eoff;*.eoffmeta;*.nest;*.gdm;*.curve;*.xyz;*.xyzn;*.xyznb;*.xyzc;*.ply";
        if (LCSDFASupported)
        {
          filter += ";*.lcsdfa";
        }

        string cryptoMeshLoadExtension = MelsaRenNatives.CryptoMeshLoadExtension;
        string cryptoPointCloudExtension = MelsaRenNatives.CryptoPointCloudWithNormalsExtension;
        string cryptoMeshLoadExtensionNesting = MelsaRenNatives.CryptoMeshExtension_Nesting;
        string cryptoMeshExtension = MelsaRenNatives.CryptoMeshExtension_NestingInterop;

        // When native code gives no load extension and CustomerPPU is false (always, as shown),
        // the save extension is used for loading too.
        if ((string.IsNullOrEmpty(cryptoMeshLoadExtension)) && (!CustomerPPU))
        {
          cryptoMeshLoadExtension = MelsaRenNatives.CryptoMeshSaveExtension;
        }

        if (!string.IsNullOrEmpty(cryptoMeshLoadExtension))
        {
          filter += ";*" + cryptoMeshLoadExtension;
        }

        if (!string.IsNullOrEmpty(cryptoPointCloudExtension))
        {
          filter += ";*" + cryptoPointCloudExtension;
        }

        if (m_FileDialogFilter_AllowForeignDataType1)
          filter += ";*.dcm";

        // From here on each "|desc|pattern" adds a separate entry to the dialog's type list.
        filter += "|(*.off)|*.off|(*.stl)|*.stl|WRL(ASCII)|*.wrl|OBJ(ASCII)|*.obj|GDM|*.gdm|Extended Off File Format|*.eoff";
        if (m_FileDialogFilter_AllowForeignDataType1)
          filter += "|.dcm (Open Systems Only)|*.dcm";

        if (!string.IsNullOrEmpty(cryptoMeshLoadExtension))
        {
          filter += "|" + cryptoMeshLoadExtension + "|*" + cryptoMeshLoadExtension;
        }

        if (!string.IsNullOrEmpty(cryptoPointCloudExtension))
        {
          filter += "|" + cryptoPointCloudExtension + "|*" + cryptoPointCloudExtension;
        }

        // These two are appended with ';' after the per-type pairs, so they join the pattern of
        // whichever pair was added last, not the All Supported list.
        if (!string.IsNullOrEmpty(cryptoMeshLoadExtensionNesting))
        {
          filter += ";*" + cryptoMeshLoadExtensionNesting;
        }

        // The interop extension is skipped when it equals the nesting extension, which avoids a
        // duplicate pattern.
        if (!string.IsNullOrEmpty(cryptoMeshExtension) && cryptoMeshLoadExtensionNesting != cryptoMeshExtension)
        {
          filter += ";*" + cryptoMeshExtension;
        }

        // Drops the last three characters and appends obj and ply instead; e.g. ".abcmsh" (length
        // 7) gives ".abcm", then "*.abcmobj" and "*.abcmply". Extensions of length 4 or less are
        // skipped.
        if (!string.IsNullOrEmpty(cryptoMeshLoadExtension) && cryptoMeshLoadExtension.Length > 4)
        {
          string cryptoMeshLoadExtensionWOdot = cryptoMeshLoadExtension.Substring(0, cryptoMeshLoadExtension.Length - 3);
          filter += ";*" + cryptoMeshLoadExtensionWOdot + "obj";
          filter += ";*" + cryptoMeshLoadExtensionWOdot + "ply";
        }

        return filter;
      }
    }

    /// <summary>
    /// When FileDialog_ShowOnlyStandardMeshes is set, the result is only "All Supported|*.stl".
    /// </summary>
    public string FileDialog_SaveMesh_Filter
    {
      get
      {
        string filter = "All Supported|*.stl";
        string cryptoMeshExtension = MelsaRenNatives.CryptoMeshSaveExtension;
        string cryptoPointCloudExtension = FileDialog_SavePointCloud_Extensions;
        if (!FileDialog_ShowOnlyStandardMeshes)
        {
          filter += "; *.off; *.obj; *.ply";
          if (!string.IsNullOrEmpty(cryptoMeshExtension))
          {
            filter += ";*" + cryptoMeshExtension;
          }

          if (!string.IsNullOrEmpty(cryptoPointCloudExtension))
          {
            filter += ";*" + cryptoPointCloudExtension;
          }

          // Same trimming rule as the load filter: any extension longer than 4 characters loses
          // its last three characters before obj and ply are appended.
          if (!string.IsNullOrEmpty(cryptoMeshExtension) && cryptoMeshExtension.Length > 4)
          {
            string CryptoMeshExtensionWOdot = cryptoMeshExtension.Substring(0, cryptoMeshExtension.Length - 3);
            filter += ";*" + CryptoMeshExtensionWOdot + "obj";
            filter += ";*" + CryptoMeshExtensionWOdot + "ply";
          }

          filter += "|(*.off)|*.off|(*.stl)|*.stl|OBJ(ASCII)|*.obj" + "|Extended Off File Format|*.eoff";
          {
            filter += "|LCSDFA|*.lcsdfa";
          }

          // With encrypted output, all the text built so far is discarded, so the filter starts
          // directly with the encrypted pair and has no leading '|'. CustomerOutputEncrypted
          // returns false as shown, so this does not happen here.
          if (CustomerOutputEncrypted)
          {
            filter = "";
          }

          if (!string.IsNullOrEmpty(cryptoMeshExtension))
          {
            if (CustomerOutputEncrypted)
            {
              filter += cryptoMeshExtension + "|*" + cryptoMeshExtension;
            }
            else
            {
              filter += "|" + cryptoMeshExtension + "|*" + cryptoMeshExtension;
            }
          }

          if (!string.IsNullOrEmpty(cryptoPointCloudExtension))
          {
            // Unlike the other entries, the point-cloud extensions string is used as the pattern
            // as is, with no "*" prefix added.
            filter += "|PointClouds|" + cryptoPointCloudExtension;
          }

          // The catch-all "Any" entry is offered only when output is not encrypted.
          if (!CustomerOutputEncrypted)
          {
            filter += "|Any|*.*";
          }
        }

        return filter;
      }
    }

    /// <summary>
    /// True only when support is enabled globally and this viewer's nullable setting is true; a
    /// null setting counts as false.
    /// </summary>
    public bool RangeImageGPURendererSupported
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (!RangeImageGPURendererSupportedGlobally)
        {
          GC.KeepAlive(this);
          return false;
        }
        else if (m_ViewerRendererSettingsForThisViewer.RangeImageGPURendererSupported.GetValueOrDefault(false))
        {
          GC.KeepAlive(this);
          return true;
        }
        return false;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        bool? value1 = value;
        // The setter always stores a non-null value, so after any assignment the per-viewer
        // setting is no longer in its null state.
        m_ViewerRendererSettingsForThisViewer.RangeImageGPURendererSupported = value1;
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Shared by every viewer and stored natively as float, so precision is lost on a round trip;
    /// e.g. 0.1 is read back as about 0.100000001490116.
    /// </summary>
    public static double InputMouse3DRotationFactorForAllViewers
    {
      get
      {
        return Module1.Viewer_GetInput3DMouseRotationFactorForAllViewers();
      }
      set
      {
        Module1.Viewer_SetInput3DMouseRotationFactorForAllViewers((float)value);
      }
    }

    public static double InputMouse3DTranslationFactorForAllViewers
    {
      get
      {
        return Module1.Viewer_GetInput3DMouseTranslationFactorForAllViewers();
      }
      set
      {
        Module1.Viewer_SetInput3DMouseTranslationFactorForAllViewers((float)value);
      }
    }

    /// <summary>
    /// Only the default for viewers created later; the constructor sets it to 1, and existing
    /// viewers keep their own Input3DMouseEnabled.
    /// </summary>
    public static int Input3DMouseEnabledForNewViewers
    {
      get
      {
        return m_Input3DMouseEnabledForNewViewers;
      }
      set
      {
        m_Input3DMouseEnabledForNewViewers = value;
      }
    }

    /// <summary>
    /// Unlike the other native properties, this one also requires ViewerIsAlive; the getter turns
    /// the native result into 0 or 1.
    /// </summary>
    public int Input3DMouseEnabled
    {
      get
      {
        if (m_pViewer != null && MelsaRenNatives.ViewerIsAlive(m_pViewer, 0) != 0)
        {
          bool retVal;
          retVal = MelsaRenNatives.ViewerGetInput3DMouseEnabled(m_pViewer) != 0;
          GC.KeepAlive(this);
          return retVal ? 1 : 0;
        }
        GC.KeepAlive(this);
        return 0;
      }
      set
      {
        if (m_pViewer != null && MelsaRenNatives.ViewerIsAlive(m_pViewer, 0) != 0)
        {
          // Only 0 disables; any other value enables, e.g. setting 5 enables and the getter then
          // returns 1.
          if (value == 0)
          {
            MelsaRenNatives.ViewerDisableInput3DMouse(m_pViewer);
          }
          else
          {
            MelsaRenNatives.ViewerEnableInput3DMouse(m_pViewer);
          }
          GC.KeepAlive(this);
        }
        else
        {
          GC.KeepAlive(this);
        }
      }
    }

    /// <summary>
    /// Only a null check, with no alive check; with no native viewer the getter returns 0 and the
    /// setter does nothing.
    /// </summary>
    public int Input3DMouseModeFlags
    {
      get
      {
        if (m_pViewer != null)
        {
          int retVal = MelsaRenNatives.ViewerGetInput3DMouseModeFlags(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        else
        {
          return 0;
        }
      }
      set
      {
        if (m_pViewer != null)
        {
          MelsaRenNatives.ViewerSetInput3DMouseModeFlags(m_pViewer, value);
          GC.KeepAlive(this);
        }
      }
    }

    public bool Input3DMouseDisableButtonBindings
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          bool retVal = MelsaRenNatives.ViewerGetInput3DMouseDisableButtonBindings(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        else
        {
          return false;
        }
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        if (m_pViewer != null)
        {
          MelsaRenNatives.ViewerSetInput3DMouseDisableButtonBindings(m_pViewer, value);
          GC.KeepAlive(this);
        }
      }
    }

    public static int Input3DMouseViewModeFlagsForAllViewers
    {
      get
      {
        return MelsaRenNatives.GetInput3DMouseViewModeFlagsForAllViewers();
      }
      set
      {
        MelsaRenNatives.SetInput3DMouseViewModeFlagsForAllViewers(value);
      }
    }

    public static bool StylusPenSupportEnabledForNewViewers
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return m_StylusPenSupportEnabledForNewViewers;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        m_StylusPenSupportEnabledForNewViewers = value;
      }
    }

    public bool StylusPenSupportEnabled
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return m_StylusPenSupportEnabled;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        // The assignment is ignored while no native viewer exists, so a value set before the
        // native viewer is created is lost.
        if (m_pViewer != null)
        {
          m_StylusPenSupportEnabled = value;
        }
      }
    }

    /// <summary>
    /// Reads the process-wide static flag, so every viewer reports the same value.
    /// </summary>
    public bool StylusPenWasUsedOnceSinceStart
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return g_StylusPenWasUsedOnceSinceStart;
      }
    }

    public static string GraphicsCardInfoOfLastRenderer
    {
      get
      {
        return MelsaRenNatives.NativeStringToManaged(MelsaRenNatives.GetGraphicsCardInfoOfLastRenderer());
      }
    }

    /// <summary>
    /// Write-only; true maps to mode flags 3 and false to 0, through Input3DMouseModeFlags, which
    /// does nothing when m_pViewer is null.
    /// </summary>
    public bool IsSingleObjectModeViewer
    {
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        if (value)
        {
          Input3DMouseModeFlags = 3;
        }
        else
        {
          Input3DMouseModeFlags = 0;
        }
      }
    }

    public bool DoEventsDuringForcedDraws
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return m_DoEventsDuringForcedDraws;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        m_DoEventsDuringForcedDraws = value;
      }
    }

    /// <summary>
    /// The getter returns false whatever the command line says; the setter stores the inverse of
    /// the value in m_HideExpertMenus.
    /// </summary>
    public static bool ShowExpertsMenu
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        bool retVal = Environment.CommandLine.Contains("/DebugShowWelnodorInternalTestMenus_And_Advanced_Dangerous_Options_With_Loss_Of_All_Warranty");
        return false;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        bool retVal = Environment.CommandLine.Contains("/DebugShowWelnodorInternalTestMenus_And_Advanced_Dangerous_Options_With_Loss_Of_All_Warranty");
        m_HideExpertMenus = !value;
      }
    }

    /// <summary>
    /// Because ShowExpertsMenu returns false, the result depends on the switch being present and
    /// m_HideExpertMenus being false. The switch tested here is a prefix of the longer one, so
    /// either switch passes.
    /// </summary>
    public static bool ShowExpertMenuForQATestingPurposesOnly
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (ShowExpertsMenu)
          return true;
        if (!Environment.CommandLine.Contains("/DebugShowWelnodorInternalTestMenus"))
          return false;
        return !m_HideExpertMenus;
      }
    }

    public static bool ViewerShowContextmenuForFileNames
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return m_ViewerShowContextmenuForFileNames;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        m_ViewerShowContextmenuForFileNames = value;
      }
    }

    public static bool ViewerShowContextMenuUseEventHandler
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return m_ViewerShowContextMenuUseEventHandler;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        m_ViewerShowContextMenuUseEventHandler = value;
      }
    }

    public event OnVisibilityChangedEvent OnVisibilityOfObjectChanged
    {
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      add
      {
        m_OnVisibilityOfObjectChanged = (OnVisibilityChangedEvent)System.Delegate.Combine(m_OnVisibilityOfObjectChanged, value);
        GC.KeepAlive(this);
      }
      [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
      remove
      {
        m_OnVisibilityOfObjectChanged = (OnVisibilityChangedEvent)System.Delegate.Remove(m_OnVisibilityOfObjectChanged, value);
        GC.KeepAlive(this);
      }
    }

    protected void raise_OnVisibilityOfObjectChanged(ViewerObject value0)
    {
      {
        OnVisibilityChangedEvent onVisibilityOfObjectChangedDelegate = m_OnVisibilityOfObjectChanged;
        if (onVisibilityOfObjectChangedDelegate != null)
          onVisibilityOfObjectChangedDelegate(value0);
      }
    }

    /// <summary>
    /// When called from a thread other than the control's creating thread, the call is re-posted to
    /// the UI thread with BeginInvoke, so the caller does not wait for the handlers to run.
    /// </summary>
    public void RaiseOnVisiblityOfObjectChangedEvent(VelneBex.ViewerObject obj)
    {
      if (this.InvokeRequired)
        this.BeginInvoke(new OnVisibilityChangedEvent(RaiseOnVisiblityOfObjectChangedEvent), new object[] { obj });
      else
        raise_OnVisibilityOfObjectChanged(obj);
    }

    public static string BuildInfo
    {
      get
      {
        return VelneBexInfo.BuildInfo;
      }
    }

    /// <summary>
    /// A compile-time constant; this is the value the static constructor requires.
    /// </summary>
    public static int BuildNumberDay
    {
      get
      {
        return 9823;
      }
    }

    /// <summary>
    /// Returns a fixed descriptive string; nothing in this file parses it.
    /// </summary>
    public static string BuildSystemString
    {
      get
      {
        return "welnodor GmbH, Dental CAD, Build System, Date: 2026-11-23-09:45:24, BuildDay: 9823, Type: generic-lab-net10, Compiler: VC2026-64bit MSBuild: 18.6.3.22110 CL: 19.44.35222 CSC: 5.9.0-1.26523.112, DotNetVersion: 10.0, VSSolution: DentalCAD/DentalCADWithMelsaRenForScanners.sln, VSConfiguration: ReleaseNET10|x64, BranchName: release3.3, Revisions: DLL.git@3bb54141a5e7e5c6299387104871f5f804b9be61 DentalCADAppLibraryTester.git@eefa3b986dbec6ff718d65faaf134f7ae4d6e3b6 DentalCADLibrary.git@65646593f10ea333501cda2bfb6bc5da39170999 DentalCADexocam.git@63d33ebf7c1f48e304be93ea1b2c3d8c51a6136d DentalConfigControl.git@e19b8968811d5ed9e7afdce44b3895a1787f461b Skins.git@091c8eb344d4329b5589923829db0f709c5e3286 buildscripts.git@64594153ee559fe587d6ae58086a7c97229dbdb7 melsaren.git@6dbf47b467e6e97af646adef5b15982319ef8ac1 melsaren.snk.git@e8025d4e763c82942014f5bff3f1d3279b0f4e80 dentalcad.git@f0796644af22b522a2e4f2e058438be8839da743 dentalcadapplaunchers.git@b6b71342ae1f41fc08334d9c1f7ba7cdc8a00c4e dentalconfig.git@1978e59b308d94ee7036f9c813d3db845056790c dentalscanners.git@23e4c283299d5ecacb81c5e9ac6709f3b180078e encryption.git@6d332985446c1d1dd77b9cd43d21502cff227f3f exoImplantEditor.git@ef60c0872c2d442e89e221a1fa667c0fc47d8a98 exocadlicenseclientcsharp.git@eb9719f8b130c515f65f43b17c3b5ac04cbc026f exocsclientwebportal.git@17dd2d04517c7ba5b1d5a7c8d1c3df0ba723a68c opensource.dll-licenses.git@06f24ceffcd5e9d47eb6e5a10a36e3f013577f04 snk.git@303194d10edf0f41a383d2db0ae9881645c2f66d themida.git@e1917ea8de6a9c87af720c96ed877a183b3f537f toolselectioncontrolbinaries.git@9c453135c3920cbbec79fa1439f991f6992c8012 webviewExport.git@7c65e3c692e7330cb73e54563fab48ecb94f93f1";
      }
    }

    public static bool IsInternalOrPrototypeVersion
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return VelneBexInfo.IsInternalOrPrototypeVersion;
      }
    }

    public static bool IsScanDongle
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get { return false; }
    }

    public static bool IsDongleTypeWithoutCADByDefault
    {
      [return: MarshalAs(UnmanagedType.I1)]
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


    /// <summary>
    /// Currently the same value as CustomerID.
    /// </summary>
    public static int CustomerIDForBrandingPurposes
    {
      get { return CustomerID; }
    }

    public static int BuildDongleType
    {
      get { return 2; }
    }

    /// <summary>
    /// Never returns true: it returns false when either customer ID's last three digits (ID % 1000)
    /// fall in 40–49 or 51–80, and otherwise returns null. For example, 1052 gives 52, so the
    /// result is false. C# has no octal literals, so 051 means 51, and a negative ID gives a
    /// negative remainder that matches nothing.
    /// </summary>
    public static bool? IsMaintenanceRequiredAllowOfflineUsageForEverCustomerId { get
    {
        if ((ViewerClient.CustomerIDStatic % 1000 >= 051 &&
              ViewerClient.CustomerIDStatic % 1000 <= 080) ||
            (ViewerClient.CustomerIDStatic % 1000 >= 040 &&
              ViewerClient.CustomerIDStatic % 1000 <= 049) ||
              ViewerClient.CustomerIDStatic % 1000 == 058 ||
              ViewerClient.CustomerIDStatic % 1000 == 053 ||
              ViewerClient.CustomerIDStatic % 1000 == 057)
          return false;
        if ((ViewerClient.DiDCustomerStatic % 1000 >= 051 &&
             ViewerClient.DiDCustomerStatic % 1000 <= 080) ||
           (ViewerClient.DiDCustomerStatic % 1000 >= 040 &&
            ViewerClient.DiDCustomerStatic % 1000 <= 049) ||
            ViewerClient.DiDCustomerStatic % 1000 == 058 ||
            ViewerClient.DiDCustomerStatic % 1000 == 053 ||
           ViewerClient.DiDCustomerStatic % 1000 == 057)
          return false;
        return null; } }

    /// <summary>
    /// Reads and writes a native process-wide flag; the load filter adds *.lcsdfa only while it is
    /// true.
    /// </summary>
    public static bool LCSDFASupported
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return MelsaRenNatives.GetAllowLCSDFADataType();
      }
      [param: MarshalAs(UnmanagedType.I1)]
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

    public static bool CustomerPPU
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return false;
      }
    }

    public static bool CustomerOutputEncrypted
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return false;
      }
    }

    /// <summary>
    /// The constructor sets this flag when the command-line switch is present; any code can
    /// override it later through the setter.
    /// </summary>
    public static bool CustomerDisableOutputWriting
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return g_CustomerDisableOutputWritingForce;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        g_CustomerDisableOutputWritingForce = value;
      }
    }

    /// <summary>
    /// Both this and the two DiD properties below read native values on each access; nothing is
    /// cached.
    /// </summary>
    public static UInt64 DiD
    {
      get
      {
        return MelsaRenNatives.YieDiD;
      }
    }

    public static int DiDVersion
    {
      get
      {
        return MelsaRenNatives.YieDiDVersion;
      }
    }

    public static int DiDCustomer
    {
      get
      {
        return MelsaRenNatives.YieDiDCustomer;
      }
    }

    public static bool CustomerDisableOutputWritingScenes
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        return g_CustomerDisableOutputWritingScenesForce;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        g_CustomerDisableOutputWritingScenesForce = value;
      }
    }

    public bool IsForegroundProcess
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        {
          // Process-wide native query; it does not depend on m_pViewer.
          bool retVal = MelsaRenNatives.IsForegroundProcess;
          GC.KeepAlive(this);
          return retVal;
        }
      }
    }

    public bool IsForegroundWindow
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          // Passing false tests only the viewer's own window handle; the sibling property passes
          // true to also accept its owner window.
          bool retVal = MelsaRenNatives.IsForegroundWindow(MelsaRenNatives.ViewerGetHWND(m_pViewer), false);
          GC.KeepAlive(this);
          return retVal;
        }
        return false;
      }
    }

    /// <summary>
    /// Requires three conditions in order: a native viewer exists, its window is in the foreground,
    /// and the WinForms control has focus.
    /// </summary>
    public virtual bool IsForegroundWindowAndWillReceiveMouseEventsDirectly
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer == null)
          return false;
        if (!IsForegroundWindow)
          return false;
        return Focused ? true : false;
      }
    }

    public bool IsForegroundWindowOrItsOwner
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          bool retVal = MelsaRenNatives.IsForegroundWindow(MelsaRenNatives.ViewerGetHWND(m_pViewer), true);
          GC.KeepAlive(this);
          return retVal;
        }
        return false;
      }
    }

    public bool IsUsingD3DInterop
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          bool retVal = MelsaRenNatives.ViewerIsUsingD3DInterop(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        return false;
      }
    }

    /// <summary>
    /// Both accessors call KeepAlive even when m_pViewer is null, unlike most properties here.
    /// </summary>
    public bool DrawScale
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          bool retVal = MelsaRenNatives.GetViewerScale(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        GC.KeepAlive(this);
        return false;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        if (m_pViewer != null)
        {
          MelsaRenNatives.SetViewerScale(m_pViewer, value);
        }
        GC.KeepAlive(this);
      }
    }



    /// <summary>
    /// Returns 0 and ignores writes while no native viewer exists, so the value is not kept for
    /// later.
    /// </summary>
    public int InvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds
    {
      get
      {
        if (m_pViewer != null)
        {
          int retVal = MelsaRenNatives.ViewerGetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        return 0;
      }
      set
      {
        if (m_pViewer != null)
        {
          MelsaRenNatives.ViewerSetInvisibleAutoHideObstructionStatusConsideredAnimationTimeMilliseconds(m_pViewer, value);
          GC.KeepAlive(this);
        }
      }
    }

    public bool InvisibleAutoHideObstructionStatusConsidered
    {
      [return: MarshalAs(UnmanagedType.I1)]
      get
      {
        if (m_pViewer != null)
        {
          bool retVal = MelsaRenNatives.ViewerGetInvisibleAutoHideObstructionStatusConsidered(m_pViewer);
          GC.KeepAlive(this);
          return retVal;
        }
        return false;
      }
      [param: MarshalAs(UnmanagedType.I1)]
      set
      {
        if (m_pViewer != null)
        {
          MelsaRenNatives.ViewerSetInvisibleAutoHideObstructionStatusConsidered(m_pViewer, value);
          GC.KeepAlive(this);
        }
      }
    }

    /// <summary>
    /// Does nothing without a native viewer; otherwise it asks native code to complete these
    /// animations right away.
    /// </summary>
    public void InvisibleAutoHideObstructionStatusAnimationsFinishNow()
    {
      if (m_pViewer != null)
      {
        MelsaRenNatives.ViewerInvisibleAutoHideObstructionStatusAnimationsFinishNow(m_pViewer);
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Acts only when both the native viewer and its renderer exist.
    /// </summary>
    public void SetMousePositionDirectlyByRenderer(Point v)
    {
      if (m_pViewer != null && MelsaRenNatives.ViewerGetRenderer(m_pViewer) != null)
      {
        // With D3D work queued, the pending D3D mouse move is cleared both before and after the
        // position is set on the viewer. With an empty queue, the position is set on both the
        // renderer and the viewer.
        if (MelsaRenNatives.GetD3DQueueSize(m_pViewer) > 0)
        {
          MelsaRenNatives.ViewerKillD3DMouseMove(m_pViewer);
          MelsaRenNatives.ViewerSetMousePosition(m_pViewer, v.X, v.Y);
          MelsaRenNatives.ViewerKillD3DMouseMove(m_pViewer);
        }
        else
        {
          MelsaRenNatives.RendererSetMousePosition(MelsaRenNatives.ViewerGetRenderer(m_pViewer), v.X, v.Y);
          MelsaRenNatives.ViewerSetMousePosition(m_pViewer, v.X, v.Y);
        }
        GC.KeepAlive(this);
      }
      else
      {
        GC.KeepAlive(this);
      }
    }

    /// <summary>
    /// Adding a ToolStripItem to another collection removes it from its current owner, so items are
    /// moved, not copied. They are first buffered in a list because moving them while enumerating
    /// 'from' would change that collection during the loop. Null collections, or the same
    /// collection on both sides, do nothing.
    /// </summary>
    public static void CopyToolStripContent(ToolStripItemCollection from, ToolStripItemCollection to)
    {
      if ((from != null) && (to != null) && (from != to))
      {
        List<ToolStripItem> localItems = new List<ToolStripItem>(from.Count);

        foreach (ToolStripItem i in from)
        {
          localItems.Add(i);
        }

        foreach (ToolStripItem i in localItems)
        {
          to.Add(i);
        }
      }
    }

    /// <summary>
    /// Returns a new binder instance on each call.
    /// </summary>
    public static SerializationBinder GetSerializationBinder()
    {
      return new ViewerDotNetSerializationBinder();
    }
  }
}
