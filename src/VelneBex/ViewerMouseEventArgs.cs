/*
 * Mouse event arguments for the viewer that carry the picked object part. The constructor fixes
 * the base values: left button, one click, position (-1, -1) and wheel delta 0. X, Y, Clicks,
 * Delta and Button hide the base members but read them back through the MouseEventArgs property,
 * which returns this instance.
 */
using System;
using System.Windows.Forms;

namespace VelneBex
{
    public class ViewerMouseEventArgs : MouseEventArgs
    {
        Keys m_ModifierKeys=  Keys.None;
        bool m_IgnoreFurtherEvents = false;
        ObjectPartInfo m_objPartInfo;
        ulong m_MillisecondsOfOperatingSystemMessageEvent;

        /// <summary>
        /// Base arguments are button, clicks, x, y and delta. X and Y therefore read -1 here.
        /// </summary>
        public ViewerMouseEventArgs(ObjectPartInfo objPartInfo) : base(System.Windows.Forms.MouseButtons.Left, 1, -1, -1, 0)
        {
            m_objPartInfo = objPartInfo;
            m_IgnoreFurtherEvents = false;
        }


        public ObjectPartInfo ObjectPartInfo
        {
            get { return this.m_objPartInfo; }
        }

        public ViewerObject ViewerObject
        {
            get 
            {
                // Null when no part info was given.
                ViewerObject ret = m_objPartInfo?.obj;
                // Keeps this instance reachable until the value has been read.
                GC.KeepAlive(this);
                return ret; 
            }
        }

        public bool IgnoreFurtherEvents
        {
            get
            {
                return this.m_IgnoreFurtherEvents;
            }
            set
            {
                // The value is OR-ed in, so once set to true it stays true, and assigning false
                // afterwards has no effect.
                this.m_IgnoreFurtherEvents |= value;
            }
        }

        public MouseEventArgs MouseEventArgs
        {
            get
            {
                return this;
            }
        }

        public int X
        {
            get
            {
                // The MouseEventArgs property returns this instance, so this yields the base X
                // value set in the constructor.
                int ret = MouseEventArgs != null ? MouseEventArgs.X : -1;
                GC.KeepAlive(this);
                return ret;
            }
        }

        public int Y
        {
            get
            {
                int ret = MouseEventArgs != null ? MouseEventArgs.Y : -1;
                GC.KeepAlive(this);
                return ret;
            }
        }

        public int Clicks
        {
            get
            {
                int ret = MouseEventArgs != null ? MouseEventArgs.Clicks : default;
                GC.KeepAlive(this);
                return ret;
            }
        }

        public int Delta
        {
            get
            {
                int ret = MouseEventArgs != null ? MouseEventArgs.Delta : default;
                GC.KeepAlive(this);
                return ret;
            }
        }

        public MouseButtons Button
        {
            get
            {
                MouseButtons ret = MouseEventArgs != null ? MouseEventArgs.Button : default;
                GC.KeepAlive(this);
                return ret;
            }
        }
        /// <summary>
        /// Defaults to Keys.None until a caller assigns it.
        /// </summary>
        public Keys ModifierKeys
        {
            get { return m_ModifierKeys; }
            set { m_ModifierKeys = value; }
        }
        public ulong MillisecondsOfOperatingSystemMessageEvent
        {
            get { return m_MillisecondsOfOperatingSystemMessageEvent; }
        }
    }
}
