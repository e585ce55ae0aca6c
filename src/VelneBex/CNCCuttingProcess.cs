/*
 * Groups cutting paths under a process id and a free-text remark, and folds the visibility of all
 * its paths into one tri-state value that can also be pushed back down to every path.
 */
using System.Collections.Generic;

namespace VelneBex
{
    public class CNCCuttingProcess
    {
        #region Public Fields

        public List<CNCCuttingPath> Pathes;
        public int ProcessID;
        public string Remark;

        #endregion

        #region Public Constructor

        public CNCCuttingProcess()
        {
            Pathes = new List<CNCCuttingPath>();
        }

        #endregion

        #region Public Proproties

        /// <summary>
        /// Returns null if the path visibilities differ, true if all visible, false if all invisible.
        /// <remarks>Note: Set will set all pathes visibilities to the non-null passed value.</remarks>
        /// </summary>
        public bool? Visible
        {
            get
            {
                // A null or empty path list reports false rather than null, so an empty process
                // reads as invisible.
                if (Pathes != null && Pathes.Count != 0)
                {
                    bool bVisible = Pathes[0].Visible;
                    // Compares each later path with the first and stops at the first mismatch; for
                    // visibilities true, true, false the loop returns null at the third path.
                    for (int iPath = 1; iPath < Pathes.Count; ++iPath)
                    {
                        if (Pathes[iPath].Visible != bVisible)
                            return null;
                    }

                    return bVisible;
                }

                return false;
            }
            set
            {
                // Assigning null changes nothing; true or false is written to every path.
                if (value != null)
                {
                    if (Pathes != null && Pathes.Count != 0)
                    {
                        for (int iPath = 0; iPath < Pathes.Count; ++iPath)
                            Pathes[iPath].Visible = value == true;
                    }
                }
            }
        }

        #endregion

    }
}
