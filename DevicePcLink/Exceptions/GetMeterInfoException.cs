/*
 * Declares the exception types MeterDevice uses to wrap failures when connecting, reading device
 * info and reading dates. Each one only passes the message and inner exception on to Exception.
 */
using System;

namespace DevicePcLink.Exceptions
{
    internal class ConnectException : Exception
    {
        public ConnectException() { }
        public ConnectException(string message) : base(message) { }
        public ConnectException(string message, Exception inner) : base(message, inner) { }
    }

    public class GetMeterInfoException : Exception
    {
        public GetMeterInfoException() { }
        public GetMeterInfoException(string message) : base(message) { }
        public GetMeterInfoException(string message, Exception inner) : base(message, inner) { }
    }

    /// <summary>
    /// MeterDevice also throws this when reading glucose records fails, so it covers more than date
    /// reads.
    /// </summary>
    internal class GetDateException : Exception
    {
        public GetDateException() { }
        public GetDateException(string message) : base(message) { }
        public GetDateException(string message, Exception inner) : base(message, inner) { }
    }
}
