/*
 * Wraps an exception that has an inner exception in a LogWindowModel and checks that the view
 * model shows the outer message as Message and both messages in StackTrace.
 */
using System;
using NorreZo.Utils.Logging;
using Xunit;

namespace NorreZo.Tests
{
    public class LogWindowViewModelTests
    {
        [Fact]
        public void StackTraceHoldsTheMessageOfTheExceptionAndOfItsInnerException()
        {
            var exception = new InvalidOperationException("Outer failure", new ArgumentException("Inner failure"));

            var viewModel = new LogWindowViewModel(new LogWindowModel(exception));

            Assert.Equal("Outer failure", viewModel.Message);
            Assert.Contains("Outer failure", viewModel.StackTrace);
            Assert.Contains("Inner failure", viewModel.StackTrace);
        }
    }
}
