/*
 * Two plain holders whose public fields are set by their constructors: one pairs an ObjectPartInfo
 * with an int texId, the other a ViewerObject with a Double value.
 */
using System;
using VelneBex;

namespace q
{
    class TextureToggleData
    {
        public ObjectPartInfo partInfo;
        public int texId;

        public TextureToggleData(ObjectPartInfo partInfo, int texId)
        {
            this.partInfo = partInfo;
            this.texId = texId;
        }
    }

    class TextureLightInfluenceData
    {
        public Double value;
        public ViewerObject vobj;

        public TextureLightInfluenceData(ViewerObject vobj, Double value)
        {
            this.value = value;
            this.vobj = vobj;
        }
    }
}
