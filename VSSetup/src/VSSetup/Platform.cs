/*
 * Declares an internal enum with two platform values.
 */
namespace VSSetup
{
    internal enum Platform
    {
        /// <summary>
        /// Implicitly 0, the enum's default; net40 is 1.
        /// </summary>
        net20,
        net40
    }
}
