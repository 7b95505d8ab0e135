/*
 * Wraps Firebase setup and email/password authentication in a single persistent object. Init
 * checks Firebase dependencies asynchronously and, once they are available, InitializeFirebase
 * subscribes AuthStateChanged to auth state changes and sets the editor database URL. User holds
 * the last user seen by AuthStateChanged. CreateAccount, SignIn and SignOut only start the
 * Firebase calls and log their outcome, and leave User to that handler. Every message goes through
 * FirebaseLog or FirebaseLogError, which add a red-tagged label.
 */
using System;
using Firebase;
using Firebase.Auth;
using Firebase.Unity.Editor;
using UnityEngine;

namespace Network
{
    public class FirebaseController : MonoSingleton<FirebaseController>
    {
        /// <summary>
        /// Last user seen by AuthStateChanged; null until a signed-in user is observed, and null
        /// again after a sign-out is observed.
        /// </summary>
        public FirebaseUser User { get; private set; }

        protected override void Init()
        {
            base.Init();
            // Keeps this controller, and with it the auth subscription, alive across scene loads.
            DontDestroyOnLoad(this);
            
            // Setup only continues when the dependency status is Available; any other status is
            // logged and nothing is initialized.
            FirebaseApp.CheckAndFixDependenciesAsync().ContinueWith(task =>
            {
                var dependencyStatus = task.Result;
                if (dependencyStatus == DependencyStatus.Available)
                {
                    InitializeFirebase();
                    FirebaseLog("Firebase initialized");
                }
                else
                {
                    FirebaseLogError("Could not resolve all Firebase dependencies: " + dependencyStatus);
                }
            });
        }

        private void InitializeFirebase()
        {
            FirebaseAuth.DefaultInstance.StateChanged += AuthStateChanged;
            // Runs the handler once by hand, so a user who is already signed in at startup is
            // picked up without waiting for a state change.
            AuthStateChanged(this, null);
            FirebaseLog("Auth initialized");

            FirebaseApp app = FirebaseApp.DefaultInstance;
            // The URL from general settings is set first; when the app options carry their own
            // database URL, that URL replaces it below.
            app.SetEditorDatabaseUrl(ResourceManager.GetGeneralSettings().FirebaseDbUrl);

            if (app.Options.DatabaseUrl != null)
            {
                app.SetEditorDatabaseUrl(app.Options.DatabaseUrl);
            }

            FirebaseLog("DB initialized");
        }

        private void AuthStateChanged(object sender, EventArgs eventArgs)
        {
            FirebaseAuth auth = FirebaseAuth.DefaultInstance;
            // Only a change of user is handled. Example: with stored user A and current user null,
            // signedIn is false, so A's sign-out is logged and User becomes null; with stored null
            // and current B, signedIn is true and B's sign-in is logged after User is set.
            if (auth.CurrentUser != User)
            {
                bool signedIn = User != auth.CurrentUser && auth.CurrentUser != null;
                if (!signedIn && User != null)
                {
                    FirebaseLog("Signed out. ID: " + User.UserId);
                }

                User = auth.CurrentUser;
                if (signedIn)
                {
                    FirebaseLog("Signed in. ID: " + User.UserId);
                }
            }
        }

        private void FirebaseLog(string s)
        {
            Log.Msg("[Firebase] ".SetColorTag("red") + s);
        }

        private void FirebaseLogError(string s)
        {
            Log.Error("[Firebase Error] ".SetColorTag("red") + s);
        }

        public void CreateAccount(string email, string password)
        {
            // Cancelled and faulted tasks are logged and stop there; on success only a log line is
            // written, and User is not touched here.
            FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync(email, password).ContinueWith(task => {
                if (task.IsCanceled) {
                    FirebaseLogError("CreateUserWithEmailAndPasswordAsync was canceled.");
                    return;
                }
                if (task.IsFaulted) {
                    FirebaseLogError("CreateUserWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                    return;
                }

                // Firebase user has been created.
                FirebaseUser newUser = task.Result;
                FirebaseLog("Firebase user created successfully: "+ newUser.DisplayName + " ("+ newUser.UserId+")");
            });
        }

        public void SignIn(string email, string password)
        {
            // Handles outcomes the same way as CreateAccount; the signed-in user reaches User
            // through AuthStateChanged, not through this continuation.
            FirebaseAuth.DefaultInstance.SignInWithEmailAndPasswordAsync(email, password).ContinueWith(task => {
                if (task.IsCanceled) {
                    FirebaseLogError("SignInWithEmailAndPasswordAsync was canceled.");
                    return;
                }
                if (task.IsFaulted) {
                    FirebaseLogError("SignInWithEmailAndPasswordAsync encountered an error: " + task.Exception);
                    return;
                }

                FirebaseUser newUser = task.Result;
                FirebaseLog("User signed in successfully: "+newUser.DisplayName + " ("+newUser.UserId+")");
            });
        }
            
        public void SignOut()
        {
            // Only asks Firebase to sign out; clearing User and logging the sign-out are left to
            // AuthStateChanged.
            FirebaseAuth.DefaultInstance.SignOut();
        }
    }
}
