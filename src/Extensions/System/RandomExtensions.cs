/*
 * Makes a random Single by packing a random sign, exponent and mantissa into IEEE 754 bits.
 */
using System;
using System.Runtime.CompilerServices;

namespace GarsaNo.Extensions.System
{
    public static class RandomExtensions
    {
        public static Single NextSingle(this Random This)
        {
            var Sign = This.Next(2);
            // Next(255) gives 0 to 254, so infinities and NaN never appear.
            var Exponent = This.Next(255);
            var Mantissa = This.Next(8388608);

            var Int = (Sign << 31) + (Exponent << 23) + Mantissa;

            return BitConverter.ToSingle(BitConverter.GetBytes(Int), 0);
        }
    }
}
