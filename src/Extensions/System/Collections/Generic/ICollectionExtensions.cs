/*
 * Pads a byte collection with a fill value until its Count is a multiple of a boundary.
 * AlignToBoundary works out how many bytes are missing. It appends them with a single AddRange
 * call for List and ContiguousCollection, or with one Add call per byte for any other collection.
 */
using GarsaNo.Collections;
using GarsaNo.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Collections.Generic;

namespace GarsaNo.Extensions.System.Collections.Generic
{
    public static class ICollectionExtensions
    {
        #region  Has
        
        public static void AlignToBoundary<T>([NotNull] this T This, uint Boundary=4, byte PaddingValue = 0) where T : ICollection<byte>
        {
            //throws ArgumentNullException
            _=ThrowHelper.AssertArgumentNotNull(This,Source:"AlignToBoundary");


            // Count 10 and Boundary 4 give (4 - 2) % 4 = 2 bytes. Count 8 gives (4 - 0) % 4 = 0,
            // since the outer modulo turns a full boundary into no padding. Boundary 0 gives 0.
            uint PaddingRequired = Boundary>0?(Boundary - (uint)(This.Count % Boundary)) % Boundary : 0;
            
            if(PaddingRequired>0)
            {
                switch(This)
                {
                    case List<byte> List:
                        _AlignToBoundary<T>(Delegate:List.AddRange,PaddingRequired,PaddingValue);
                        break;

                    case ContiguousCollection<byte> ContigousCollection:
                        _AlignToBoundary<T>(Delegate:ContigousCollection.AddRange,PaddingRequired,PaddingValue);
                        break;

                    default:
                        _AlignToBoundary<T>(Collection:This,PaddingRequired,PaddingValue);
                        break;
                }
            }
        }

        internal static void _AlignToBoundary<T>(Action<IEnumerable<byte>> Delegate, uint PaddingRequired,  byte PaddingValue = 0) where T:ICollection<byte>
        {
            // The padding array is built once at the missing length and handed to the AddRange
            // delegate in one call.
            byte[] Padding = new byte[PaddingRequired].Zero(PaddingValue);
            
            Delegate(Padding);
        }

        internal static void _AlignToBoundary<T>(T Collection, uint PaddingRequired,  byte PaddingValue = 0) where T : ICollection<byte>
        {
            for (uint i=0; i<PaddingRequired;i++)
            {
                Collection.Add(PaddingValue);
            }
        }

        #endregion
    }
}
