/*
 * Shared base for every wire type: subclasses implement Serialize and Deserialize, and the
 * protected helpers turn fixed-size structs and strings into bytes and back. Structs are copied
 * through unmanaged memory in their marshaled layout and the machine's byte order, while strings
 * go through StringByteConversion as length-prefixed UTF-8. Deserialize takes a shared offset that
 * each read advances, so nested messages are read one after another from one buffer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

namespace Daltavio.VRWeb.NetworkMessages
{
    /// <summary>
    /// Generic class to serialize/deserialize/decode raw network messages.
    /// </summary>
    public abstract class BinaryData
    {
        public abstract byte[] Serialize();
        /// <summary>
        /// Implementations must start reading at offset and leave it just past the last byte they
        /// consumed, because callers read the next field from there.
        /// </summary>
        public abstract void Deserialize(byte[] data, ref int offset);

        protected static byte[] ToBytes<T>(T value) where T : struct
        {
            return StructToBytes(value);
        }

        protected static T FromBytes<T>(byte[] bytes) where T : struct
        {
            return BytesToStruct<T>(bytes);
        }

        protected static void AppendBytes(List<byte> list, byte[] data)
        {
            list.AddRange(data);
        }

        protected static void AppendBytes(List<byte> list, string data)
        {
            list.AddRange(StringToBytes(data));
        }

        protected static void AppendBytes<T>(List<byte> list, T data) where T : struct
        {
            list.AddRange(ToBytes<T>(data));
        }

        protected static T ReadBytes<T>(byte[] data, ref int offset) where T : struct
        {
            // This is the marshaled size, not the managed size: int, uint and float take 4 bytes,
            // short takes 2 and bool takes 4.
            int size = Marshal.SizeOf<T>();
            // Short data here throws InvalidOperationException, whereas string reads throw
            // ArgumentException, so callers that catch read failures need to handle both.
            if (offset + size > data.Length)
            {
                throw new InvalidOperationException("Not enough data to read");
            }

            T value = FromBytes<T>(data.Skip(offset).Take(size).ToArray());
            offset += size;

            return value;
        }

        protected static string ReadString(byte[] data, ref int offset)
        {
            return StringByteConversion.ReadStringFromBytes(data, ref offset);
        }

        protected static byte[] StringToBytes(string str)
        {
            return StringByteConversion.StringToBytes(str);
        }

        private static byte[] StructToBytes<T>(T obj) where T : struct
        {
            int size = Marshal.SizeOf(obj);
            byte[] arr = new byte[size];

            IntPtr ptr = Marshal.AllocHGlobal(size);
            try
            {
                Marshal.StructureToPtr(obj, ptr, true);
                Marshal.Copy(ptr, arr, 0, size);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return arr;
        }

        private static T BytesToStruct<T>(byte[] arr) where T : struct
        {
            T obj = default(T);

            int size = Marshal.SizeOf(obj);
            IntPtr ptr = Marshal.AllocHGlobal(size);

            try
            {
                // arr must hold at least size bytes; ReadBytes ensures this with its length check
                // before calling in.
                Marshal.Copy(arr, 0, ptr, size);
                obj = Marshal.PtrToStructure<T>(ptr);
            }
            finally
            {
                Marshal.FreeHGlobal(ptr);
            }

            return obj;
        }
    }
}
