/*
 * Generic sequence helpers: ForEach runs an action on each item or lazily maps each item,
 * SequenceToString joins the items' text, and IsEquivalentTo tests whether two sequences hold
 * equal items regardless of order. The non-generic IEnumerableExtensions in
 * GarsaNo.Extensions.System.Collections forwards its first two ForEach overloads here.
 */
using GarsaNo.Utilities;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Text;
using System.Collections.Generic;

namespace GarsaNo.Extensions.System.Collections.Generic
{
    public static partial class IEnumerableExtensions
    {

        #region  ANY

        /// <summary>
        /// Runs eagerly; a null Action throws ArgumentNullException, while a null source does
        /// nothing.
        /// </summary>
        public static void ForEach<T>(this IEnumerable<T> This, [NotNull] Action<T> Action) 
        {
            _=ThrowHelper.AssertArgumentNotNull(Action,Source:"ForEach");//throws ArgumentNullException

            if(This!=null)
            {
                var ThisEnumerator = This.GetEnumerator();
                
                while(ThisEnumerator.MoveNext()!=false)
                {
                    Action(ThisEnumerator.Current);
                }
            }

        }

        /// <summary>
        /// An iterator, so nothing runs, not even the Action check, until the result is first
        /// enumerated. Action runs again on every enumeration.
        /// </summary>
        public static IEnumerable<TOut> ForEach<T,TOut>(this IEnumerable<T> This, [NotNull] Func<T,TOut> Action)
        {
            _=ThrowHelper.AssertArgumentNotNull(Action,Source:"ForEach");//throws ArgumentNullException

            if(This!=null)
            {
                var ThisEnumerator = This.GetEnumerator();
                
                while(ThisEnumerator.MoveNext()!=false)
                {
                    yield return Action(ThisEnumerator.Current);
                }
            }
        }

        #endregion

        #region  Is

        /// <summary>
        /// A null source gives an empty string. Items are joined with Separator between them, and
        /// null items add no text, so 1, null, 3 with ", " give "1, , 3". An empty sequence gives
        /// null when a Separator is passed but an empty string when it is not, because in the
        /// separator branch SB is created only after a first item.
        /// </summary>
        public static string  SequenceToString<T>([NotNull] this IEnumerable <T> This, string Separator = null)
        {
            if (This == null) {return string.Empty;}
            
            
            StringBuilder SB = null;
            var ThisEnumerator = This.GetEnumerator();
            
            if (Separator !=null)
            {
                
                if (ThisEnumerator.MoveNext())
                {
                    SB = new StringBuilder();
                    SB.Append(ThisEnumerator.Current?.ToString()); 
                    
                    while (ThisEnumerator.MoveNext())
                    {
                        SB.Append(Separator); 
                        SB.Append(ThisEnumerator.Current?.ToString());
                    }
                }
            }
            else
            {
                SB = new StringBuilder();
                while (ThisEnumerator.MoveNext())
                {
                    SB.Append(ThisEnumerator.Current?.ToString());
                }
            }

            if (SB!=null) {return SB.ToString();} else {return null;}
        }

        /// <summary>
        /// Pairs each item of This with an unclaimed equal item of Other by scanning Other from its
        /// start. The nth null of This pairs with the nth null of Other. It stops at the first item
        /// with no partner and finally requires equal counts. For 1, 2 against 2, 1: item 1 skips
        /// position 1 and takes position 2, the scan restarts, and item 2 takes position 1; both
        /// counts are 2, so the result is true.
        /// </summary>
        public static bool IsEquivalentTo<TThis,TOther>(this IEnumerable<TThis> This, IEnumerable<TOther> Other)
        {
            

            // Also true when both are null; one null source and one non-null source fall through
            // to false.
            var IsEquivalent = ReferenceEquals(This,Other);//first if objects are the same than short cut it immediately.
            // For TThis of object, the TypeCode is taken from each item's runtime type inside the
            // loop; otherwise it is fixed once from TThis.
            var TypeCode = typeof(TThis)==typeof(object) ? default(TypeCode?) : Type.GetTypeCode(typeof(TThis));
            
            if(!IsEquivalent && This!=null && Other!=null)
            {

                ulong CountExpected = 0;
                ulong CountMatched = 0;
                HashSet<ulong> MatchedPositions = new HashSet<ulong>();//each item of Other matches one item of This at most.


               IEnumerator<TThis> ThisEnumerator=ThrowHelper.AssertArgumentNotNull(This.GetEnumerator(),Source:"IsEquivalentTo");
               IEnumerator<TOther> OtherEnumerator=ThrowHelper.AssertArgumentNotNull(Other.GetEnumerator(),Source:"IsEquivalentTo");


                bool ItemMatched;
                ulong CountNullExpected=0;

                ulong CheckedCount;
                ulong CheckedNullCount;

                // Inside the loop, IsEquivalent means an item failed to match; it is turned into
                // the real result after the loop.
                while(ThisEnumerator.MoveNext()!=false && IsEquivalent==false)
                {
                    
                    ItemMatched=false;
                    CheckedCount=0;


                    if (ThisEnumerator.Current is null)
                    {

                        CheckedNullCount = 0;
                        CountNullExpected++;


                        // Nulls are paired by counting them, never through MatchedPositions.
                        while(OtherEnumerator.MoveNext()!=false)
                        {
                            CheckedCount++;

                            // CountMatched ends as the furthest position of Other that any scan
                            // reached.
                            if(CheckedCount > CountMatched)
                            {
                                CountMatched++;
                            }


                            if (OtherEnumerator.Current is null==true)
                            {
                                CheckedNullCount++;

                                if(CheckedNullCount==CountNullExpected)
                                {
                                    ItemMatched=true;
                                }

                            }

                            if(CheckedNullCount < CountNullExpected)
                            {
                                continue;
                            }

                            if(!ItemMatched)
                            {
                                break;
                            }
                            else
                            {
                                //jump out of this compare foreach, if we already matched one object item.
                                break;
                            }
                        }
                    }
                    else
                    {

                        while(OtherEnumerator.MoveNext()!=false)
                        {
                            CheckedCount++;

                            if(CheckedCount > CountMatched)
                            {
                                CountMatched++;
                            }


                            TThis ThisCurrent = ThisEnumerator.Current;

                            TOther OtherCurrent = OtherEnumerator.Current;

                            // A match needs a non-null Other item that equals This item after
                            // passing through _TryGetEquivalentType with the TypeCode, at a
                            // position not yet claimed. Add returns false for a claimed position,
                            // so the scan moves on.
                            ItemMatched = !(OtherCurrent is null) && _IsOfType(ThisCurrent,OtherCurrent,TypeCode ?? Type.GetTypeCode(ThisEnumerator.Current.GetType())) && MatchedPositions.Add(CheckedCount);

                            if(ItemMatched)
                            {
                                //jump out of this compare foreach, if we already matched one object item.
                                break;
                            }
                        }
                    }


                    CountExpected++;
                    
                    if(ItemMatched)
                    {
                        // A fresh enumerator makes the next item's scan start again at position 1.
                        OtherEnumerator = Other.GetEnumerator();
                    }

                    //die(-1) if we did not match current item Strong Type
                    IsEquivalent = !ItemMatched;
                }

                // Passes only if no item failed, every position of Other was reached and the
                // counts agree. LongCount enumerates Other once more here.
                IsEquivalent = !IsEquivalent && CountExpected == CountMatched && CountMatched == (ulong)global::System.Linq.Enumerable.LongCount(Other);
            }

            return IsEquivalent;
        }                

        /// <summary>
        /// Calls Equals on the This item, so the comparison follows that item's type.
        /// </summary>
        private static bool _IsOfType<TThis, TOther>(TThis ThisCurrent, TOther OtherCurrent, TypeCode TypeCode) => ThisCurrent.Equals(OtherCurrent._TryGetEquivalentType(TypeCode));

        #endregion

        #region  Has

        #endregion

        #region  To

        #endregion
    }

}
