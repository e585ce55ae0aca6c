/*
 * Pairs a viewer object with a double value; both are set only through the constructor.
 */
using VelneBex;

namespace q
{
    class TextureLightInfluenceData
    {
        public double         value;
        public ViewerObject   vobj;

        public TextureLightInfluenceData(ViewerObject vobj, double value)
        {
            this.value  = value;
            this.vobj   = vobj;
        }
    }
}
