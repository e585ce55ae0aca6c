/*
 * Declares an empty public class with only a parameterless constructor.
 */
namespace VelneBex
{
    public class GingivaMarginSplineDotNet
    {
        public GingivaMarginSplineDotNet()
        {


        }
    }
}
