/*
 * Reads and writes objects as XML files, optionally GZip-compressed, and writes a
 * ConfigurationPortation as a flat semicolon-separated text file. One shared instance is exposed
 * through a lazily created, lock-guarded property, and the class keeps no other state. Compressed
 * writes serialize into memory first and then stream those bytes through GZip into the file.
 * Compressed reads decompress the whole file into a byte array before deserializing it. The read
 * and write methods report I/O and serialization failures through a Result instead of throwing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Reflection;
using System.Text;
using System.Xml.Serialization;
using FunctionalExtensions;
using log4net;

namespace NORBETRA.Portation
{
    public class FileStore
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object SyncObject = new object();
        private static FileStore _instance;

        public static FileStore Instance
        {
            get
            {
                // The unlocked check skips the lock once the instance exists, and the check inside
                // the lock stops two racing first callers from creating two instances.
                if (_instance != null) return _instance;
                lock (SyncObject)
                {
                    _instance = _instance ?? new FileStore();
                }

                return _instance;
            }
        }

        /// <summary>
        ///     Deserialize filePath with GZip = false
        /// </summary>
        public Result<T> XmlDeserialize<T>(string settingsFilePath, bool gzip = false)
        {
            try
            {
                // The flag must match how the file was written: reading a plain XML file with gzip
                // true fails in decompression, and that error comes back as a failed Result.
                if (gzip)
                {
                    var fileByte = Decompress(settingsFilePath);
                    var gzSerializer = new XmlSerializer(typeof(T));
                    using (var fileMemoryStream = new MemoryStream(fileByte))
                    {
                        var res = (T) gzSerializer.Deserialize(fileMemoryStream);
                        return Result.Ok(res);
                    }
                }

                var serializer = new XmlSerializer(typeof(T));
                using (var reader = new StreamReader(settingsFilePath))
                {
                    var res = (T) serializer.Deserialize(reader);
                    return Result.Ok(res);
                }
            }
            catch (Exception ex)
            {
                // Failures such as a missing file or XML that does not match T are logged and
                // returned with a fixed message, not the exception text.
                Log.ErrorFormat("Deserialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);
                return Result.Fail<T>("Failed to deserialize");
            }
        }

        /// <summary>
        /// Serialize file wiith GZip = false
        /// </summary>
        public Result XmlSerialize<T>(T listOfItems, string settingsFilePath, bool gzip = false)
        {
            try
            {
                if (gzip)
                {
                    using (var fileMemoryStream = new MemoryStream())
                    {
                        var gzSerializer = new XmlSerializer(typeof(T));
                        gzSerializer.Serialize(fileMemoryStream, listOfItems);
                        // The file is only touched after serialization into memory succeeds, so a
                        // serialization error leaves any existing file as it was.
                        if (File.Exists(settingsFilePath)) File.Delete(settingsFilePath);
                        Compress(fileMemoryStream, settingsFilePath);
                        return Result.Ok();
                    }
                }

                using (var writer = new StreamWriter(settingsFilePath))
                {
                    var serializer = new XmlSerializer(typeof(T));
                    serializer.Serialize(writer, listOfItems);
                    return Result.Ok();
                }
            }
            catch (Exception ex)
            {
                Log.ErrorFormat("Serialize {0} : {1}", settingsFilePath, ex.Message);
                Log.ErrorFormat("Inner : {0}", ex.InnerException);
                return Result.Fail("Failed to serialize");
            }
        }

        private static void Compress(MemoryStream memoryStream, string targetFile)
        {
            using (var targetFileStream = File.Create(targetFile))
            {
                // The GZipStream is disposed before the file stream, so its final block is written
                // before the file is closed.
                using (var compressionStream = new GZipStream(targetFileStream, CompressionMode.Compress))
                {
                    // Serializing leaves the position at the end of the stream; without rewinding,
                    // CopyTo would copy nothing and the compressed file would be empty.
                    memoryStream.Seek(0, SeekOrigin.Begin);
                    memoryStream.CopyTo(compressionStream);
                }
            }
        }

        private byte[] Decompress(string fileToDecompress)
        {
            using (var originalFileStream = File.OpenRead(fileToDecompress))
            {
                using (Stream stream = new MemoryStream())
                {
                    using (var decompressionStream = new GZipStream(originalFileStream, CompressionMode.Decompress))
                    {
                        // The decompressed content is buffered in memory, rewound, and then copied
                        // into an array sized to the buffer's length.
                        decompressionStream.CopyTo(stream);
                        var arr = new byte[stream.Length];
                        stream.Seek(0, SeekOrigin.Begin);
                        stream.Read(arr, 0, arr.Length);
                        return arr;
                    }
                }
            }
        }


        public Result SemiColonSeparated(ConfigurationPortation portation, string fileName, bool gzip = false)
        {
            var sb = new StringBuilder();
            // Each item adds ";Id:Value", so Id 3 with Value x becomes ";3:x".
            foreach (var item in portation.ConfigurationPortationItems)
                sb.AppendFormat(";{0}:{1}", item.Id, item.Value);

            try
            {
                using (var sw = File.CreateText(fileName))
                {
                    // Substring drops the leading separator, so "1:a;2:b" is written rather than
                    // ";1:a;2:b". With no items the string is empty and an empty file is written.
                    sw.Write(sb.ToString().Substring(Math.Min(1, sb.Length)));
                }
            }
            catch (Exception ex)
            {
                // Unlike the XML methods, this returns the exception message itself and logs
                // nothing.
                return Result.Fail(ex.Message);
            }

            return Result.Ok();
        }

    }
}
