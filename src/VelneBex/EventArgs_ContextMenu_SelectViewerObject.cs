using System;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Xml.Serialization;
using MelsaRen;

namespace VelneBex
{
   // Classes needed for the custom context menu
   internal class EventArgs_ContextMenu_SelectViewerObject : EventArgs
   {
      /// <summary>
      /// The object argument is not stored.
      /// </summary>
      public EventArgs_ContextMenu_SelectViewerObject(ViewerObject obj)
      {
      }
   }
}
