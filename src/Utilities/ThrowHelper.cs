/*
 * Builds exception messages from templates and creates or throws exceptions whose .NET type is
 * chosen by an ExceptionTypeTarget value, naming the member that failed. The usual path starts at
 * AssertArgumentNotNull, which on null turns its message parameters into text through GetMessage
 * and calls Throw. Throw passes the kind, message and member name to GetException and throws what
 * it returns. Member names come from CallerMemberName unless a caller passes one explicitly.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using GarsaNo.Extensions.Utilities;

namespace GarsaNo.Utilities
{
    public static class ThrowHelper
    {
        /// <summary>
        /// For a reference or Nullable type, a null Value throws ArgumentNullException whose
        /// parameter name is Source, by default the calling member. For a non-nullable value type
        /// the comparison is never true, so the value passes through. Returning Value lets a check
        /// sit inside an expression, as GetorCreateCacheKey does.
        /// </summary>
        public static T AssertArgumentNotNull<T>(this T Value, Interfaces.IExceptionMessageParameters MessageParameters = default, [global::System.Runtime.CompilerServices.CallerMemberName] string Source = "")
        {
            // Null MessageParameters give an empty message, so the exception text is just
            // "Argument Null Exception " plus the parameter name.
            if (Value == null) { Throw(Enums.ExceptionTypeTarget.ArgumentNull, GetMessage(MessageParameters), Source); }
            return Value;
        }
        /// <summary>
        /// The null literal converts to a default span, so only a span equal to default, with no
        /// backing reference and zero length, takes the throw path.
        /// </summary>
        public static ReadOnlySpan<T> AssertArgumentNotNull<T>(this ReadOnlySpan<T> Value, Interfaces.IExceptionMessageParameters MessageParameters = default, [global::System.Runtime.CompilerServices.CallerMemberName] string Source = "")
        {
            if (Value == null) { Throw(Enums.ExceptionTypeTarget.ArgumentNull, MessageParameters.GetMessage(), Source); }
            return Value;
        }
        public static Span<T> AssertArgumentNotNull<T>(this Span<T> Value, Interfaces.IExceptionMessageParameters MessageParameters = default, [global::System.Runtime.CompilerServices.CallerMemberName] string Source = "")
        {
            if (Value == null) { Throw(Enums.ExceptionTypeTarget.ArgumentNull, MessageParameters.GetMessage(), Source); }
            return Value;
        }


        /// <summary>
        /// Always throws; the object return type only lets a call appear where an expression is
        /// required.
        /// </summary>
        [DoesNotReturn]
        public static object Throw(Enums.ExceptionTypeTarget ExceptionType, string Message = "", [global::System.Runtime.CompilerServices.CallerMemberName] string MemberName = "") => throw GetException(ExceptionType, Message, MemberName);
        /// <summary>
        /// Converts Message with ToString, and a null message becomes a null string that
        /// GetException treats as no message.
        /// </summary>
        [DoesNotReturn]
        public static object Throw<T>(Enums.ExceptionTypeTarget ExceptionType, T Message = default, [global::System.Runtime.CompilerServices.CallerMemberName] string MemberName = "") =>
            Throw(ExceptionType, Message?.ToString(), MemberName);
        /// <summary>
        /// Maps the kind to an exception type without throwing it. MemberName becomes the parameter
        /// name for ArgumentOutOfRange, UnknownEnum, ArgumentNull and Argument, and is written into
        /// the text for the others; an unmatched kind gives a plain Exception.
        /// </summary>
        public static Exception GetException(Enums.ExceptionTypeTarget ExceptionType, string Message = "", [global::System.Runtime.CompilerServices.CallerMemberName] string MemberName = "")
        {
            Exception Exception = default;
            switch (ExceptionType)
            {
                case Enums.ExceptionTypeTarget.ArgumentOutOfRange: Exception = new ArgumentOutOfRangeException(MemberName, $"Value Out Of Range {Message}"); break;
                case Enums.ExceptionTypeTarget.ArgumentType: Exception = new ArgumentException($"An Argument Type Exception Occured in Member {MemberName}.{_AttatchExtension(Message)}"); break;
                case Enums.ExceptionTypeTarget.ArgumentNull: Exception = new ArgumentNullException(MemberName, $"Argument Null Exception {Message}"); break;
                // Adds " : " and the message only when the message has visible text: member Foo
                // with message bad gives "An Invalid Operation Exception Occured in Member Foo :
                // bad".
                case Enums.ExceptionTypeTarget.InvalidOperation: Exception = new InvalidOperationException($"An Invalid Operation Exception Occured in Member {MemberName}{(string.IsNullOrWhiteSpace(Message) ? string.Empty : " : " + Message)}"); break;
                case Enums.ExceptionTypeTarget.UnknownEnum: Exception = new ArgumentOutOfRangeException(MemberName, $"	Unknown Enum Member {Message}"); break;
                // Example: member Foo with message too big gives "An Overflow Exception Occured in
                // Member Foo. too big." through _AttatchExtension.
                case Enums.ExceptionTypeTarget.Overflow: Exception = new OverflowException($"An Overflow Exception Occured in Member {MemberName}.{_AttatchExtension(Message)}"); break;
                case Enums.ExceptionTypeTarget.IO: Exception = new System.IO.IOException($"An IO Exception Occured in Member {MemberName}. {Message}."); break;
                case Enums.ExceptionTypeTarget.Argument: Exception = new ArgumentException($"Argument Exception {Message}", MemberName); break;
                case Enums.ExceptionTypeTarget.NotSupported: Exception = new NotSupportedException($"An Unsupported Operation Was Attempted in Member {MemberName}.{_AttatchExtension(Message)}"); break;
                default: Exception = new Exception($"An Exception Occured in Member {MemberName}.{_AttatchExtension(Message)}"); break;
            }
            return Exception;
        }

        /// <summary>
        /// Creates an automated exception builder that contains replaceable tokens and string of the member that was the cause of the exception.
        /// </summary>
        /// <param name="Template">The pre-premade exception message.</param>
        /// <param name="Target">The name of the member that was the cause of the exception.</param>
        public static Interfaces.IExceptionMessageParameters GetParameters(Enums.ExceptionMessageTemplate Template, string Target) => new ExceptionMessageParameters(Template, Target);
        private static string _AttatchExtension(string Message)
        {
            // Prefixes a space and appends a period unless the message already ends with one, so
            // "done." becomes " done."; a null or whitespace message yields nothing.
            if (!string.IsNullOrWhiteSpace(Message)) { return $" {Message}{_TerminateMessge(Message)}"; }
            else { return string.Empty; }
        }
        private static object _TerminateMessge(string Message) => Message.EndsWith(".", StringComparison.InvariantCultureIgnoreCase) ? string.Empty : ".";
        /// <summary>
        /// Gets the common exception message by the specified argument template.
        /// </summary>
        /// <param name="Message">The pre-premade exception message.</param>
        /// <param name="Target">The object that caused the exception.</param>
        public static string GetMessage<T>(Enums.ExceptionMessageTemplate Message, T Target)
        {
            string _Message;
            // PrecisionExceededMessage is routed to GetPrecisionExceededMessage with no container,
            // and that wording differs from the string overload's text for the same template.
            // Target 5 gives "Value 5 Is Outside the Precision of the Specified Container " with
            // nothing after the last space.
            switch (Message)
            {
                case Enums.ExceptionMessageTemplate.PrecisionExceededMessage: _Message = GetPrecisionExceededMessage(Target, null); break;
                // Every other template formats Target's ToString, and a null Target leaves an
                // empty slot, for example "Argument  Cannot Be Null."
                default: _Message = GetMessage(Message, Target?.ToString()); break;
            }
            return _Message;
        }
        /// <summary>
        /// Gets The common exception message by the specified argument template.
        /// </summary>
        /// <param name="Message">The pre-premade exception message.</param>
        /// <param name="Target">The member name of the target that caused the exception.</param>
        public static string GetMessage(Enums.ExceptionMessageTemplate Message, string Target)
        {
            // Concatenates Target into fixed text per template and returns null for a template not
            // listed. Example: ArgumentNullMessage with Values gives "Argument Values Cannot Be
            // Null."
            switch (Message)
            {
                case Enums.ExceptionMessageTemplate.ArgumentNullMessage: return "Argument " + Target + " Cannot Be Null.";
                case Enums.ExceptionMessageTemplate.ArgumentOutOfRangeMessage: return "Invalid Argument Range " + Target + ".";
                case Enums.ExceptionMessageTemplate.ArraySizeMessage: return "Target " + Target + " Is Incompatable With The Attempted Operation Due To Its Size.";
                case Enums.ExceptionMessageTemplate.ArraySizeLimitMessage: return $"Target {Target} Is Incompatable With The Attempted Operation Due Length Being at or Over Array Max : {Constants.MaxArrayLength}.";
                case Enums.ExceptionMessageTemplate.ExtentionTargetNullMessage: return "Extension Target " + Target + " Cannot Be Null.";
                case Enums.ExceptionMessageTemplate.InvalidStateMessage: return "State " + Target + " Is Incompatable With The Attempted Operation.";
                case Enums.ExceptionMessageTemplate.NotImplemenetedMessage: return "Support for " + Target + " Has Not Been Implemented.";
                case Enums.ExceptionMessageTemplate.UnsupportedTypeMessage: return "Target Type " + Target + " Is Not Supported.";
                case Enums.ExceptionMessageTemplate.UnsupportedOperationMessage: return "This Operation " + Target + " Is Not Supported.";
                case Enums.ExceptionMessageTemplate.FileExistsMessage: return "File Exists " + Target + ".";
                case Enums.ExceptionMessageTemplate.UnknownFileHeaderMessage: return "Unknown File Header \"" + Target + "\".";
                case Enums.ExceptionMessageTemplate.PrecisionExceededMessage: return "Value " + Target + " Is Outside the Precision of the target Container.";
                case Enums.ExceptionMessageTemplate.MutableStructEqualityMessage: return Target + " is a mutable struct and should not be compared with other objects.";
                case Enums.ExceptionMessageTemplate.FailedOperationMessage: return $"Failed to complete operation {Target}.";
                case Enums.ExceptionMessageTemplate.EOFMessage: return $"Unexpected End of {Target}.";
                // The null returned here reaches GetException as the message, and GetException
                // treats it like an empty message.
                default: return null;
            }
        }
        /// <summary>
        /// Gets The common exception message by the specified argument template.
        /// </summary>
        /// <param name="MessageParameters">The pre-premade exception message parameters.</param>
        public static string GetMessage(Interfaces.IExceptionMessageParameters MessageParameters)
        {
            // Null parameters return an empty string rather than null, which GetException treats
            // as no message.
            if (MessageParameters != null) { return GetMessage(MessageParameters.Template, MessageParameters.Target); }
            else { return string.Empty; }
        }
        /// <summary>
        /// Gets the precision exceeded exception message.
        /// </summary>
        /// <param name="Target">The object that caused the exception.</param>
        /// <param name="Container">The target container.</param>
        public static string GetPrecisionExceededMessage<T>(T Target, Type Container) => $@"Value {Target?.ToString()} Is Outside the Precision of the Specified Container {Container?.AssemblyQualifiedName}";
    }
}
