/*
 * Extends the file object with a file timestamp, a process list built on demand from its process
 * indices, and a milling simulation overload that passes the shared default precision. The struct
 * bundles one file object, a path index, a position, a command string and one numeric argument.
 * During deserialization the context menu and mouse-move handlers are attached again, since the
 * event subscriptions are not kept by the serialized state.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;


using Dental3ShapeWrapper;


namespace VelneBex
{
    [Serializable]
    public partial class CNCFileObject : ViewerObject
    {
        private DateTime m_FileDate;

        public DateTime FileDate
        {
            get { return m_FileDate; }
            set{ m_FileDate = value; }
        }

        public List<CNCCuttingProcess> Processes
        {
            get
            {
                // A new list is built on every read, so adding or removing entries in the returned
                // list does not change this object; with null or empty indices the list is empty.
                List<CNCCuttingProcess> processes = new List<CNCCuttingProcess>();
                var processIndices = this.ProcessIndices;
                if (processIndices != null && processIndices.Count != 0)
                {
                    for (int i = 0; i < processIndices.Count; i++)
                        processes.Add(this.GetProcessByProcessIndex(processIndices[i]));
                }

                return processes;
            }
        }

        public ViewerObject SimulateMilling(bool addToViewer, bool removeRoughingParts)
        {
            return SimulateMilling(addToViewer, SimulateMillingDefaultPrecision, removeRoughingParts);
        }


        /// <summary>
        /// Static, so one value is shared by every file object; it starts as NaN and is read at
        /// each call of the two-argument overload.
        /// </summary>
        public static Double SimulateMillingDefaultPrecision = double.NaN;

        public struct CNCFilePartInfo
        {
            public CNCFileObject fileObj;
            public int iPath;

            public Vec3 pos;
            public string command;
            public double arg1;
        }

        [OnDeserializing]
        void OnDeserializing(StreamingContext context)
        {
            // Each handler is removed before it is added, so running this more than once still
            // leaves exactly one subscription per handler.
            GetContextMenuStripContent -= GetCNCContextMenuStripContentEvent;
            GetContextMenuStripContent += GetCNCContextMenuStripContentEvent;
            OnMouseMoveOverObject -= MyOnMouseMoveOverObjectEvent;
            OnMouseMoveOverObject += MyOnMouseMoveOverObjectEvent;
        }

    }
}
