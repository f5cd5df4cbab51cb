/*
 * Wraps an array in a ContiguousCollection, passing the parallel lookup flag through unchanged.
 */
using System;
using GarsaNo.Collections;

namespace GarsaNo.Factories 
{
    public static class CollectionsFactory
	{
		public static ContiguousCollection<TA> WrapArray<TA>(TA[] Array, Boolean EnableParallelLookup = false)
		{
			return new ContiguousCollection<TA>(Array, EnableParallelLookup);
		}
	}
}
