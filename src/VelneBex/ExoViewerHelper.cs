/*
 * Declares an empty public class ExoViewerHelper with no members.
 */
using MelsaRen;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using Microsoft.Win32;
using System.CodeDom;

namespace VelneBex
{
    public class ExoViewerHelper
    {
    }
}
