// Stand-in for the Java.Lang, Java.IO, Java.Nio and Java.Util bindings of Mono.Android: only the members
// ErgoMobile calls, doing the real work with .NET strings, files and streams.
using System;
using System.IO;
using System.Linq;
using System.Text;

namespace Java.Lang
{
    public interface ICharSequence
    {
    }

    public class Object : IDisposable
    {
        internal readonly object Instance;

        public Object() { }

        internal Object(object instance) { Instance = instance; }

        /// <summary>
        /// Does nothing here; in Mono.Android it unregisters the instance from the runtime's
        /// handle-to-object mapping.
        /// </summary>
        public void UnregisterFromRuntime() { }

        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Frees nothing here; in Mono.Android disposing releases the reference to the Java peer.
        /// </summary>
        protected virtual void Dispose(bool disposing) { }

        public override string ToString() => Instance?.ToString() ?? GetType().FullName + "@" + GetHashCode().ToString("x");
    }

    public sealed class String : Object, ICharSequence
    {
        readonly string value;

        public String(string value) { this.value = value ?? ""; }

        public byte[] GetBytes() => Encoding.UTF8.GetBytes(value);

        public override string ToString() => value;
    }

    public sealed class StringBuffer : Object
    {
        readonly StringBuilder builder;

        public StringBuffer(string text) { builder = new StringBuilder(text); }

        public StringBuffer Append(string text)
        {
            builder.Append(text);
            return this;
        }

        public override string ToString() => builder.ToString();
    }

    public sealed class Integer : Object
    {
        readonly int value;

        public Integer(int value) { this.value = value; }

        public int IntValue() => value;

        public override string ToString() => value.ToString();
    }

    /// <summary>
    /// Derives straight from System.Exception, not from Java.Lang.Throwable as in Mono.Android.
    /// </summary>
    public class IllegalArgumentException : System.Exception
    {
    }

    public class ClassCastException : System.Exception
    {
        public ClassCastException(string message) : base(message) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        public static string Separator => "/";

        readonly string path;

        public File(string path)
        {
            // as java.io.File: no doubled and no trailing separators
            while (path.Contains("//")) path = path.Replace("//", "/");
            this.path = path.Length > 1 ? path.TrimEnd('/') : path;
        }

        public File(string parent, string child) : this(parent + "/" + child) { }

        public File(File parent, string child) : this(parent.Path, child) { }

        public string Path => path;
        public string AbsolutePath => System.IO.Path.GetFullPath(path);
        public string Name => System.IO.Path.GetFileName(path);
        public bool IsDirectory => Directory.Exists(path);

        public bool Exists() => System.IO.File.Exists(path) || Directory.Exists(path);

        public bool Mkdirs()
        {
            if (Exists()) return false;
            // Throws if the directory can't be made, where java.io.File.mkdirs returns false.
            Directory.CreateDirectory(path);
            return true;
        }

        /// <summary>
        /// Entries come sorted by ordinal path here; java.io.File.listFiles promises no order.
        /// </summary>
        public File[] ListFiles() => Directory.Exists(path)
            ? Directory.GetFileSystemEntries(path).OrderBy(p => p, StringComparer.Ordinal).Select(p => new File(p)).ToArray()
            : null;

        public override string ToString() => path;
    }

    public class FileOutputStream : Java.Lang.Object
    {
        readonly FileStream stream;

        public FileOutputStream(File file, bool append)
        {
            stream = new FileStream(file.Path, append ? FileMode.Append : FileMode.Create, FileAccess.Write, FileShare.ReadWrite);
        }

        public void Write(byte[] buffer) => stream.Write(buffer, 0, buffer.Length);

        public void Close() => stream.Dispose();
    }

    public abstract class Reader : Java.Lang.Object
    {
        internal TextReader Text;

        public void Close() => Text.Dispose();
    }

    public class InputStreamReader : Reader
    {
        public InputStreamReader(Stream stream) { Text = new StreamReader(stream); }
    }

    public class BufferedReader : Reader
    {
        public BufferedReader(Reader reader) { Text = reader.Text; }

        public string ReadLine() => Text.ReadLine();
    }
}

namespace Java.Nio
{
    public sealed class ByteOrder
    {
        public static ByteOrder LittleEndian { get; } = new ByteOrder();
        public static ByteOrder BigEndian { get; } = new ByteOrder();
    }

    public sealed class ByteBuffer : Java.Lang.Object
    {
        readonly byte[] bytes;
        ByteOrder order = ByteOrder.BigEndian;

        ByteBuffer(byte[] bytes) { this.bytes = bytes; }

        public static ByteBuffer Wrap(byte[] array) => new ByteBuffer(array);

        public ByteBuffer Order(ByteOrder byteOrder)
        {
            order = byteOrder;
            return this;
        }

        /// <summary>
        /// An index past the end throws IndexOutOfRangeException here, where Java throws
        /// IndexOutOfBoundsException.
        /// </summary>
        public short GetShort(int index) => order == ByteOrder.LittleEndian
            ? (short)(bytes[index] | bytes[index + 1] << 8)
            : (short)(bytes[index] << 8 | bytes[index + 1]);
    }
}

namespace Java.Util
{
    public sealed class UUID : Java.Lang.Object
    {
        readonly Guid value;

        UUID(Guid value) { this.value = value; }

        /// <summary>
        /// A malformed string throws FormatException here, where Java throws
        /// IllegalArgumentException.
        /// </summary>
        public static UUID FromString(string name) => new UUID(Guid.Parse(name));

        public override bool Equals(object obj) => obj is UUID other && other.value == value;

        public override int GetHashCode() => value.GetHashCode();

        public override string ToString() => value.ToString();
    }
}
