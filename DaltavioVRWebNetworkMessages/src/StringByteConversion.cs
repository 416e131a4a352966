/*
 * Encodes strings as a 4-byte unsigned byte count followed by UTF-8 bytes, and decodes that form
 * back while advancing a shared offset. The encoder works per code point and folds each surrogate
 * pair into one 4-byte sequence, while the decoder rebuilds chars from 1- to 4-byte lead patterns.
 * The length goes through BitConverter, so both ends must share byte order.
 */
using System;
using System.Text;
using System.Collections.Generic;

namespace Daltavio.VRWeb.NetworkMessages
{
    public static class StringByteConversion
    {

        public static byte[] StringToBytes(string str)
        {
            // The capacity is an upper bound: each UTF-16 unit yields at most 3 bytes and a pair
            // of units yields 4, so 4 per unit plus the prefix always fits. str must not be null.
            var result = new List<byte>(4 + str.Length * 4);

            uint actualLength = 0;
            for (int i = 0; i < str.Length; i++)
            {
                // A surrogate pair is one code point above U+FFFF and takes the 4-byte form; a lone
                // surrogate is kept as its own 3-byte form.
                int c = char.IsSurrogatePair(str, i) ? char.ConvertToUtf32(str[i], str[++i]) : str[i];
                if (c <= 0x7F)
                {
                    actualLength += 1;
                    result.Add((byte)c); // 0 00000 - 127
                }
                else if (c <= 0x7FF)
                {
                    // Two-byte form. For example, U+00E9 gives 0xC0|3 = 0xC3, then 0x80|0x29 =
                    // 0xA9.
                    actualLength += 2;
                    result.Add((byte)(0xC0 | (c >> 6))); // 110 00000
                    result.Add((byte)(0x80 | (c & 0x3F))); // 10 000000
                }
                else if (c <= 0xFFFF)
                {
                    actualLength += 3;
                    result.Add((byte)(0xE0 | (c >> 12))); // 1110 0000
                    result.Add((byte)(0x80 | ((c >> 6) & 0x3F))); // 10 000000
                    result.Add((byte)(0x80 | (c & 0x3F))); // 10 000000
                }
                else
                {
                    // Four-byte form. For example, U+1F600 gives F0 9F 98 80: the top 3 bits go in
                    // the lead byte, then three 6-bit groups follow.
                    actualLength += 4;
                    result.Add((byte)(0xF0 | (c >> 18))); // 1111 0000
                    result.Add((byte)(0x80 | ((c >> 12) & 0x3F)));  
                    result.Add((byte)(0x80 | ((c >> 6) & 0x3F)));
                    result.Add((byte)(0x80 | (c & 0x3F)));
                }
            }

            // The buffer is exactly the prefix plus the encoded bytes; actualLength counts bytes,
            // not chars, so the prefix holds the UTF-8 size.
            byte[] bytes = new byte[4 + actualLength];
            Buffer.BlockCopy(BitConverter.GetBytes(actualLength), 0, bytes, 0, sizeof(uint));
            result.CopyTo(0, bytes, 4, (int)actualLength);

            return bytes;
        }

        public static string ReadStringFromBytes(byte[] data, ref int offset)
        {
            if (offset + 4 > data.Length)
            {
                throw new ArgumentException("Not enough data to read string length");
            }

            uint length = BitConverter.ToUInt32(data, offset);
            offset += 4;

            // offset + length is computed as long because int plus uint widens, so a huge declared
            // length cannot wrap past this check.
            if (offset + length > data.Length)
            {
                throw new ArgumentException("Not enough data to read string content");
            }

            if (length == 0)
            {
                return string.Empty;
            }

            StringBuilder result = new StringBuilder((int)length);
            int end = offset + (int)length;

            // Stops exactly at end, and each branch checks that its whole sequence fits before
            // end, so a sequence cannot spill into the next field.
            while (offset < end)
            {
                if ((data[offset] & 0x80) == 0)
                {
                    result.Append((char)data[offset++]);
                }
                else if ((data[offset] & 0xE0) == 0xC0)
                {
                    if (end - offset < 2)
                    {
                        throw new ArgumentException("Invalid UTF-8 sequence");
                    }
                    result.Append((char)(((data[offset] & 0x1F) << 6) | (data[offset + 1] & 0x3F)));
                    offset += 2;
                }
                else if ((data[offset] & 0xF0) == 0xE0)
                {
                    if (end - offset < 3)
                    {
                        throw new ArgumentException("Invalid UTF-8 sequence");
                    }
                    // Three-byte sequences become one char directly, which lets lone surrogates
                    // written by StringToBytes round-trip.
                    result.Append((char)(((data[offset] & 0x0F) << 12) | ((data[offset + 1] & 0x3F) << 6) | (data[offset + 2] & 0x3F)));
                    offset += 3;
                }
                else if ((data[offset] & 0xF8) == 0xF0)
                {
                    if (end - offset < 4)
                    {
                        throw new ArgumentException("Invalid UTF-8 sequence");
                    }
                    // ConvertFromUtf32 yields a surrogate pair and throws
                    // ArgumentOutOfRangeException for values above U+10FFFF or in the surrogate
                    // range.
                    result.Append(char.ConvertFromUtf32(((data[offset] & 0x07) << 18) | ((data[offset + 1] & 0x3F) << 12) | ((data[offset + 2] & 0x3F) << 6) | (data[offset + 3] & 0x3F)));
                    offset += 4;
                }
                else
                {
                    throw new ArgumentException("Invalid UTF-8 sequence");
                }
            }

            return result.ToString();
        }
    }
}
