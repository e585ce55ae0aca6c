/*
 * Pairs an object part's info with an integer texture id, both set by the constructor.
 */
using VelneBex;

namespace q
{
    class TextureToggleData
    {
        public ObjectPartInfo partInfo;
        public int           texId;

        public TextureToggleData(ObjectPartInfo partInfo, int texId)
        {
            this.partInfo   = partInfo;
            this.texId      = texId;
        }
    }
}
