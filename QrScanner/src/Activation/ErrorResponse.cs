namespace Activation
{
    /// <summary>
    /// Response object for operation problem.
    /// </summary>
    internal sealed class ErrorResponse
    {
        /// <summary>
        /// Can be null when the reply carries no error details.
        /// </summary>
        public ErrorDetails Error { get; set; }
    }
}
