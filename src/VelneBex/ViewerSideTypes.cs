using System;
using System.Diagnostics;

namespace VelneBex
{
    /// <summary>
    /// How the renderer draws transparent objects. The numbers of the modes are the renderer's own
    /// (MelsaRen.Renderer.TransparencyRenderMode), as Viewer.TransparencyMode converts by value;
    /// None is what the viewer reports while it has no renderer.
    /// </summary>
    public enum TransparencyRenderMode
    {
        None = -1,
        Blending = 0,
        FrontPeeling = 1,
        OrderIndependent = 2
    }

    /// <summary>
    /// The activation state of a touch-screen button (Shift, Ctrl); the numbers are the native
    /// viewer's (MelsaRen.TouchScreenButtonActivationStates), as the viewer converts by value.
    /// </summary>
    public enum TouchScreenButtonActivationStates
    {
        Deactivated = 0,
        Activated = 1
    }

    /// <summary>
    /// Asked before an event of an external 3D mouse is handled; a handler that sets blocked to
    /// true keeps the event from the viewer.
    /// </summary>
    public delegate void TemporaryExternal3DMouseEventBlockedCheckerEventHandler(Viewer viewer, ref bool blocked);

    /// <summary>
    /// Measures the time from its creation to Dispose and writes it with its label to the trace,
    /// e.g. "PerformLayoutOnContextMenu(...): 12 ms". Disposing twice writes once.
    /// </summary>
    public sealed class BenchmarkToken : IDisposable
    {
        private readonly string m_Label;
        private readonly Stopwatch m_Stopwatch;
        private bool m_Disposed;

        public BenchmarkToken(string label)
        {
            m_Label = label;
            m_Stopwatch = Stopwatch.StartNew();
        }

        public void Dispose()
        {
            if (m_Disposed)
            {
                return;
            }
            m_Disposed = true;
            m_Stopwatch.Stop();
            Trace.WriteLine(m_Label + ": " + m_Stopwatch.ElapsedMilliseconds + " ms");
        }
    }

    /// <summary>
    /// The customer identities of the running library as the client side sees them: the build's
    /// customer and the one of the dongle (Viewer.CustomerID, Viewer.DiDCustomer).
    /// </summary>
    public static class ViewerClient
    {
        public static int CustomerIDStatic => Viewer.CustomerID;

        public static int DiDCustomerStatic => Viewer.DiDCustomer;
    }

    /// <summary>
    /// The translation of a user-visible text. The library carries no message catalogue, so a
    /// text comes back unchanged, as gettext returns a text it has no translation for.
    /// </summary>
    public static class DotNetString
    {
        public static string Gettext(string text)
        {
            return text;
        }
    }

    /// <summary>
    /// One correspondence of a point registration (IPointRegistrationService); nothing in the
    /// library reads its content.
    /// </summary>
    public class CorrespondingCoordinate
    {
    }

    /// <summary>
    /// The outcome of a point registration (IPointRegistrationService); nothing in the library
    /// reads its content.
    /// </summary>
    public class RegistrationResult
    {
    }
}
