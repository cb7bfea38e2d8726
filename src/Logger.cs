/*
 * Saves a log buffer to a file as gzip-compressed text that is then encrypted, because the writer
 * feeds the gzip stream, which feeds the crypto stream over the file.
 */
using System.IO.Compression;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace APX_Radio_Xtractor
{
    class Logger
    {
        public void LogInfo(string logFile, StringBuilder logData)
        {
            using (FileCryptoTransformFactory transformFactory = new FileCryptoTransformFactory())
            using (ICryptoTransform encryptor = transformFactory.GetEncryptorTransform())
            using (FileStream fs = new FileStream(logFile, FileMode.Create))
            using (var cryptStream = new CryptoStream(fs, encryptor, CryptoStreamMode.Write))
            using (var zipStream = new GZipStream(cryptStream, CompressionMode.Compress))
            using (StreamWriter sw = new StreamWriter(zipStream))
            {
                // The nested usings dispose inner-first, so gzip flushes its final block before
                // the crypto stream finalizes its output.
                sw.Write(logData.ToString());
            }
        }
    }
}
