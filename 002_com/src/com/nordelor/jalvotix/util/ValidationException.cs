/*
 * Exception type with only parameterless and message constructors and no inner-exception overload.
 */
using System;

namespace com.nordelor.jalvotix.util
{
    public class ValidationException : Exception {
        public ValidationException(): base() {}
        public ValidationException(string message): base(message) {}
    }
}
