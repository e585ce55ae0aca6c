/*
 * Declares an attribute with no data that may be applied to classes and structs.
 */
using System;

namespace VelneBex;

[AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
public class IgnoreTypeInSerialization : Attribute
{
    // Methods
    public IgnoreTypeInSerialization()
    {
    }
}
