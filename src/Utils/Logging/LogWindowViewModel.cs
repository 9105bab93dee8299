/*
 * Exposes one exception to the log window: Message gives the outer message only, while StackTrace
 * covers the whole chain of inner exceptions.
 */
using System;
using System.Text;

namespace NorreZo.Utils.Logging
{
    public class LogWindowViewModel
    {
        private readonly LogWindowModel _model;

        internal LogWindowViewModel(LogWindowModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
        }

        public string Message
        {
            get { return _model.Exception.Message; }
        }

        public string StackTrace
        {
            get
            {
                var result = new StringBuilder();
                // Walks from the outermost exception to the innermost, writing each one's message
                // line followed by its stack trace. An exception that was never thrown has a null
                // stack trace, so its line comes out empty.
                for (Exception exception = _model.Exception; exception != null; exception = exception.InnerException)
                {
                    result.AppendLine(exception.Message);
                    result.AppendLine(exception.StackTrace);
                }

                return result.ToString();
            }
        }

        /// <summary>
        /// Design-time sample with one inner exception, so the window shows two entries in the
        /// designer.
        /// </summary>
        public static LogWindowViewModel Designer
        {
            get
            {
                var model = new LogWindowModel(new Exception("Test exception", new Exception("Inner Exception")));
                return new LogWindowViewModel(model);
            }
        }
    }
}
