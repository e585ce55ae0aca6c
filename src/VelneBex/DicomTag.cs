namespace VelneBex
{
    /// <summary>
    /// A class to locally store simple Dicom DataElements you find in Series and Image "capsules".
    /// The conversion for actual data elements (for example "kV measured") from strings to other datatypes
    /// is not performed, because there are also DICOM standard compliant ways to break data up without a fixed data type.
    /// The Data Element this class represents has a unique ID-Tag with a GROUP an an ELEMENT number part.
    /// </summary>
    public class DicomTag
    {
        /// the unique ID of the data element. Contains Group- and Element information within itself
        private DicomTagID _id;
        /// the value string of the data element (converted to readable strings)
        private string _value;
        /// a description of the data element as dictionary string, as provided by the DICOM standard.
        private string _description;

        public DicomTagID id
        {
            get { return _id; }
            set { _id = value; }
        }

        public ushort group
        {
            get { return _id.group; }
            set { _id.group = value; }
        }

        public ushort element
        {
            get { return _id.element; }
            set { _id.element = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public string Description
        {
            get { return _description; }
            set { _description = value; }
        }


        public override string ToString()
        {
            string myString = "";
            // Group and element print as four hex digits, for example (0020,4000).
            myString += "DataElement(tag=(" + this.group.ToString("X4") + "," + this.element.ToString("X4") + ")" + " Value=" + this.Value + " Description=" + this.Description + ")";

            return myString;
        }

    }
}
