/*
 * Holds a DICOM tag as two unsigned 16-bit numbers, group then element.
 */
using System;

namespace VelneBex
{
  public struct DicomTagID
  {
    public UInt16 group;
    public UInt16 element;
  };
}
