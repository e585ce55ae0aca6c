/*
 * Ties a cutting path to the file object that owns it and to an integer id, both set only through
 * the constructor.
 */
namespace VelneBex
{
    public class CNCCuttingPath
    {
        public CNCCuttingPath(CNCFileObject fo, int id)
        {
            this.fo = fo;
            this.id = id;
        }

        #region Private Fields

        private CNCFileObject fo;
        private int id;
        #endregion
    }
}
