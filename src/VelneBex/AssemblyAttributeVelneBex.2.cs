/*
 * Defines an assembly-level attribute holding a name string and a 64-bit flags value, and a static
 * lookup that reads it from the entry assembly. The lookup first returns an exact instance of this
 * type, then falls back to any attribute whose type name contains "AssemblyExoAppInfo", copying
 * its Name and Flags by reflection into a new instance. If neither is found, it throws.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;

namespace VelneBex;

[System.AttributeUsage(System.AttributeTargets.Assembly)]
public class AssemblyAttributeVelneBex : System.Attribute
{
    // Methods
    public AssemblyAttributeVelneBex(string text, long flags)
    {
        _str = text;
        // In the default unchecked context the long is reinterpreted bit for bit, so -1 is stored
        // as 0xFFFFFFFFFFFFFFFF.
        _flags = (ulong)flags;
    }

    public AssemblyAttributeVelneBex()
    {
        _str = null;
        _flags = 0;
    }

    public ulong Flags
    {
        get
        {
            return _flags;
        }
    }

    public string Name
    {
        get
        {
            return _str;
        }
    }

    public static VelneBex.AssemblyAttributeVelneBex EntryAssemblyInfo
    {
        get
        {
            if (Assembly.GetEntryAssembly().GetCustomAttributes(false) != null)
            {
                object[] attributes = Assembly.GetEntryAssembly().GetCustomAttributes(false);

                if (attributes.Length != 0)
                {
                    for (int i = 0; i < attributes.Length; i++)
                    {
                        // This is an exact type comparison, so subclasses of this attribute are
                        // not matched here.
                        if (attributes[i].GetType() == typeof(AssemblyAttributeVelneBex))
                            return (AssemblyAttributeVelneBex)attributes[i];
                    }

                    for (int i = 0; i < attributes.Length; i++)
                    {
                        object value = attributes[i];
                        Type type = value.GetType();

                        if (type.Name.Contains("AssemblyExoAppInfo"))
                        {
                            // Unboxing to ulong only succeeds if Flags returns a boxed ulong. A
                            // missing Name or Flags property makes GetProperty return null and
                            // fails here.
                            return new AssemblyAttributeVelneBex((string)type.GetProperty("Name").GetValue(value, null), (long)(ulong)type.GetProperty("Flags").GetValue(value, null));
                        }
                    }
                }
            }

            // Reached when no attribute matches, including when the entry assembly has no
            // attributes at all.
            throw new InvalidOperationException();
        }
    }

    public override string ToString()
    {
        return null;
    }

    [return: MarshalAs(UnmanagedType.U1)] 
    internal bool CheckA()
    {
        return false;
    }

    // Fields
    private readonly string _str;
    private readonly ulong _flags;
}
