/*
 * Scrolls an open WinForms drop-down menu when the mouse wheel turns, by calling the non-public
 * Scroll method on the menu's own up or down scroll button. OnMouseWheel takes the menu from the
 * sender, or else from the window under the cursor. It then picks the up or down button from the
 * sign of the wheel delta. TryGetScrollButtonField and GetScrollButtonFieldByName find the button
 * field by reflection and cache it in static fields, so the lookup is not repeated once it has
 * succeeded.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace VelneBex
{
    public class ContextMenuWheelHandler
    {

        /// <summary>
        /// Cached reflection handle for the menu's up scroll button; stays null, and is looked up
        /// again on each call, while neither candidate field name exists.
        /// </summary>
        private static FieldInfo _upScrollButtonField;

        private static FieldInfo _downScrollButtonField;

        [DllImport("user32.dll")]
        private static extern IntPtr WindowFromPoint(System.Drawing.Point point);

        /// <summary>
        /// Does nothing when no drop-down is found, when the menu has fewer than 3 items, or when
        /// the chosen scroll button is missing or hidden; a hidden button means the menu currently
        /// fits and has nothing to scroll.
        /// </summary>
        public static void OnMouseWheel(object sender, MouseEventArgs e)
        {
            // The cursor position is read at the time of the event, so a wheel event raised by
            // another control still reaches a menu that sits under the mouse.
            var windowFromPoint = WindowFromPoint(System.Windows.Forms.Control.MousePosition);
            var toolStripDropDown = sender as System.Windows.Forms.ToolStripDropDown;
            if (toolStripDropDown == null)
            {
                toolStripDropDown = (Control.FromHandle(windowFromPoint) as ContextMenuStrip);
                if (toolStripDropDown == null)
                {
                    toolStripDropDown = (Control.FromHandle(windowFromPoint) as ToolStripDropDownMenu);
                    if (toolStripDropDown == null)
                    {
                        return;
                    }
                }
            }

            // Menus with 0, 1 or 2 items are never scrolled by this handler.
            if (toolStripDropDown.Items.Count >= 3)
            {
                // A positive delta (wheel turned away from the user, e.g. +120) gives 1 and
                // selects the up button; zero or negative gives 0 and selects the down button.
                var num = (e.Delta > 0) ? 1 : 0;
                FieldInfo field = null;
                if (toolStripDropDown as ToolStripDropDownMenu != null)
                {
                    if (TryGetScrollButtonField(num != 0, out field))
                    {
                        var value = field.GetValue(toolStripDropDown);
                        // The button must be a visible ToolStripControlHost; any other type, or a
                        // null field value, is skipped.
                        if (value != null && (value as ToolStripControlHost)?.Visible == true)
                        {
                            var type = value.GetType();
                            // Each call scrolls one step, as one click on that button would; the
                            // method is looked up on the runtime type of the button each time and
                            // invoked with no arguments.
                            var method = type.GetMethod("Scroll", BindingFlags.Instance | BindingFlags.NonPublic);
                            if (method != null)
                            {
                                var array = new object[0];
                                method.Invoke(value, array);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// True selects the up button and false the down button; returns false when the field is in
        /// neither the cache nor the type, leaving field null.
        /// </summary>
        private static bool TryGetScrollButtonField(bool scrollUpOrDown, out FieldInfo field)
        {
            if (scrollUpOrDown)
            {
                if (ContextMenuWheelHandler._upScrollButtonField == null)
                {
                    ContextMenuWheelHandler._upScrollButtonField = GetScrollButtonFieldByName("upScrollButton", "_upScrollButton");
                }
                field = ContextMenuWheelHandler._upScrollButtonField;
            }
            else
            {
                if (ContextMenuWheelHandler._downScrollButtonField == null)
                {
                    ContextMenuWheelHandler._downScrollButtonField = GetScrollButtonFieldByName("downScrollButton", "_downScrollButton");
                }
                field = ContextMenuWheelHandler._downScrollButtonField;
            }
            return field != null;
        }

        /// <summary>
        /// Tries the first name and falls back to the second, so either private field naming of
        /// ToolStripDropDownMenu is accepted; returns null when neither exists.
        /// </summary>
        private static FieldInfo GetScrollButtonFieldByName(string name, string fallbackName)
        {
            FieldInfo field = typeof(ToolStripDropDownMenu).GetField(name, BindingFlags.Instance | BindingFlags.NonPublic);
            FieldInfo result;
            if (field != null)
            {
                result = field;
            }
            else
            {
                result = typeof(ToolStripDropDownMenu).GetField(fallbackName, BindingFlags.Instance | BindingFlags.NonPublic);
            }
            return result;
        }
    }
}
