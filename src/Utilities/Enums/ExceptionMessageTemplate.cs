namespace GarsaNo.Utilities.Enums
{
    /// <summary>
    /// Selects the message ThrowHelper.GetMessage formats. ContiguousCollection uses
    /// ArraySizeLimitMessage when capacity would pass MaxArrayLength, and
    /// UnsupportedOperationMessage for writes to a read-only collection.
    /// </summary>
    public enum ExceptionMessageTemplate
    {
        /// <summary>Template for Generating ArgumentNullException</summary>
        ArgumentNullMessage,

        /// <summary>Template for Generating ArgumentException when the size of a collection is too large.</summary>
        ArraySizeLimitMessage,

        /// <summary>Template for Generating ArgumentException when the size of a collection is invalid.</summary>
        ArraySizeMessage,

        /// <summary>Template for Generating Message when target of extention is null.</summary>
        ExtentionTargetNullMessage,

        /// <summary>Template for Generating FileExistsException.</summary>
        FileExistsMessage,

        /// <summary>Template for generating InvalidStateException(Debug/Diagnostics).</summary>
        InvalidStateMessage,

        /// <summary>Template for generating GarsaNo version of NotImplementedException.</summary>
        NotImplemenetedMessage,

        /// <summary>Template for Generating ArgumentException when the epsilon of a converted Single/Double is not 0.0f or 0.0d respectivly.</summary>
        PrecisionExceededMessage,

		/// <summary>Template for generating UnknownImageHeaderException.</summary>
		UnknownFileHeaderMessage,

        /// <summary>Template for generating NotSupportedException.</summary>
        UnsupportedOperationMessage,

        /// <summary>Template for generating UnsuportedTypeException.</summary>
        UnsupportedTypeMessage,

        /// <summary>Template for generating ArgumentException when a mutable structure is being used in ObjectComparer</summary>
        MutableStructEqualityMessage,

        /// <summary>
        /// IIndexedCollection uses this when a built object carries a different Index than the one
        /// it was given.
        /// </summary>
        ArgumentOutOfRangeMessage,

        FailedOperationMessage,

        #region Common IO
        EOFMessage,
        #endregion
    }
}
