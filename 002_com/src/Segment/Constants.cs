namespace Segment
{
    /// <summary>
    /// Segment.io defaults.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// The maximum number of supported batch array.
        /// </summary>
        public static int BatchIncrement = 20;
    }
}
