/*
 * Turns a Refit validation error into one readable message: the problem title and detail, then an
 * Errors heading, then one line per field message in the form key: message.
 */
using Refit;
using System;
using System.Linq;
using System.Text;

namespace ZalnoRo.ExpressApp.Win
{
    public static class RefitExtensions
    {
        /// <summary>
        /// For example, title "Bad", detail "Invalid" and Errors {Email: [required]} give "Bad
        /// Invalid", a new line with "Errors: ", then a new line with "Email: required". The
        /// heading is added only when there is at least one field entry.
        /// </summary>
        public static string BuildValidationApiExceptionMessage(this ValidationApiException validationApiException)
        {
            StringBuilder sb = new StringBuilder(validationApiException.Content.Title + " " + validationApiException.Content.Detail);
            if (validationApiException.Content.Errors.Count > 0)
            {
                sb.Append(Environment.NewLine + "Errors: ");
            }

            for (var i = 0; i < validationApiException.Content.Errors.Count; i++)
            {
                var errorData = validationApiException.Content.Errors.ElementAt(i);
                foreach (var error in errorData.Value)
                {
                    sb.Append(Environment.NewLine + errorData.Key + ": " + error);
                }
            }
            return sb.ToString();
        }
    }
}
