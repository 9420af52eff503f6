/*
 * Builds HttpClient instances on the platform's HttpMessageHandler from DependencyService, wrapped
 * by UserAgentHandler. Every request then gets an app product and the runtime platform in
 * User-Agent, plus the current UI language in Accept-Language.
 */
using System;
using System.Globalization;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Threading;
using System.Threading.Tasks;
using App.Resources;
using Xamarin.Forms;

namespace Activation
{
	internal static class HttpClientFactory
	{
		private sealed class UserAgentHandler : DelegatingHandler
		{
			private readonly ProductInfoHeaderValue AppValue;
			private readonly ProductInfoHeaderValue DeviceValue;

			public UserAgentHandler(HttpMessageHandler handler)
				: base(handler)
			{
				// Built once per handler from StringTable and AppConfig, so configuration changes
				// after creation are not seen.
				AppValue = new ProductInfoHeaderValue(StringTable.GetText314(), AppConfig.GetConfiguration()[StringTable.GetText313()]);
				// A null version makes the platform name appear as a bare product token.
				DeviceValue = new ProductInfoHeaderValue(Device.RuntimePlatform, null);
			}

			protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
			{
				request.Headers.UserAgent.Add(AppValue);
				request.Headers.UserAgent.Add(DeviceValue);
				// Sends only the two-letter code, e.g. "de" for de-AT, with no quality value.
				request.Headers.AcceptLanguage.Add(new StringWithQualityHeaderValue(CultureInfo.CurrentUICulture.TwoLetterISOLanguageName));
				return base.SendAsync(request, cancellationToken);
			}
		}

		public static HttpClient Create(Uri baseAddress = null)
		{
			return new HttpClient(new UserAgentHandler(DependencyService.Get<IHttpHandlerProvider>().GetMessageHandler()))
			{
				BaseAddress = baseAddress
			};
		}
	}
}
