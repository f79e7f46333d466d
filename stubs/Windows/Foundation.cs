// Stand-in for Windows.Foundation, Windows.Storage.Streams and their .NET projections (AsTask, AsBuffer): the members the Windows Bluetooth drivers call.
using System;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Storage.Streams;

namespace Windows.Foundation
{
    public delegate void TypedEventHandler<TSender, TResult>(TSender sender, TResult args);

    public interface IAsyncOperation<TResult>
    {
        /// <summary>The result of the finished operation; rethrows its error.</summary>
        TResult GetResults();
    }

    /// <summary>An operation that runs on the thread pool, as WinRT's do.</summary>
    internal sealed class AsyncOperation<TResult> : IAsyncOperation<TResult>
    {
        internal AsyncOperation(Func<TResult> function)
        {
            Task = System.Threading.Tasks.Task.Run(function);
        }

        internal Task<TResult> Task { get; private set; }

        public TResult GetResults()
        {
            return Task.GetAwaiter().GetResult();
        }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static Task<TResult> AsTask<TResult>(this IAsyncOperation<TResult> source)
        {
            return ((AsyncOperation<TResult>)source).Task;
        }
    }
}

namespace System.Runtime.InteropServices.WindowsRuntime
{
    public static class WindowsRuntimeBufferExtensions
    {
        /// <summary>A buffer over the array itself, as the projection gives.</summary>
        public static IBuffer AsBuffer(this byte[] source)
        {
            return new ArrayBuffer(source);
        }
    }
}

namespace Windows.Storage.Streams
{
    public interface IBuffer
    {
        uint Length { get; }
    }

    internal sealed class ArrayBuffer : IBuffer
    {
        internal ArrayBuffer(byte[] bytes)
        {
            Bytes = bytes;
        }

        internal byte[] Bytes { get; private set; }

        public uint Length { get { return (uint)Bytes.Length; } }
    }

    public sealed class DataReader
    {
        readonly byte[] bytes;
        int position;

        DataReader(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public static DataReader FromBuffer(IBuffer buffer)
        {
            return new DataReader(((ArrayBuffer)buffer).Bytes);
        }

        /// <summary>Fills value with the next bytes of the buffer; throws when too few are left.</summary>
        public void ReadBytes(byte[] value)
        {
            if (bytes.Length - position < value.Length)
                throw new InvalidOperationException("The operation attempted to access data outside the valid range");
            Array.Copy(bytes, position, value, 0, value.Length);
            position += value.Length;
        }
    }
}
