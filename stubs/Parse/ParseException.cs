// Stand-in for Parse .NET/Unity SDK 1.x: ParseException and its error codes.
using System;

namespace Parse
{
    public class ParseException : Exception
    {
        /// <summary>
        /// The SDK's ErrorCode has more codes than the ones listed here.
        /// </summary>
        public enum ErrorCode
        {
            OtherCause = -1,
            InternalServerError = 1,
            ConnectionFailed = 100,
            ObjectNotFound = 101,
            InvalidQuery = 102,
            InvalidClassName = 103,
            MissingObjectId = 104,
            InvalidKeyName = 105,
            InvalidPointer = 106,
            InvalidJSON = 107,
            ScriptFailed = 141,
            ValidationFailed = 142,
            UsernameMissing = 200,
            PasswordMissing = 201,
            UsernameTaken = 202,
            EmailTaken = 203,
            EmailMissing = 204,
            EmailNotFound = 205,
            SessionMissing = 206,
            UnsupportedService = 252
        }

        public ParseException(ErrorCode code, string message, Exception cause = null)
            : base(message, cause)
        {
            Code = code;
        }

        public ErrorCode Code { get; private set; }
    }
}
