/*
 * Flow stages; every stage except Failed has a matching Retry stage.
 */
namespace Activation {
    internal enum FlowStage
    {
        Initial, InitialRetry, Verifying, VerifyingRetry, Completed, CompletedRetry, Failed
    }
}
