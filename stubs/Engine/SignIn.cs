// Stand-ins for the sign-in services (Google Sign-In, and the Facebook SDK's FB with its HttpMethod): no
// real account service is reached. The account signed in is the one named in GAME_GOOGLE_USER /
// GAME_FACEBOOK_USER, as "Name <mail>"; unset, sign-in fails. Each prints what it is asked to do. The
// avatar address points at the replacement web server (GAME_WEB), which serves a PNG for it.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using UnityEngine;

namespace Google
{
    public class GoogleSignInConfiguration
    {
        public string WebClientId;
        public bool RequestIdToken;
        public bool UseGameSignIn;
    }

    public class GoogleSignInUser
    {
        public string DisplayName { get; internal set; }
        public string Email { get; internal set; }
        public string GivenName { get; internal set; }
        public string UserId { get; internal set; }
        public Uri ImageUrl { get; internal set; }
    }

    public class GoogleSignIn
    {
        public enum SignInStatus { Success, Canceled, Error, NetworkError, DeveloperError }
        public class SignInException : Exception
        {
            public SignInStatus Status { get; }
            public SignInException(SignInStatus status, string message) : base(message) { Status = status; }
        }

        public static GoogleSignInConfiguration Configuration { get; set; }
        public static GoogleSignIn DefaultInstance { get; } = new GoogleSignIn();

        /// <summary>Completes at once: with the account of GAME_GOOGLE_USER, or faulted with a SignInException.</summary>
        public Task<GoogleSignInUser> SignIn()
        {
            Debug.Log("GoogleSignIn.SignIn");
            var account = Account.FromEnvironment("GAME_GOOGLE_USER");
            if (account == null)
                return Task.FromException<GoogleSignInUser>(new SignInException(SignInStatus.Canceled, "no account signed in on this device"));
            return Task.FromResult(new GoogleSignInUser
            {
                DisplayName = account.Name,
                GivenName = account.Name.Split(' ')[0],
                Email = account.Mail,
                UserId = account.Id,
                ImageUrl = new Uri("https://avatars.example/avatar/" + account.Id + ".png")
            });
        }
        public void SignOut() => Debug.Log("GoogleSignIn.SignOut");
    }
}

namespace Facebook.Unity
{
    public enum HttpMethod { GET, POST }

    public delegate void InitDelegate();
    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public interface IResult
    {
        string Error { get; }
        bool Cancelled { get; }
        IDictionary<string, object> ResultDictionary { get; }
    }
    public interface ILoginResult : IResult { }
    public interface IGraphResult : IResult { }

    class Result : ILoginResult, IGraphResult
    {
        public string Error { get; set; }
        public bool Cancelled { get; set; }
        public IDictionary<string, object> ResultDictionary { get; set; }
    }

    /// <summary>Answers at once. The session lasts until LogOut or the next Init (a new start of the game).</summary>
    public static class FB
    {
        static Account _account;
        public static bool IsInitialized { get; private set; }
        public static bool IsLoggedIn => _account != null;

        public static void Init(InitDelegate onInitComplete = null)
        {
            Debug.Log("FB.Init");
            IsInitialized = true;
            _account = null;
            onInitComplete?.Invoke();
        }

        /// <summary>Signs in the account of GAME_FACEBOOK_USER; without one the login is cancelled.</summary>
        public static void LogInWithReadPermissions(IEnumerable<string> permissions, FacebookDelegate<ILoginResult> callback)
        {
            Debug.Log("FB.LogInWithReadPermissions: " + string.Join(",", permissions));
            _account = Account.FromEnvironment("GAME_FACEBOOK_USER");
            callback(_account == null ? new Result { Cancelled = true, Error = "no account signed in on this device" } : new Result());
        }

        public static void LogOut()
        {
            Debug.Log("FB.LogOut");
            _account = null;
        }

        /// <summary>Answers "/me/picture..." with data.url (the avatar on GAME_WEB) and "/me..." with id, name, first_name, email.</summary>
        public static void API(string query, HttpMethod method, FacebookDelegate<IGraphResult> callback)
        {
            Debug.Log("FB.API: " + query);
            if (_account == null) { callback(new Result { Error = "not logged in" }); return; }
            var result = query.StartsWith("/me/picture")
                ? new Dictionary<string, object> { ["data"] = new Dictionary<string, object> { ["url"] = "https://avatars.example/avatar/" + _account.Id + ".png" } }
                : new Dictionary<string, object> { ["id"] = _account.Id, ["name"] = _account.Name, ["first_name"] = _account.Name.Split(' ')[0], ["email"] = _account.Mail };
            callback(new Result { ResultDictionary = result });
        }
    }
}

/// <summary>The account a sign-in stand-in signs in, read from a setting as "Name &lt;mail&gt;".</summary>
public class Account
{
    public string Name, Mail;
    public string Id { get { uint h = 2166136261; foreach (char c in Mail) h = (h ^ c) * 16777619; return (h % 100000000).ToString(); } }
    public static Account FromEnvironment(string variable)
    {
        var value = Environment.GetEnvironmentVariable(variable);
        if (string.IsNullOrEmpty(value)) return null;
        var m = Regex.Match(value, @"^\s*(.*?)\s*<([^>]+)>\s*$");
        return m.Success ? new Account { Name = m.Groups[1].Value, Mail = m.Groups[2].Value } : new Account { Name = value, Mail = "" };
    }
}
