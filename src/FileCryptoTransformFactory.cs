/*
 * Holds one TripleDES instance with a fixed key and IV and hands out encryptor and decryptor
 * transforms from it. Because both directions share the same key and IV, data written through
 * GetEncryptorTransform can be read back through GetDecryptorTransform. CommandListHandler does
 * the reading by chaining the decryptor into a CryptoStream and then a GZipStream. Dispose
 * releases the algorithm object.
 */
using System;
using System.Security.Cryptography;

namespace APX_Radio_Xtractor
{
    /// <summary>
    /// Encryption / Decryption class for .rxd and .rpd files
    /// </summary>
    class FileCryptoTransformFactory : IDisposable
    {
        private TripleDES m_fileEncrypt;

        internal FileCryptoTransformFactory()
        {
            m_fileEncrypt = TripleDES.Create();
            // Placeholder key material
            m_fileEncrypt.Key = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14, 15, 16 };
            // The 8-byte IV matches the 64-bit TripleDES block size, and the 16-byte key selects
            // two-key TripleDES.
            m_fileEncrypt.IV = new byte[] { 1, 2, 3, 4, 5, 6, 7, 8 };
        }

        internal ICryptoTransform GetEncryptorTransform()
        {
            return m_fileEncrypt.CreateEncryptor();
        }

        internal ICryptoTransform GetDecryptorTransform()
        {
            return m_fileEncrypt.CreateDecryptor();
        }

        /// <summary>
        /// IDispose implementation of using pattern.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private bool m_disposed;
        /// <summary>
        /// The finalizer passes false, so the TripleDES object is left alone there, since it may
        /// already have been finalized.
        /// </summary>
        public virtual void Dispose(bool disposing)
        {
            if (!m_disposed)
            {
                if (disposing)
                {
                    if (m_fileEncrypt != null)
                    {
                        m_fileEncrypt.Dispose();
                    }
                }
            }
            m_disposed = true;
        }

        //Finalizer
        ~FileCryptoTransformFactory() { Dispose(false); }
    }
}
