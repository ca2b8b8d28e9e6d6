/*
 * Static helpers that parse space-separated numbers into byte or int arrays and copy ranges
 * between arrays element by element.
 */
using System;
using ni.utils.math;

namespace ni.utils.array
{
    public static class ArrayUtils
    {
        private const char NUMBER_DELIMITER = ' ';
        private const char STRING_DELIMITER = ':';

        /// <summary>
        /// The result length is the count of spaces, so every number, the last one included, must
        /// be followed by one space: "4 15 7 " gives {4, 15, 7}.
        /// </summary>
        public static byte[] parseByteArray(string source)
        {
            byte[] result = new byte[calculateArraySize(source, NUMBER_DELIMITER)];
            int index = 0;
            for (int pos = 0; pos < source.Length;) {
                int newpos = source.IndexOf(NUMBER_DELIMITER, pos);
                int length = newpos - pos;
                // byte.Parse throws for text that is not a number or lies outside 0 to 255.
                result[index++] = byte.Parse(source.Substring(pos, length));
                // Steps past the space so the next search starts at the following number.
                pos = newpos + 1;
            }
            return result;
        }

        public static int[] parseIntArray(string source) {
            int[] result = new int[calculateArraySize(source, NUMBER_DELIMITER)];
            int index = 0;
            for (int pos = 0; pos < source.Length;) {
                int newpos = source.IndexOf(NUMBER_DELIMITER, pos);
                int length = newpos - pos;
                result[index++] = NIMathUtils.ParseToInt(source.Substring(pos, length));
                pos = newpos + 1;
            }
            return result;
        }

        /// <summary>
        /// Copies from the lowest index upward; an index out of range in either array throws
        /// IndexOutOfRangeException.
        /// </summary>
        public static void copy(long[] src, int srcPos, long[] dest, int destPos, long length) {
            for (int i = 0; i < length; i++) {
                dest[i + destPos] = src[i + srcPos];
            }
        }

        public static void copy(int[] src, int srcPos, int[] dest, int destPos, int length)
        {
            for (int i = 0; i < length; i++)
            {
                dest[i + destPos] = src[i + srcPos];
            }
        }

        public static void copy(byte[] src, int srcPos, byte[] dest, int destPos, int length) {
            for (int i = 0; i < length; i++) {
                dest[i + destPos] = src[i + srcPos];
            }
        }

        /// <summary>
        /// Counts delimiter characters, not tokens; an empty string gives 0 and so an empty array.
        /// </summary>
        private static int calculateArraySize(string source, char delimiter) {
            int result = 0;
            for (int i = 0; i < source.Length; i++) {
                if (source[i] == delimiter) {
                    result++;
                }
            }
            return result;
        }
    }

}
