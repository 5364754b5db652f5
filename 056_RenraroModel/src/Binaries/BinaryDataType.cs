namespace Renraro.Model.Binaries
{
    /// <summary>
    /// Values start at 5, so the default value 0 matches neither Image nor File.
    /// </summary>
    public enum BinaryDataType
    {
        /// <summary>Binary to be treated as an Image</summary>
        Image = 5,

        /// <summary>Binary to be treated as a File</summary>
        File = 6
    }
}
