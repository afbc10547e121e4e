namespace QLauncher.Core.ResultTypes
{
    /// <summary>
    /// Result Type for the method CheckJava managed by the Startup class
    /// </summary>
    public enum CheckJavaResult : short
    {
        /// <summary>
        /// Overall failure returned by CheckJava when either folder is missing.
        /// </summary>
        NotValid = -1,
        Valid = 0,
        JREDirNotValid = 1,
        JDKDirNotValid = 2
    }
}
