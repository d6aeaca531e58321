// Stand-in of the Dropbox SDK (Dropbox.Api; the Dropbox service): the user's Dropbox is the folder ~/.welmebex-dropbox, and the tokens the sign-in issued are kept beside it.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Dropbox.Api.Files;

namespace Dropbox.Api
{
	/// <summary>
	/// The Dropbox of the user who signed in and allowed the app: a client of the service with the token the sign-in
	/// gave. Its requests fail with an <see cref="AuthException"/> when the token was not issued or was revoked.
	/// </summary>
	public class DropboxClient : IDisposable
	{
		/// <summary>
		/// A client with the access token of the user.
		/// </summary>
		public DropboxClient(string oauth2AccessToken)
		{
			Files = new FilesUserRoutes(oauth2AccessToken);
		}

		/// <summary>
		/// The requests on the user's files.
		/// </summary>
		public FilesUserRoutes Files { get; private set; }

		/// <summary>
		/// Ends the client.
		/// </summary>
		public void Dispose()
		{
		}

		/// <summary>
		/// The folder of the user's Dropbox.
		/// </summary>
		internal static string Folder
		{
			get { return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile, Environment.SpecialFolderOption.DoNotVerify), ".welmebex-dropbox"); }
		}

		/// <summary>
		/// The file of the tokens issued and not revoked, one a line.
		/// </summary>
		internal static string TokensFile
		{
			get { return Folder + ".tokens"; }
		}

		internal static List<string> Tokens
		{
			get { return File.Exists(TokensFile) ? File.ReadAllLines(TokensFile).ToList() : new List<string>(); }
		}
	}

	/// <summary>
	/// The sign-in to Dropbox.
	/// </summary>
	public static class DropboxOAuth2Helper
	{
		/// <summary>
		/// The sign-in page, where the user signs in and allows the app: a new access token.
		/// </summary>
		public static Task<OAuth2Response> SignInAsync()
		{
			string token = Guid.NewGuid().ToString("N");
			Directory.CreateDirectory(DropboxClient.Folder);
			File.AppendAllLines(DropboxClient.TokensFile, new[] { token });
			return Task.FromResult(new OAuth2Response { AccessToken = token });
		}

		/// <summary>
		/// Revokes the access token: clients with it are refused from then on.
		/// </summary>
		public static Task RevokeTokenAsync(string accessToken)
		{
			List<string> tokens = DropboxClient.Tokens;
			if (tokens.Remove(accessToken))
				File.WriteAllLines(DropboxClient.TokensFile, tokens);
			return Task.CompletedTask;
		}
	}

	/// <summary>
	/// The answer of the sign-in.
	/// </summary>
	public class OAuth2Response
	{
		/// <summary>
		/// The access token of the user.
		/// </summary>
		public string AccessToken { get; internal set; }
	}

	/// <summary>
	/// A request refused: its token is not valid.
	/// </summary>
	public class AuthException : Exception
	{
		internal AuthException() : base("invalid_access_token")
		{
		}
	}
}
