/*
 * Shared constants: the largest array length the collections allow, and the byte sizes of several
 * fixed-size value types.
 */
using System;
using System.Runtime.CompilerServices;


namespace GarsaNo.Utilities
{
    public static class Constants
    {
        public const int MaxArrayLength = 0x7FEFFFFF;
    }

    public static class ObjectByteSize
    {
        public const byte Guid = 16;

        public const byte Vector3 = sizeof(float) * 3;

        public const byte Vector2 = sizeof(float) * 2;

        public const byte Decimal = 16;
    }
}
