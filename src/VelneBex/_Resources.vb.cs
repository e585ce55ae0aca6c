/*
 * Empty marker attribute for classes and structs, carrying no data.
 */
using System;

namespace VelneBex
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class IgnoreTypeInSerialization : Attribute
    {
    }
}
