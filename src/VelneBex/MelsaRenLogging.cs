/*
 * Forwards error text to the MelsaRen error function, with or without a level, and clears the
 * MelsaRen error-message queue by fetching it and passing it back.
 */
using MelsaRen;

namespace VelneBex
{
    public class MelsaRenLogging
    {
        unsafe public static void ClearLastErrorMessageQueueInformation()
        {
            MelsaRen.CGlobal.ClearErrorMessageQueue(MelsaRen.CGlobal.GetErrorMessageQueue());
        }

        public static void Error(string str)
        {
            MelsaRenNatives.Error(str);
        }

        public static void Error(string str, int Level)
        {
            MelsaRenNatives.Error(Level, str);
        }
    }
}
