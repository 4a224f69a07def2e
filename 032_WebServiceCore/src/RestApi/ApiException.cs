/*
 * Exception that carries a message plus the RestApiError it reports, which callers read back
 * through ServerError.
 */
using System;

namespace WebServiceCore.RestApi
{
    public class ApiException : Exception
    {
        protected RestApiError _ServerError;

        public RestApiError ServerError => _ServerError;

        public ApiException(string msg, RestApiError error) : base(msg)
        {
            _ServerError = error;
        }
    }
}
