/*
 * Browser origins of a universal link; Unknown is the default zero value.
 */
namespace QrScanner.Models
{
    public enum UniversalLinkOrigin
    {
        Unknown,
        Chrome,
        Firefox,
        Edge,
        Opera,
        Samsung,
        DuckDuckGo
    }
}
