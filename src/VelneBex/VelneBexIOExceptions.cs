/*
 * A small exception family for mesh file input and output: a base exception, an encryption
 * subtype, and a certificate-file subtype below that, each with an optional reason message.
 */
using System;
using MelsaRen;

namespace VelneBex
{
    public class MeshFileIOExceptionDotNet : System.Exception
    {
        public MeshFileIOExceptionDotNet(string Reason) : base(Reason)
        {
        }

        public MeshFileIOExceptionDotNet()
        {
        }

        /// <summary>
        /// Prefixes the base text, which already holds type name, message and stack trace, with a
        /// fixed tag.
        /// </summary>
        public override string ToString()
        {
            string myBaseString = base.ToString();

            string ret = "MeshFileIOExceptionDotNet_" + myBaseString;

            GC.KeepAlive(this);
            return ret;
        }
    }

    public class MeshFileIOInvalidEncryptionExceptionDotNet : MeshFileIOExceptionDotNet
    {
        public MeshFileIOInvalidEncryptionExceptionDotNet(string Reason) : base(Reason)
        {
        }

        public MeshFileIOInvalidEncryptionExceptionDotNet()
        {
        }
    }
    public class MeshFileIOInvalidEncryptionExceptionInvalidCertificateFileDotNet : MeshFileIOInvalidEncryptionExceptionDotNet
    {
        public MeshFileIOInvalidEncryptionExceptionInvalidCertificateFileDotNet()
        {
        }
    }
}
