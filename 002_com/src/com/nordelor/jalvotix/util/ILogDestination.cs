/*
 * Contract for a log output with Start and Stop calls and four Log overloads. Each overload takes
 * either a plain string or LogData with a Constants.LogLevel, and optionally an Exception.
 */
using System;

using com.nordelor.jalvotix.data;
using com.nordelor.jalvotix.util;
using com.nordelor.jalvotix.cfg;
using com.nordelor.jalvotix.adaptor;

namespace com.nordelor.jalvotix.util
{
    /// <summary>
    /// Interface that implements log destinations.
    /// </summary>
    public interface ILogDestination
    {
        void Start();
        void Stop();
        void Log(string message, Constants.LogLevel logLevel);
        void Log(LogData logData, Constants.LogLevel logLevel);
        void Log(string message, Constants.LogLevel logLevel, Exception ex);
        void Log(LogData logData, Constants.LogLevel logLevel, Exception ex);
    }
}
