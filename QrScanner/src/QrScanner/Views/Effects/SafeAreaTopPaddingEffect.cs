/*
 * A RoutingEffect with no logic of its own that resolves to the platform effect registered under
 * the ID below.
 */
using Xamarin.Forms;

namespace QrScanner.Views.Effects
{
    public sealed class SafeAreaTopPaddingEffect : RoutingEffect
    {
        public SafeAreaTopPaddingEffect()
            : base("QrScanner.SafeAreaTopPaddingEffect")
        {
            // Do nothing
        }
    }
}
