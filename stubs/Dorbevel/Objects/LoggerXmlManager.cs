// Stand-in for the maker's library (Dorbevel.Logger.Objects): writes and reads the known-devices XML file.
namespace Dorbevel.Logger.Objects
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Xml.Serialization;

    /// <summary>
    /// Writes a list of loggers to an XML file (root "KnownDevices", one element per logger with its
    /// class as xsi:type) and reads it back. T and its subclasses must be XML-serializable.
    /// </summary>
    public class LoggerXmlManager<T>
    {
        private readonly List<T> _list = new List<T>();
        private string _filePath = string.Empty;

        /// <summary>
        /// The loggers to write, or those read.
        /// </summary>
        public List<T> List
        {
            get { return _list; }
        }

        /// <summary>
        /// Sets the file. A Windows path written with '\' is taken with the local separator.
        /// </summary>
        public void SetFilePath(string filePath)
        {
            _filePath = LocalPath(filePath);
        }

        /// <summary>
        /// Writes <see cref="List"/> to the file (creating its folder).
        /// </summary>
        public void Serialize()
        {
            if (string.IsNullOrEmpty(_filePath))
            {
                throw new InvalidOperationException("No file path set");
            }
            string dir = Path.GetDirectoryName(_filePath);
            if (!string.IsNullOrEmpty(dir) && !Directory.Exists(dir))
            {
                Directory.CreateDirectory(dir);
            }
            using (StreamWriter writer = new StreamWriter(_filePath, false, System.Text.Encoding.UTF8))
            {
                CreateSerializer().Serialize(writer, _list);
            }
        }

        /// <summary>
        /// Replaces <see cref="List"/> with the loggers of the file; a missing file gives an empty list.
        /// </summary>
        /// <returns>false when the file exists but cannot be read</returns>
        public bool Deserialize()
        {
            _list.Clear();
            if (string.IsNullOrEmpty(_filePath) || !File.Exists(_filePath))
            {
                return true;
            }
            try
            {
                using (StreamReader reader = new StreamReader(_filePath))
                {
                    List<T> read = (List<T>)CreateSerializer().Deserialize(reader);
                    _list.AddRange(read);
                }
                return true;
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine("LoggerXmlManager: cannot read " + _filePath + ": " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// A path with '\' separators turned into the local separator.
        /// </summary>
        public static string LocalPath(string path)
        {
            if (path != null && Path.DirectorySeparatorChar != '\\')
            {
                return path.Replace('\\', Path.DirectorySeparatorChar);
            }
            return path;
        }

        private static XmlSerializer _serializer;

        private static XmlSerializer CreateSerializer()
        {
            if (_serializer == null)
            {
                List<Type> extra = new List<Type>();
                foreach (Type t in typeof(T).Assembly.GetTypes())
                {
                    if (t != typeof(T) && t.IsPublic && !t.IsAbstract && typeof(T).IsAssignableFrom(t) && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        extra.Add(t);
                    }
                }
                _serializer = new XmlSerializer(typeof(List<T>), null, extra.ToArray(), new XmlRootAttribute("KnownDevices"), null);
            }
            return _serializer;
        }
    }
}
