namespace com.nordelor.jalvotix.cfg
{
    /// <summary>
    /// Contains all generic congo error codes
    /// </summary>
    public static class CongoError
    {
        /// <summary>
        /// Error codes are strings holding three-digit numbers in the same style as HTTP status
        /// codes, so compare them as strings.
        /// </summary>
        public const string CONGO_ERROR_100_TRYING = "100";
        public const string CONGO_ERROR_200_OK = "200";
        public const string CONGO_ERROR_307_TEMPORARY_REDIRECT = "307"; //Contains the redirection URI
        public const string CONGO_ERROR_400_INVALID_ARGUMENTS = "400";
        public const string CONGO_ERROR_404_NOT_FOUND = "404";
        public const string CONGO_ERROR_401_USER_UNAUTHORIZED = "401";
        public const string CONGO_ERROR_403_FORBIDDEN = "403";
        public const string CONGO_ERROR_405_NOT_ALLOWED = "405";
        /// <summary>
        /// After a 406 the client must register again with a new key before it retries.
        /// </summary>
        public const string CONGO_ERROR_406_CREDENTIALS_NOT_ACCEPTABLE_RETRY = "406"; //Need to redo register with a new key
        public const string CONGO_ERROR_500_UNKNOWN_SERVER_ERROR = "500"; //Should not happened...
        public const string CONGO_ERROR_501_NOT_IMPLEMENTED = "501";
        /// <summary>
        /// After a 503 the client should retry the call later.
        /// </summary>
        public const string CONGO_ERROR_503_UNAVAILABLE = "503"; //Retry later
        public const string CONGO_ERROR_505_CLIENT_NOT_SUPPORTED = "505"; //Client version not supported by the server      
    }
}
