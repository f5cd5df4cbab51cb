/*
 * Non-generic counterparts of the sequence helpers. _AsGeneric lazily wraps an IEnumerable as
 * IEnumerable<object> so that two ForEach overloads can reuse the generic ones, while the third
 * calls a parameterless function once per item. IsEquivalentTo repeats the generic comparison,
 * taking each item's TypeCode from its runtime type.
 */
using GarsaNo.Utilities;
using System;
using System.Collections;
using System.Diagnostics.CodeAnalysis;
using static GarsaNo.Extensions.System.Collections.Generic.IEnumerableExtensions;

namespace GarsaNo.Extensions.System.Collections
{
    public static class IEnumerableExtensions
    {

        #region  ANY

        /// <summary>
        /// A null source yields an empty sequence, which is how the forwarding ForEach overloads
        /// treat null as nothing to do.
        /// </summary>
        private static global::System.Collections.Generic.IEnumerable<object> _AsGeneric(this IEnumerable This)
        {
            if(This!=null)
            {
                var ThisEnumerator = This.GetEnumerator();
                while(ThisEnumerator.MoveNext())
                {
                    yield return ThisEnumerator.Current;
                }
            }
        }
        #endregion

        #region  So
                      
        public static void ForEach ([NotNull] this IEnumerable This, [NotNull] Action<object> Action) => Generic.IEnumerableExtensions.ForEach(This._AsGeneric(), Action);
        
        /// <summary>
        /// Deferred like the generic overload it forwards to, so a null Action throws only when the
        /// result is enumerated.
        /// </summary>
        public static global::System.Collections.Generic.IEnumerable<TOut> ForEach<TOut>([NotNull] this IEnumerable This, [NotNull] Func<object,TOut> Action) => Generic.IEnumerableExtensions.ForEach(_AsGeneric(This), Action);
        
        /// <summary>
        /// Items are enumerated only to count them and Action never sees them, so the result holds
        /// one call result per item. It is re-run on each enumeration, and the Action check is
        /// deferred as well.
        /// </summary>
        public static global::System.Collections.Generic.IEnumerable<TOut> ForEach<TOut>([NotNull] this IEnumerable This, [NotNull] Func<TOut> Action)
        {
            _=ThrowHelper.AssertArgumentNotNull(Action,Source:"ForEach");//throws ArgumentNullException

            if(This!=null)
            {
                var ThisEnumerator = This.GetEnumerator();
                
                while(ThisEnumerator.MoveNext()!=false)
                {
                    yield return Action();
                }
            }
        }

        #endregion

        #region  Is
        /// <summary>
        /// Value-type items arrive boxed, so Equals compares boxed values of their runtime types.
        /// Each item of This claims one equal, unclaimed position of Other, scanning from Other's
        /// start; nulls pair by order of occurrence. For 1, 1 against 1, 2: the first 1 takes
        /// position 1, and the second skips that position as claimed and fails on 2, so the result
        /// is false.
        /// </summary>
        public static bool IsEquivalentTo(this IEnumerable This, IEnumerable Other)
        {
            

            // Two null sources also count as the same reference and return true.
            var IsEquivalent = ReferenceEquals(This,Other);//first if objects are the same than short cut it immediately.

            if(!IsEquivalent && This!=null && Other!=null)
            {

                ulong CountExpected = 0;
                ulong CountMatched = 0;
                global::System.Collections.Generic.HashSet<ulong> MatchedPositions = new global::System.Collections.Generic.HashSet<ulong>();//each item of Other matches one item of This at most.


                IEnumerator ThisEnumerator=ThrowHelper.AssertArgumentNotNull(This.GetEnumerator(),Source:"IsEquivalentTo");
                IEnumerator OtherEnumerator=ThrowHelper.AssertArgumentNotNull(Other.GetEnumerator(),Source:"IsEquivalentTo");


                bool ItemMatched;
                ulong CountNullExpected=0;

                ulong CheckedCount;
                ulong CheckedNullCount;

                // Here IsEquivalent marks a failed item and ends the loop; it becomes the real
                // result below.
                while(ThisEnumerator.MoveNext()!=false && IsEquivalent==false)
                {
                    
                    ItemMatched=false;
                    CheckedCount=0;


                    if (ThisEnumerator.Current is null)
                    {

                        CheckedNullCount = 0;
                        CountNullExpected++;


                        while(OtherEnumerator.MoveNext()!=false)
                        {
                            CheckedCount++;

                            if(CheckedCount > CountMatched)
                            {
                                CountMatched++;
                            }


                            if (OtherEnumerator.Current is null==true)
                            {
                                CheckedNullCount++;

                                // The nth null of This is matched when the scan reaches the nth
                                // null of Other.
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


                            object ThisCurrent = ThisEnumerator.Current;

                            object OtherCurrent = OtherEnumerator.Current;

                            // ThisCurrent is non-null in this branch, so GetType can be called on
                            // it. The Other item is passed through _TryGetEquivalentType with that
                            // TypeCode before Equals.
                            var Equivalent = !(OtherCurrent is null) && ThisCurrent.Equals( OtherCurrent._TryGetEquivalentType(Type.GetTypeCode(ThisCurrent.GetType())));
                            // MatchedPositions.Add returns false for a position already claimed,
                            // so that position is skipped.
                            ItemMatched = Equivalent && MatchedPositions.Add(CheckedCount);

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
                        // Restarts Other so the next item scans from its first position.
                        OtherEnumerator = Other.GetEnumerator();
                    }

                    //die(-1) if we did not match current item Strong Type
                    IsEquivalent = !ItemMatched;
                }

                // Requires no failed item, every position of Other reached by some scan, and equal
                // counts. LongCount needs a generic sequence, hence _AsGeneric.
                IsEquivalent = !IsEquivalent && CountExpected == CountMatched && CountMatched == (ulong)global::System.Linq.Enumerable.LongCount(Other._AsGeneric());
            }

            return IsEquivalent;
        }
        #endregion

        #region  Has
        #endregion

        #region To

                
        #endregion
    }
}
