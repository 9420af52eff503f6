/*
 * Shows two ActionBar tabs, each swapping its own fragment into the shared fragment container. The
 * selected tab survives recreation: OnSaveInstanceState saves its index and OnCreate reselects it.
 * Exported handlers, called by name from layout click attributes, open fixed web addresses in
 * whatever app handles viewing them. The first tab's fragment opens its own links.
 */
using System;
using Android.App;
using Android.Content;
using Android.Graphics.Drawables;
using Android.OS;
using Android.Widget;
using Android.Views;
using Android.Text;
using Android.Text.Method;
using Android.Net;

namespace QRscanner
{
	[Activity (Label = "HelpActivity")]			
	public class HelpActivity : Activity 
    {
		protected override void OnCreate (Bundle bundle)
		{
		base.OnCreate (bundle);

            SetContentView(Resource.Layout.Help);

            this.ActionBar.NavigationMode = ActionBarNavigationMode.Tabs;

            this.AddTab("About Us", 0, new AboutUsTabFragment());
            this.AddTab("Our Companies", 0, new OurCompaniesTabFragment());

            // Only a recreated activity has a bundle. Its saved index selects the matching tab;
            // for example, 1 reopens Our Companies instead of the first tab, which AddTab had
            // already selected.
            if (bundle != null)
                this.ActionBar.SelectTab(this.ActionBar.GetTabAt(bundle.GetInt("tab")));

            // Sets the background of the tab row when it is stacked below the ActionBar.
            this.ActionBar.SetStackedBackgroundDrawable(new ColorDrawable(Android.Graphics.Color.ParseColor("#013567")));

            ActionBar.SetDisplayShowTitleEnabled(false);

            ActionBar.SetDisplayShowHomeEnabled(false);


        }

        protected override void OnSaveInstanceState(Bundle outState)
        {
            // The index of the selected tab, read back by OnCreate when the activity is recreated,
            // for example after a rotation.
            outState.PutInt("tab", this.ActionBar.SelectedNavigationIndex);
            base.OnSaveInstanceState(outState);
        }

        /// <summary>
        /// Each tab keeps the one fragment instance passed in and reuses it every time the tab is
        /// reselected.
        /// </summary>
        private void AddTab(string tabText, int iconResourceId, Fragment view)
        {
            var tab = this.ActionBar.NewTab();
            tab.SetText(tabText);

            // must set event handler before adding tab
            tab.TabSelected += delegate (object sender, ActionBar.TabEventArgs e)
            {
                // Whatever fragment currently fills the container is removed in the same
                // transaction the ActionBar supplies, so the new tab's fragment is never stacked
                // on top of it.
                var fragment = this.FragmentManager.FindFragmentById(Resource.Id.fragmentContainer);
                if (fragment != null)
                    e.FragmentTransaction.Remove(fragment);
                e.FragmentTransaction.Add(Resource.Id.fragmentContainer, view);
            };
            tab.TabUnselected += delegate (object sender, ActionBar.TabEventArgs e)
            {
                // Removes this tab's own fragment; the next tab's TabSelected also removes
                // whatever it finds in the container.
                e.FragmentTransaction.Remove(view);
            };

            // The first tab added becomes selected straight away and fires TabSelected, which is
            // why the handlers are attached beforehand.
            this.ActionBar.AddTab(tab);
        }

        [Java.Interop.Export()]
        public void IrelandMethod(View v)
        {
            // A failure to start the viewer, such as no app being able to open the address, is
            // thrown back to the caller.
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://recruitment.example");
                Intent intent = new Intent(Intent.ActionView, uri);
                
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        [Java.Interop.Export()]
        public void SpotlessMethod(View v)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://cleaning.example");
                Intent intent = new Intent(Intent.ActionView, uri);
                
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }
         [Java.Interop.Export()]
       public void SynemexMethod(View v)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://holdings.example");
                Intent intent = new Intent(Intent.ActionView, uri);
               
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        [Java.Interop.Export()]
        public void TavcMethod(View v)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://parking.example");
                Intent intent = new Intent(Intent.ActionView, uri);
               
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }
        [Java.Interop.Export()]
        public void LogicMethod(View v)
        {
            try
            {
                Android.Net.Uri uri = Android.Net.Uri.Parse("http://transport.example");
                Intent intent = new Intent(Intent.ActionView, uri);
                
                this.StartActivity(intent);
            }
            catch (Exception er)
            {
                throw er;
            }
        }

        /// <summary>
        /// The About Us tab shows two link texts, and a click listener on each also starts a viewer
        /// for an absolute address.
        /// </summary>
        private class AboutUsTabFragment : Fragment
        {
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                // attachToRoot is false because the fragment manager adds the returned view to the
                // container itself.
                View view = inflater.Inflate(Resource.Layout.Tab, container, false);

                TextView txtDetail = view.FindViewById<TextView>(Resource.Id.txtDetails);
                txtDetail.TextFormatted = Html.FromHtml("<a href=\"company.example/assets/img/brochure.pdf\">More Details</a> ");
                // LinkMovementMethod makes the link inside the HTML text respond to taps.
                txtDetail.MovementMethod = LinkMovementMethod.Instance;
                txtDetail.Click += delegate
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse("http://company.example/assets/img/brochure.pdf");
                    Intent intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                };

                TextView txtWebsite = view.FindViewById<TextView>(Resource.Id.txtWebsite);
                txtWebsite.TextFormatted = Html.FromHtml("<a href=\"company.example\">http://company.example</a> ");
                txtWebsite.MovementMethod = LinkMovementMethod.Instance;
                txtWebsite.Click += delegate
                {
                    Android.Net.Uri uri = Android.Net.Uri.Parse("http://company.example");
                    Intent intent = new Intent(Intent.ActionView, uri);
                    StartActivity(intent);
                };

                return view;
            }
        }
        /// <summary>
        /// Only inflates its layout and adds no handlers of its own.
        /// </summary>
        private class OurCompaniesTabFragment : Fragment
        {
            public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
            {
                base.OnCreateView(inflater, container, savedInstanceState);

                View view = inflater.Inflate(Resource.Layout.Tab2, container, false);

                return view;
            }
        }

    }

}
