using System;

namespace SpyCatcher
{
    /// <summary>
    /// Exception class to deal with SpyCatcher-specific problems.
    /// </summary>
    class SCException : Exception
    {
        /// <summary>
        /// Flags for all of the different kinds of errors to make handling exceptions easier.
        /// </summary>
        public enum ErrorType
        {
            /// <summary>
            /// MiscError comes first, so it has the value zero, and the field defaults to it. An
            /// exception built without a type therefore reports MiscError, not NoError. Reordering
            /// these members changes that.
            /// </summary>
            MiscError,
            NoError,
            InstanceAlreadyRunning,
            ScanManagerDoesntExist,
            UpdateManagerDoesntExist,
            LaunchedToQuit
        }

        /// <summary>
        /// Internal member that holds the type of error this exception is.
        /// </summary>
        private ErrorType error;

        /// <summary>
        /// Holds the actual message of the exception. If empty, the base exception class handles things.
        /// </summary>
        private string myMsg = "";

        /// <summary>
        /// Default constructor.
        /// </summary>
        public SCException() { }

        /// <summary>
        /// Overloaded constructor that takes a specific error message.
        /// </summary>
        /// <param name="msg">The actual error message.</param>
        public SCException(string msg) : base(msg) { }

        /// <summary>
        /// Overloaded constructor that takes an error type.
        /// </summary>
        /// <param name="type">The type of error.</param>
        public SCException(ErrorType type)
        {
            // The type is kept even when no message text is chosen for it.
            error = type;
            switch (type)
            {
                case SCException.ErrorType.NoError:
                    myMsg = "Operation was successful.";
                    break;
                case SCException.ErrorType.MiscError:
                    myMsg = "Specifc error information is not available.";
                    break;
                case SCException.ErrorType.InstanceAlreadyRunning:
                    myMsg = "The SpyCatcher application is already running.";
                    break;
                case SCException.ErrorType.ScanManagerDoesntExist:
                    myMsg = "The spyware scan manager does not exist.";
                    break;
                case SCException.ErrorType.UpdateManagerDoesntExist:
                    myMsg = "The database update manager does not exist.";
                    break;
                case SCException.ErrorType.LaunchedToQuit:
                    myMsg = "Command line argument \"/q\" found; quitting application.";
                    break;
                // A value cast from an integer outside the named members leaves the message empty,
                // so the base class's default text is shown.
                default:
                    break;
            }
        }

        /// <summary>
        /// Overrides the default Message property so we can pass in custom text.
        /// </summary>
        public override string Message
        {
            get
            {
                // Only the type constructor fills this field. Exceptions built from a string or
                // with no arguments fall through to the base message.
                if (!String.IsNullOrEmpty(myMsg))
                    return myMsg;
                else
                    return base.Message;
            }
        }

        /// <summary>
        /// Read-only property that exposes the actual error type.
        /// </summary>
        public ErrorType Error
        {
            get
            {
                return error;
            }
        }
    }
}
