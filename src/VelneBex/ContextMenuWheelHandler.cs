/*
 * Scrolls an overflowing WinForms drop-down menu with the mouse wheel by invoking its private
 * scroll buttons through reflection. OnMouseWheel takes the drop-down from the sender, or from the
 * window under the cursor, and then asks TryGetScrollButtonField for the up or down button field.
 * TryGetScrollButtonField gets that field from GetScrollButtonFieldByName, which tries two field
 * names. The two FieldInfo results are cached in static fields shared by every menu, so a
 * successful lookup runs once per direction. The button's non-public Scroll method is invoked only
 * while that button is visible.
 */
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace VelneBex
{
    public class ContextMenuWheelHandler
    {
        /// <summary>
        /// Cached handle for the up-scroll button field, shared by all menus; it stays null while
        /// the lookup fails, so the lookup is retried on the next wheel event.
        /// </summary>
        private static FieldInfo _upScrollButtonField;
        private static FieldInfo _downScrollButtonField;
        /// <summary>
        /// Has the MouseEventHandler shape so it can be attached to a MouseWheel event; when sender
        /// is not a ToolStripDropDown, the menu is looked up under the cursor instead.
        /// </summary>
        public static void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // Control.MousePosition is in screen coordinates, which is what WindowFromPoint
            // expects.
            nint intPtr = ContextMenuWheelHandler.WindowFromPoint(Control.MousePosition);
            ToolStripDropDown toolStripDropDown = sender as ToolStripDropDown;
            bool noSender = toolStripDropDown == null;
            if (noSender)
            {
                // Control.FromHandle returns null when no WinForms control owns the handle; if
                // neither cast yields a menu, the handler returns without doing anything.
                toolStripDropDown = Control.FromHandle(intPtr) as ContextMenuStrip;
                bool noContextMenu = toolStripDropDown == null;
                if (noContextMenu)
                {
                    toolStripDropDown = (Control.FromHandle(intPtr) as ToolStripDropDownMenu);
                    bool noDropDownMenu = toolStripDropDown == null;
                    if (noDropDownMenu)
                    {
                        return;
                    }
                }
            }
            // Menus with fewer than three items ignore the wheel; for example, a two-item context
            // menu never scrolls.
            bool tooFewItems = toolStripDropDown.Items.Count < 3;
            if (!tooFewItems)
            {

                // A positive Delta, e.g. +120 when the wheel turns away from the user, selects the
                // up button; negative values and zero select the down button.
                bool scrollUp = e.Delta > 0;
                // Only ToolStripDropDownMenu carries the scroll-button fields, so a plain
                // ToolStripDropDown stops here without scrolling.
                ToolStripDropDownMenu toolStripDropDownMenu = toolStripDropDown as ToolStripDropDownMenu;
                FieldInfo? field = null;
                bool hasField = toolStripDropDownMenu != null && ContextMenuWheelHandler.TryGetScrollButtonField(scrollUp, ref field);
                if (hasField)
                {
                    object value = field.GetValue(toolStripDropDownMenu);
                    bool hasValue = value != null;
                    if (hasValue)
                    {
                        ToolStripItem toolStripItem = value as ToolStripControlHost;
                        bool visible = toolStripItem.Visible;
                        if (visible)
                        {
                            // Scroll is looked up on the runtime type of the button object and
                            // invoked with an empty argument list; if no such method is found,
                            // nothing happens.
                            MethodInfo method = value.GetType().GetMethod("Scroll", BindingFlags.Instance | BindingFlags.NonPublic);
                            bool hasMethod = method != null;
                            if (hasMethod)
                            {
                                object[] parameters = new object[0];
                                method.Invoke(value, parameters);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Sets field to the cached FieldInfo for the chosen direction, looking it up on first use,
        /// and returns whether one was found; field is overwritten even when the result is null.
        /// </summary>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe static bool TryGetScrollButtonField([MarshalAs(UnmanagedType.U1)] bool scrollUpOrDown, ref FieldInfo? @field)
        {
            bool scrollUp = scrollUpOrDown;
            if (scrollUp)
            {
                bool notCached = ContextMenuWheelHandler._upScrollButtonField == null;
                if (notCached)
                {
                    ContextMenuWheelHandler._upScrollButtonField = ContextMenuWheelHandler.GetScrollButtonFieldByName("upScrollButton", "_upScrollButton");
                }
                @field = ContextMenuWheelHandler._upScrollButtonField;
            }
            else
            {
                bool notCached = ContextMenuWheelHandler._downScrollButtonField == null;
                if (notCached)
                {
                    ContextMenuWheelHandler._downScrollButtonField = ContextMenuWheelHandler.GetScrollButtonFieldByName("downScrollButton", "_downScrollButton");
                }
                @field = ContextMenuWheelHandler._downScrollButtonField;
            }
            return @field != null;
        }

        
        /// <summary>
        /// Looks up a non-public instance field of ToolStripDropDownMenu under name and then under
        /// fallbackName, e.g. upScrollButton then _upScrollButton; returns null when neither
        /// exists.
        /// </summary>
        private static FieldInfo GetScrollButtonFieldByName(string name, string fallbackName)
        {
            FieldInfo field = typeof(ToolStripDropDownMenu).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            bool found = field != null;
            FieldInfo result;
            if (found)
            {
                result = field;
            }
            else
            {
                result = typeof(ToolStripDropDownMenu).GetField(fallbackName, BindingFlags.Instance | BindingFlags.NonPublic);
            }
            return result;
        }

        /// <summary>
        /// WindowFromPoint takes its POINT by value, and System.Drawing.Point has the same two-int
        /// layout, so it marshals directly.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern nint WindowFromPoint(Point point);
    }
}
