/*
 * Holds the exception shown in the log window. The constructor rejects null, so readers of
 * Exception need no null check.
 */
using System;

namespace NorreZo.Utils.Logging
{
    class LogWindowModel
    {
        private readonly Exception _exception;

        internal LogWindowModel(Exception exception)
        {
            if (exception == null) throw new ArgumentNullException("exception");
            _exception = exception;
        }

        internal Exception Exception
        {
            get { return _exception; }
        }
    }
}
