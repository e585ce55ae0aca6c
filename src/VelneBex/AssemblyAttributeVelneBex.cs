/*
 * An assembly-level attribute that holds a text value and a 64-bit flag word, with a static lookup
 * for the instance on the entry assembly. The lookup first returns an attribute of exactly this
 * type. Otherwise it takes the first attribute whose type name contains "AssemblyExoAppInfo" and
 * copies that attribute's Name and Flags properties by reflection into a new instance. When
 * neither is found it throws.
 */
using System;

namespace VelneBex
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public class AssemblyAttributeVelneBex : Attribute
    {

        private string _str;
        private ulong _flags;
        public AssemblyAttributeVelneBex(string text, long flags)
        {
            this._str = text;
            // The long-to-ulong cast keeps the bit pattern, so -1 is stored as 0xFFFFFFFFFFFFFFFF.
            this._flags = (ulong)flags;
        }

        public AssemblyAttributeVelneBex()
        {
            this._str = null;
            this._flags = 0UL;
        }

        public string Name
        {
            get { return this._str; }
        }

        public ulong Flags
        {
            get { return this._flags; }
        }

        public override string ToString()
        {
            return null;
        }

        public static AssemblyAttributeVelneBex My
        {
            get
            {
                object[] attributes = System.Reflection.Assembly.GetEntryAssembly().GetCustomAttributes(false);
                if (attributes != null && attributes.Length != 0)
                {
                    foreach (object attribute in attributes)
                    {
                        // The comparison is exact, so a subclass of this attribute is not matched
                        // here.
                        if (attribute.GetType() == typeof(AssemblyAttributeVelneBex))
                        {
                            return (AssemblyAttributeVelneBex)attribute;
                        }
                    }

                    // This fallback pass runs only when the first pass found no exact match.
                    foreach (object attribute in attributes)
                    {
                        Type type = attribute.GetType();
                        string typeName = type.Name;
                        if (typeName.Contains("AssemblyExoAppInfo"))
                        {
                            System.Reflection.PropertyInfo prop = type.GetProperty("Flags");
                            System.Reflection.PropertyInfo prop2 = type.GetProperty("Name");
                            // Unboxing works only if Flags returns a ulong; any other type throws
                            // InvalidCastException. The result goes back to long for the
                            // constructor, which restores the same bits.
                            long flag = (long)(ulong)prop.GetValue(attribute, null);
                            return new AssemblyAttributeVelneBex((string)prop2.GetValue(attribute, null), flag);
                        }
                    }
                }
                // Reached when there are no attributes or neither pass finds a match.
                throw new InvalidOperationException();

            }
        }

        [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        internal bool CheckA()
        {
            return false;
        }
    }
}
