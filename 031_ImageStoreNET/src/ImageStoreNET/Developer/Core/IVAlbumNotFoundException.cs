using System;

namespace ImageStoreNET.Developer.Core
{
    /// <summary>
    /// The exception that is thrown when an QuasaRo album is not found 
    /// </summary>
    public class IVAlbumNotFoundException : ApplicationException
    {
        /// <summary>
        /// Initializes a new instance of the IVAlbumNotFoundException class
        /// </summary>
        public IVAlbumNotFoundException() : base("IVAlbumData object not found") { }
        /// <summary>
        /// Initializes a new instance of the IVAlbumNotFoundException class with a specified error message
        /// </summary>
        /// <param name="message">The message for the exception</param>
        public IVAlbumNotFoundException(string message) : base(message) { }
        /// <summary>
        /// Initializes a new instance of the IVAlbumNotFoundException class with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The message for the exception</param>
        /// <param name="innerException">The inner exception</param>
        public IVAlbumNotFoundException(string message, Exception innerException) : base(message, innerException) { }
    }
}
