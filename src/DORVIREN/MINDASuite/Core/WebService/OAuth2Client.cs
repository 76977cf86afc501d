/*
 * Sends the app's two kinds of HTTP call through one shared HttpClient. GetRequest sends a GET
 * with a bearer token and returns the body text. RequestToken posts a password-grant form carrying
 * the client id and secret given to the constructor, then parses the token answer. Both block on
 * the async calls, so the calling thread waits until the response has been read.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using DORVIREN.MINDASuite.Core.Domain;
using DORVIREN.MINDASuite.Core.WebService.DTO;
using Newtonsoft.Json;

namespace DORVIREN.MINDASuite.Core.WebService
{
	/// <summary>
	/// Sends bearer-token requests and requests tokens with the password grant at
	/// {MINDA_API_URL}/oauth/token.
	/// </summary>
	public class OAuth2Client
	{
		/// <summary>
		/// Static, so every instance sends through the same client and its connections.
		/// </summary>
		static readonly HttpClient _httpClient = new HttpClient();
		readonly string _clientId;
		readonly string _clientSecret;

		public OAuth2Client(string clientId, string clientSecret)
		{
			_clientId = clientId;
			_clientSecret = clientSecret;
		}

		/// <summary>
		/// Returns the body; a non-success status throws HttpRequestException.
		/// </summary>
		public string GetRequest(string url, string accessToken)
		{
			using (var request = new HttpRequestMessage(HttpMethod.Get, url))
			{
				request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
				// GetAwaiter().GetResult() blocks until the response arrives and rethrows the
				// original exception rather than an AggregateException.
				using (var response = _httpClient.SendAsync(request).GetAwaiter().GetResult())
				{
					// Checked before reading, so an error page is never returned as data.
					response.EnsureSuccessStatusCode();
					return response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				}
			}
		}

		/// <summary>
		/// A refusal of the credentials (400 invalid_grant) throws UnauthorizedAccessException;
		/// any other failure throws something else.
		/// </summary>
		public TokenDTO RequestToken(string username, string password)
		{
			// FormUrlEncodedContent URL-encodes every field. The client secret travels in the form
			// body, not in an Authorization header.
			var form = new FormUrlEncodedContent(new Dictionary<string, string>
			{
				{ "grant_type", "password" },
				{ "username", username },
				{ "password", password },
				{ "client_id", _clientId },
				{ "client_secret", _clientSecret }
			});
			using (var response = _httpClient.PostAsync(AppConstants.MINDA_API_URL + "/oauth/token", form).GetAwaiter().GetResult())
			{
				// The body is read before any status check because the refusal reason lives in the
				// JSON of a 400 answer.
				var body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (response.StatusCode == HttpStatusCode.BadRequest)
				{
					var refusal = JsonConvert.DeserializeObject<TokenDTO>(body);
					// Only the error code invalid_grant becomes UnauthorizedAccessException. A 400
					// with another code, or with no error field, falls through to the status check
					// below.
					if (refusal != null && refusal.Error == "invalid_grant")
						throw new UnauthorizedAccessException("The server refused the credentials.");
				}
				// Reached on success and on every failure other than an invalid_grant refusal. For
				// those failures it throws HttpRequestException.
				response.EnsureSuccessStatusCode();
				return JsonConvert.DeserializeObject<TokenDTO>(body);
			}
		}
	}
}
