using System;
using System.Drawing;

namespace VelneBex
{
    /// <summary>
    /// The lighting colours of a viewer object. A value type: a copy changes nothing until it is
    /// assigned back.
    /// </summary>
    [Serializable]
    public struct RenderMaterial
    {
        public Color ColorAmbient;
        public Color ColorDiffuse;
        public Color ColorSpecular;
        public Color ColorEmissive;
        public double ColorShininess;

        /// <summary>
        /// The standard material of a plain coloured object: ambient and diffuse take the colour,
        /// specular is gray, emissive black, and the shininess 0 (the value a stored NaN shininess
        /// is read back as).
        /// </summary>
        public static RenderMaterial GetDefaultRenderMaterial(Color color)
        {
            RenderMaterial material = new RenderMaterial();
            material.ColorAmbient = color;
            material.ColorDiffuse = color;
            material.ColorSpecular = Color.Gray;
            material.ColorEmissive = Color.Black;
            material.ColorShininess = 0.0;
            return material;
        }
    }
}
