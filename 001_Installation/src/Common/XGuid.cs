/*
 * Generates a compact id string by encoding a new random GUID's 16 bytes with a 42-symbol alphabet
 * into exactly 24 characters.
 */
using System;
using System.Collections.Generic;

namespace Installation.Common
{
    public static class XGuid
    {
        public static string GetOne()
        {
            return Guid.NewGuid().ToByteArray().ToBase42(24);
        }
        const string B42 = "0123456789ABCDEFHJKLMNPQRSTUVWXYabdefghrty";

        /// <summary>
        /// to base 42(0-9, A-F, H-N except I, P-Y, a, b, d-h, r, t, y)
        /// </summary>
        /// <param name="data">16 byte guid</param>
        /// <param name="expectedLength">must</param>
        static string ToBase42(this IList<byte> data, int expectedLength)
        {
            if (data == null) return null;
            int lBytes = data.Count;
            int pairs = lBytes / 2;

            // A GUID gives 16 bytes, which makes 8 pairs and needs (16*3+1)/2 = 24 characters. A
            // smaller expectedLength returns null.
            if (expectedLength < (lBytes * 3 + 1) / 2) return null;

            char[] r = new char[expectedLength];

            int iout = 0;
            for (int i = 0; i < pairs; ++i)
            {
                // Each byte pair forms a value from 0 to 65535, written as three base-42 digits
                // with the lowest digit first; 42³ = 74088 covers that range. For example, bytes 1
                // and 2 give 258, which encodes as "660".
                int b = data[i * 2] * 256 + data[i * 2 + 1];
                r[iout + 2] = B42[b / 1764];
                b = b % 1764;
                r[iout + 1] = B42[b / 42];
                r[iout] = B42[b % 42];
                iout += 3;
            }

            if (pairs * 2 < lBytes)
            {
                byte b = data[lBytes - 1];
                r[++iout] = B42[b % 42];
                if (b >= 42) r[++iout] = B42[b / 42];
            }

            return new string(r);
        }

    } // XGuid class
}
