using System;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

/// <summary>
/// The Module1 functions that the built managed code calls, moved here from the decompiled
/// native-function files (which stay out of the build), and the few that no file held.
/// </summary>
internal partial class Module1
{
    /// <summary>
    /// Searches only the direct children of cont, not nested containers. Returns the first checked
    /// radio button in Controls order, or null if none is checked.
    /// </summary>
    internal static System.Windows.Forms.RadioButton FindCheckedRadioButton(System.Windows.Forms.Control cont)
    {
        int i = 0;
        while (i < cont.Controls.Count)
        {
            System.Windows.Forms.RadioButton radio = cont.Controls[i] as System.Windows.Forms.RadioButton;

            if ((radio != null) && (radio.Checked == true))
            {
                return radio;
            }

            i++;
        }

        return null;
    }

    internal static double AbsDouble(double v)
    {
        return System.Math.Abs(v);
    }

    /// <summary>
    /// The single-precision tolerance (float machine epsilon, 2^-23).
    /// </summary>
    internal static float SinglePrecisionTolerance()
    {
        return 1.1920929E-07f;
    }

    /// <summary>
    /// The double tolerance of isAlmostZero.
    /// </summary>
    internal static double DoublePrecisionTolerance()
    {
        return 1E-08;
    }

    internal static string VectorToString(double[] components, int precision, bool withBrackets)
    {
        string format = "F" + precision;
        string text = string.Join("; ", Array.ConvertAll(components, c => c.ToString(format, CultureInfo.InvariantCulture)));
        return withBrackets ? "(" + text + ")" : text;
    }

    /// <summary>
    /// Reads count numbers (invariant culture) separated by ';', ',' or blanks, optionally in
    /// brackets; returns null unless exactly count numbers are found.
    /// </summary>
    internal static double[] ParseVectorComponents(string str, int count)
    {
        if (str == null)
            return null;
        string[] parts = str.Trim().TrimStart('(', '[').TrimEnd(')', ']').Split(new[] { ';', ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (parts.Length != count)
            return null;
        double[] result = new double[count];
        for (int i = 0; i < count; i++)
        {
            if (!double.TryParse(parts[i], NumberStyles.Float, CultureInfo.InvariantCulture, out result[i]))
                return null;
        }
        return result;
    }

    /// <summary>
    /// The name of a result code, e.g. "FileOpenFailed"; a number outside the enum gives the
    /// number.
    /// </summary>
    internal static string RetValToString(VelneBex.RetVal rv)
    {
        return rv.ToString();
    }

    /// <summary>
    /// The WeakReference held by the GCHandle stored in the slot a (an Object3D's ViewerObject
    /// reference); the slot must not be 0.
    /// </summary>
    [System.Security.SecuritySafeCritical]
    internal static unsafe System.WeakReference GetWeakTarget(long* a)
    {
        System.IntPtr handlePtr = new System.IntPtr(*a);
        System.Runtime.InteropServices.GCHandle handle = ((System.Runtime.InteropServices.GCHandle)handlePtr);
        return ((System.WeakReference)handle.Target);
    }

    /// <summary>
    /// Returns the first visible ContextMenuStrip or MenuStrip among the handles from win32Helper,
    /// in enumeration order. Returns null when none is visible.
    /// </summary>
    internal static Control FindVisibleMenuWindow()
    {
        bool visible;
        IEnumerator enumerator;
        IntPtr ptr;
        IDisposable disposable;
        Control fromChildHandle;
        visible = true;
        enumerator = win32Helper.GetWindowsIntPtr().GetEnumerator();
        try
        {
            while (enumerator.MoveNext())
            {
                ptr = (IntPtr)enumerator.Current;
                // Zero and -1 are skipped because neither can map to a control. This avoids
                // calling FromChildHandle on them.
                if ((ptr.ToInt64() == 0) || (ptr.ToInt64() == -1))
                {
                    continue;
                }
                // FromChildHandle walks up the parent chain, so a handle of a child window inside
                // a menu still finds that menu.
                fromChildHandle = Control.FromChildHandle(ptr);
                if (!(fromChildHandle is null))
                {
                    if (fromChildHandle is ContextMenuStrip)
                    {
                        if ((fromChildHandle as ContextMenuStrip).Visible == visible)
                        {
                            return fromChildHandle;
                        }
                    }
                    if (fromChildHandle is MenuStrip)
                    {
                        if ((fromChildHandle as MenuStrip).Visible == visible)
                        {
                            return fromChildHandle;
                        }
                    }
                }
            }
        }
        finally
        {
            disposable = (enumerator as IDisposable);
            if (!(disposable is null))
            {
                disposable.Dispose();
            }
        }
        return null;
    }
}
