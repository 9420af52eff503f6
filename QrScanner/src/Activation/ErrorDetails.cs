/*
 * Pairs an error code with a readable message, both plain strings.
 */
namespace Activation
{
    internal sealed class ErrorDetails
    {
        public string Code { get; set; }
        public string Message { get; set; }
    }
}
