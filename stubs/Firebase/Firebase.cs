// Stand-in for the Firebase SDK (Firebase, Firebase.Auth, Firebase.Unity.Editor): app setup and e-mail accounts held in memory; no service is reached.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
    public enum DependencyStatus { Available, UnavailableDisabled, UnavailableInvalid, UnavailableMissing, UnavailablePermission, UnavailableUpdaterequired, UnavailableUpdating, UnavailableOther }

    public class FirebaseException : Exception
    {
        public FirebaseException(string message) : base(message) { }
    }

    public sealed class AppOptions
    {
        public Uri DatabaseUrl { get; set; }
    }

    public sealed class FirebaseApp
    {
        static FirebaseApp instance;
        static FirebaseApp() { UnityEngine.Host.WorldReset += () => instance = null; }

        public static FirebaseApp DefaultInstance => instance ??= new FirebaseApp();
        public AppOptions Options { get; } = new AppOptions();
        // Set by SetEditorDatabaseUrl (a stand-in read-back; the real app keeps it internally).
        public string EditorDatabaseUrl { get; internal set; }

        public static Task<DependencyStatus> CheckAndFixDependenciesAsync() => Task.FromResult(DependencyStatus.Available);
    }
}

namespace Firebase.Unity.Editor
{
    public static class FirebaseEditorExtensions
    {
        public static void SetEditorDatabaseUrl(this FirebaseApp app, string url) => app.EditorDatabaseUrl = url;
        public static void SetEditorDatabaseUrl(this FirebaseApp app, Uri url) => app.EditorDatabaseUrl = url?.ToString();
    }
}

namespace Firebase.Auth
{
    public class FirebaseUser
    {
        public string UserId { get; internal set; }
        public string DisplayName { get; internal set; } = "";
    }

    public sealed class FirebaseAuth
    {
        static FirebaseAuth instance;
        static FirebaseAuth() { UnityEngine.Host.WorldReset += () => instance = null; }
        public static FirebaseAuth DefaultInstance => instance ??= new FirebaseAuth();

        readonly Dictionary<string, (string password, FirebaseUser user)> accounts = new Dictionary<string, (string, FirebaseUser)>(StringComparer.OrdinalIgnoreCase);
        int nextId = 1;

        public FirebaseUser CurrentUser { get; private set; }
        public event EventHandler StateChanged;

        // Creates the account and signs it in; a taken or empty e-mail or an empty password fails the task.
        public Task<FirebaseUser> CreateUserWithEmailAndPasswordAsync(string email, string password)
        {
            if (string.IsNullOrEmpty(email) || string.IsNullOrEmpty(password))
                return Task.FromException<FirebaseUser>(new FirebaseException("An e-mail address and a password are required."));
            if (accounts.ContainsKey(email))
                return Task.FromException<FirebaseUser>(new FirebaseException("The email address is already in use by another account."));
            var user = new FirebaseUser { UserId = "uid" + nextId++ };
            accounts[email] = (password, user);
            SetUser(user);
            return Task.FromResult(user);
        }

        // Signs in when the e-mail is known and the password matches; otherwise the task fails.
        public Task<FirebaseUser> SignInWithEmailAndPasswordAsync(string email, string password)
        {
            if (email == null || !accounts.TryGetValue(email, out var acc))
                return Task.FromException<FirebaseUser>(new FirebaseException("There is no user record corresponding to this identifier."));
            if (acc.password != password)
                return Task.FromException<FirebaseUser>(new FirebaseException("The password is invalid."));
            SetUser(acc.user);
            return Task.FromResult(acc.user);
        }

        public void SignOut() => SetUser(null);

        void SetUser(FirebaseUser user)
        {
            if (CurrentUser == user) return;
            CurrentUser = user;
            StateChanged?.Invoke(this, EventArgs.Empty);
        }
    }
}
