namespace GarsaNo.Utilities.Enums
{
    public enum ExceptionTypeTarget
    {
        /// <summary>Targets ArgumentException.</summary>
        Argument,

        /// <summary>Targets ArgumentNullException.</summary>
        ArgumentNull,

        /// <summary>Targets ArgumentOutOfRangeException.</summary>
        ArgumentOutOfRange,

        /// <summary>Targets ArgumentException when an argument is of an invalid type.</summary>
        ArgumentType,

        /// <summary>Targets InvalidOperationException.</summary>
        InvalidOperation,

        /// <summary>Targets IOException.</summary>
        IO,

        /// <summary>Targets NotSupportedException.</summary>
        NotSupported,

        /// <summary>Targets OverflowException.</summary>
        Overflow,

        /// <summary>Targets ArgumentOutOfRangeException when an enum member is unknown.</summary>
        UnknownEnum,
    }
}
