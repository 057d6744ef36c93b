/*
 * Holds four unsigned 32-bit values in public fields named A, B, C and D.
 */
using System.Security.Cryptography;

namespace WellaFen.TianShu.WebService.InvokeApi.Utility
{
    internal struct AbcdStruct
    {
        public uint A;
        public uint B;
        public uint C;
        public uint D;
    }
}
