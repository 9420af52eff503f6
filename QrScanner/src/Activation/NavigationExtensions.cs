/*
 * Provides stack helpers: one makes a page the sole root, and the other swaps the top page for a
 * new one.
 */
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace Activation
{
	internal static class NavigationExtensions
	{
		public static Task SetRootAsync(this INavigation nav, ContentPage page)
		{
			if (nav.NavigationStack.Count > 0)
			{
				// Inserting below the current root and popping to it leaves the new page as the
				// only one on the stack.
				nav.InsertPageBefore(page, nav.NavigationStack[0]);
				return nav.PopToRootAsync();
			}
			return nav.PushAsync(page);
		}

		public static async Task PushAndReplaceRootAsync(this INavigation nav, ContentPage page)
		{
			Page lastPage = nav.NavigationStack.LastOrDefault();
			await nav.PushAsync(page);
			// Removes the previous top after the push so Back skips it, and checks that it is
			// still on the stack first.
			if (lastPage != null && nav.NavigationStack.Contains(lastPage))
			{
				nav.RemovePage(lastPage);
			}
		}
	}
}
