/*
 * Treats HttpRequestException, WebException and OperationCanceledException (including subclasses)
 * as transient; anything else, including null, is not.
 */
using System;
using System.Net;
using System.Net.Http;

namespace Activation
{
	internal static class ExceptionExtensions
	{
		public static bool IsTransient(this Exception exception)
		{
			if (!(exception is HttpRequestException) && !(exception is WebException))
			{
				return exception is OperationCanceledException;
			}
			return true;
		}
	}
}
