/*
 * Exception that carries an HTTP status code along with its own error text.
 */
using System.Net;

namespace CynoTo.Helpers
{
    #region ExceptionHelper
    public class ExceptionHelper : Exception
    {
        public HttpStatusCode ErrorCode { get; set; }
        public string ErrorMessage { get; set; }

        /// <summary>
        /// ErrorMessage is stored separately; the base Exception.Message keeps its default text.
        /// </summary>
        public ExceptionHelper(HttpStatusCode ErrorCode, string ErrorMessage)
        {
            this.ErrorCode = ErrorCode;
            this.ErrorMessage = ErrorMessage;
        }
    }
    #endregion
}
