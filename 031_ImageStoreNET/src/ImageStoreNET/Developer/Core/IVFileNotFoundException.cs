using System;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// The exception that is thrown when an QuasaRo file is not found 
    /// </summary>
    public class IVFileNotFoundException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the IVFileNotFoundException class
        /// </summary>
        public IVFileNotFoundException() : base("IVFileData object not found") { }
        /// <summary>
        /// Initializes a new instance of the IVFileNotFoundException class with a specified error message
        /// </summary>
        /// <param name="message">The message for the exception</param>
        public IVFileNotFoundException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the IVFileNotFoundException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message for the exception</param>
        /// <param name="innerException">The inner exception</param>
        public IVFileNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
