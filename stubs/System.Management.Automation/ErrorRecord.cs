// Stand-in for Windows PowerShell 1/2 (System.Management.Automation): error records, their
// categories and the exceptions the engine raises.
using System;

namespace System.Management.Automation
{
    /// <summary>
    /// Only some of PowerShell's error categories are defined in this stub; others, such as
    /// PermissionDenied and WriteError, are absent.
    /// </summary>
    public enum ErrorCategory
    {
        NotSpecified = 0,
        OpenError = 1,
        CloseError = 2,
        InvalidArgument = 5,
        InvalidData = 6,
        InvalidOperation = 7,
        InvalidResult = 8,
        ObjectNotFound = 13,
        OperationStopped = 14,
        ParserError = 17,
        ReadError = 22,
        ConnectionError = 27,
    }

    public class ErrorCategoryInfo
    {
        private readonly ErrorRecord errorRecord;

        internal ErrorCategoryInfo(ErrorRecord errorRecord)
        {
            this.errorRecord = errorRecord;
        }

        public ErrorCategory Category { get { return errorRecord.category; } }

        public string Reason
        {
            get { return errorRecord.Exception != null ? errorRecord.Exception.GetType().Name : string.Empty; }
        }

        public string TargetName
        {
            get { return errorRecord.TargetObject != null ? errorRecord.TargetObject.ToString() : string.Empty; }
        }

        public override string ToString()
        {
            return string.Format("{0}: ({1}:{2}) [{3}], {4}", Category, TargetName,
                errorRecord.TargetObject != null ? errorRecord.TargetObject.GetType().Name : string.Empty,
                errorRecord.InvocationName ?? string.Empty, Reason);
        }
    }

    public class ErrorDetails
    {
        public ErrorDetails(string message)
        {
            Message = message;
        }

        public string Message { get; private set; }

        public override string ToString() { return Message; }
    }

    /// <summary>One error: the exception, an id, a category and the object it is about.</summary>
    public class ErrorRecord
    {
        internal ErrorCategory category;
        private readonly string errorId;

        public ErrorRecord(Exception exception, string errorId, ErrorCategory errorCategory, object targetObject)
        {
            if (exception == null) throw new ArgumentNullException("exception");
            Exception = exception;
            this.errorId = errorId ?? string.Empty;
            category = errorCategory;
            TargetObject = targetObject;
            CategoryInfo = new ErrorCategoryInfo(this);
        }

        public Exception Exception { get; private set; }
        public object TargetObject { get; private set; }
        public ErrorCategoryInfo CategoryInfo { get; private set; }
        public ErrorDetails ErrorDetails { get; set; }

        /// <summary>The id given, followed by the full name of the cmdlet that wrote it.</summary>
        public string FullyQualifiedErrorId
        {
            get { return CommandTypeName == null ? errorId : errorId + "," + CommandTypeName; }
        }

        /// <summary>The command as typed, set by the engine when the record leaves a cmdlet.</summary>
        internal string InvocationName { get; set; }
        internal string CommandTypeName { get; set; }

        public override string ToString()
        {
            if (ErrorDetails != null && !string.IsNullOrEmpty(ErrorDetails.Message))
                return ErrorDetails.Message;
            if (Exception != null)
                return string.IsNullOrEmpty(Exception.Message) ? Exception.ToString() : Exception.Message;
            return base.ToString();
        }
    }

    /// <summary>Base of the engine's exceptions; each carries an error record.</summary>
    [Serializable]
    public class RuntimeException : SystemException
    {
        private ErrorRecord errorRecord;
        private readonly string errorId = "RuntimeException";
        private readonly ErrorCategory errorCategory = ErrorCategory.NotSpecified;

        public RuntimeException() : base() { }
        public RuntimeException(string message) : base(message) { }
        public RuntimeException(string message, Exception innerException) : base(message, innerException) { }

        internal RuntimeException(string message, Exception innerException, string errorId, ErrorCategory errorCategory)
            : base(message, innerException)
        {
            this.errorId = errorId;
            this.errorCategory = errorCategory;
        }

        protected RuntimeException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
            : base(info, context) { }

        public virtual ErrorRecord ErrorRecord
        {
            get
            {
                if (errorRecord == null)
                    errorRecord = new ErrorRecord(this, errorId, errorCategory, null);
                return errorRecord;
            }
        }

        internal void SetErrorRecord(ErrorRecord record) { errorRecord = record; }
    }

    /// <summary>Thrown inside a cmdlet when its pipeline is stopped (or it threw a terminating error).</summary>
    [Serializable]
    public class PipelineStoppedException : RuntimeException
    {
        public PipelineStoppedException() : base("The pipeline has been stopped.") { }
        public PipelineStoppedException(string message) : base(message) { }
        public PipelineStoppedException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>A cmdlet failed; InnerException is what the cmdlet threw or reported as terminating.</summary>
    [Serializable]
    public class CmdletInvocationException : RuntimeException
    {
        public CmdletInvocationException(string message) : base(message) { }
        public CmdletInvocationException(string message, Exception innerException) : base(message, innerException) { }

        internal CmdletInvocationException(ErrorRecord errorRecord)
            : base(errorRecord.ToString(), errorRecord.Exception)
        {
            SetErrorRecord(errorRecord);
        }
    }

    /// <summary>The typed command names no cmdlet of the added snap-ins.</summary>
    [Serializable]
    public class CommandNotFoundException : RuntimeException
    {
        public CommandNotFoundException(string message)
            : base(message, null, "CommandNotFoundException", ErrorCategory.ObjectNotFound) { }
    }

    /// <summary>A typed parameter is unknown, ambiguous, missing, or its value does not convert.</summary>
    [Serializable]
    public class ParameterBindingException : RuntimeException
    {
        public ParameterBindingException(string message)
            : base(message, null, "ParameterBindingException", ErrorCategory.InvalidArgument) { }
        public ParameterBindingException(string message, Exception innerException)
            : base(message, innerException, "ParameterBindingException", ErrorCategory.InvalidArgument) { }
    }

    /// <summary>The command line does not parse.</summary>
    [Serializable]
    public class ParseException : RuntimeException
    {
        public ParseException(string message)
            : base(message, null, "ParseException", ErrorCategory.ParserError) { }
    }

    /// <summary>A snap-in could not be loaded.</summary>
    [Serializable]
    public class PSSnapInException : RuntimeException
    {
        public PSSnapInException() : base() { }
        public PSSnapInException(string message) : base(message) { }
        public PSSnapInException(string message, Exception innerException) : base(message, innerException) { }
    }

    /// <summary>
    /// This stub takes only a message and carries no ErrorRecord, unlike PowerShell's
    /// PSArgumentException, which also exposes one.
    /// </summary>
    [Serializable]
    public class PSArgumentException : ArgumentException
    {
        public PSArgumentException(string message) : base(message) { }
    }

    /// <summary>
    /// This stub takes only a message and carries no ErrorRecord, unlike PowerShell's
    /// PSInvalidOperationException, which also exposes one.
    /// </summary>
    [Serializable]
    public class PSInvalidOperationException : InvalidOperationException
    {
        public PSInvalidOperationException(string message) : base(message) { }
    }
}
