/*
 * Declares SolverenViewerHelper as a public class with no fields, properties or methods.
 */
using System.Xml.Serialization;

namespace VelneBex
{
    public class SolverenViewerHelper
    {
    }
}
