/*
 * A single shared cache runs at most one status check at a time, and callers share its task.
 * GetStatusAsync reuses the current run's task until that run expires. It then starts a new run,
 * and cancels and disposes the run it replaced. A run that completes normally with internet access
 * stays fresh for one minute. Going offline or hitting a failure marks the run expired at once, so
 * the next call checks again.
 */
using System;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;
using Xamarin.Essentials;

namespace Activation
{
	internal sealed class ConnectivityCache
	{
		private static readonly ConnectivityCache instance = new ConnectivityCache();
		private CheckRun current;

		private ConnectivityCache()
		{
		}

		public static ConnectivityCache GetInstance() => instance;

		public Task GetStatusAsync(ActivationBasePage page)
		{
			CheckRun previous = current;
			if (previous == null || previous.IsExpired())
			{
				// The new run is stored before the old one is cancelled, so later calls never get
				// the cancelled task.
				current = new CheckRun(page);
				if (previous != null)
				{
					previous.Cancel();
					previous.Dispose();
				}
			}
			return current.GetTask();
		}

		private sealed class CheckRun : IDisposable
		{
			private readonly CancellationTokenSource cts;
			private DateTime nextCheck;
			private readonly Task lastCheck;

			public CheckRun(ActivationBasePage page)
			{
				cts = new CancellationTokenSource();
				nextCheck = DateTime.UtcNow.AddMinutes(1.0);
				lastCheck = CheckVersion(page);
			}

			public Task GetTask() => lastCheck;

			public bool IsExpired() => nextCheck < DateTime.UtcNow;

			/// <summary>
			/// Reads whether a token is stored, then fetches the status. It pushes the message page
			/// when an update is needed. It shows the missing-activation page when a token exists
			/// but the device is unknown.
			/// </summary>
			private async Task CheckVersion(ActivationBasePage page)
			{
				if (Connectivity.NetworkAccess == NetworkAccess.Internet)
				{
					try
					{
						bool hasToken = await SecureStorageAccess.HasTokenAsync();
						DeviceStatus status = await QrCodeParser.FetchStatusAsync(hasToken, cts.Token);
						if (status.ShouldUpdate)
						{
							await DeviceService.PushMessagePageAsync(page.Navigation);
						}
						else if (hasToken && !status.DeviceKnown)
						{
							await DeviceService.ShowMissingActivationAsync(page.Navigation);
						}
						// A normal completion returns here, so the one-minute expiry set in the
						// constructor stays in place.
						return;
					}
					catch (ProbeException)
					{
						await DeviceService.PushMessagePageAsync(page.Navigation);
					}
					catch
					{
					}
				}
				// Reached when offline, after a ProbeException, or after any other swallowed
				// failure, so the next GetStatusAsync call starts a fresh check.
				nextCheck = DateTime.MinValue;
			}

			public void Cancel() => cts.Cancel();

			public void Dispose() => cts.Dispose();
		}
	}
}
