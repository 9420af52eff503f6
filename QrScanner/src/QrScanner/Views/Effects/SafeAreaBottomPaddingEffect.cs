/*
 * A RoutingEffect with no logic of its own that resolves to the platform effect registered under
 * the ID below.
 */
using Xamarin.Forms;

namespace QrScanner.Views.Effects
{
    public sealed class SafeAreaBottomPaddingEffect : RoutingEffect
    {
        public SafeAreaBottomPaddingEffect()
            : base("QrScanner.SafeAreaBottomPaddingEffect")
        {
            // Do nothing
        }
    }
}
