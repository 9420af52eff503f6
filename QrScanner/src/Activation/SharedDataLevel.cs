/*
 * Two data-sharing levels: full name with Nin, or full name alone.
 */
namespace Activation {
    internal enum SharedDataLevel
    {
        FullNameAndNin,
        FullName
    }
}
