/*
 * Drives the account controller through create, sign-out and sign-in against the Firebase
 * authentication API, checking its User property and the lines it logs. Replies arrive as task
 * continuations, so each step goes through Wait, which polls the host's log for a line of the
 * right type containing a fragment, instead of awaiting the calls. Start must run before the
 * controller is used: it builds the scene holding it and waits until it reports its database
 * initialized.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Firebase;
using Firebase.Auth;
using Network;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class AccountTests : WorldTest
    {
        FirebaseController _firebase;

        void Start()
        {
            Host.BuildScene(() => _firebase = new GameObject("Firebase").AddComponent<FirebaseController>());
            Wait("DB initialized");
        }

        // Task continuations may run on the thread pool: wait (bounded) for the line to be logged.
        static string Wait(string part, LogType type = LogType.Log)
        {
            var clock = Stopwatch.StartNew();
            do
            {
                // Reads Count anew and rescans from index 0 on each pass, so lines added while
                // waiting are seen. A line logged earlier in the test also satisfies a later wait
                // for the same text.
                for (int i = 0; i < Host.Logs.Count; i++)
                    if (Host.Logs[i].type == type && Host.Logs[i].message.Contains(part)) return Host.Logs[i].message;
                Thread.Sleep(1);
            } while (clock.ElapsedMilliseconds < 5000);
            throw new TimeoutException($"no {type} log with \"{part}\"");
        }

        [Fact]
        public void AccountIsCreatedSignedOutAndSignedInAgain()
        {
            Start();
            _firebase.CreateAccount("hero@game.test", "secret");
            // The creation line carries the new user's id, uid1, and creating the account also
            // signs it in.
            Wait("Firebase user created successfully:  (uid1)");
            Wait("Signed in. ID: uid1");
            Assert.Equal("uid1", _firebase.User.UserId);

            _firebase.SignOut();
            Wait("Signed out. ID: uid1");
            Assert.Null(_firebase.User);

            _firebase.SignIn("hero@game.test", "secret");
            Wait("User signed in successfully:  (uid1)");
            Assert.Equal("uid1", _firebase.User.UserId);
        }

        [Fact]
        public void WrongPasswordAndTakenEmailLogErrors()
        {
            Start();
            _firebase.CreateAccount("hero@game.test", "secret");
            Wait("created successfully");
            // Signing out first means the failed sign-in below must leave User null rather than
            // keep the account just created.
            _firebase.SignOut();

            _firebase.SignIn("hero@game.test", "guess");
            Assert.Contains("The password is invalid", Wait("SignInWithEmailAndPasswordAsync encountered an error", LogType.Error));
            Assert.Null(_firebase.User);
            // Only the letter case differs from the registered address, yet the error still says
            // it is in use.
            _firebase.CreateAccount("HERO@game.test", "other");
            Assert.Contains("already in use", Wait("CreateUserWithEmailAndPasswordAsync encountered an error", LogType.Error));
            Assert.Null(_firebase.User);
        }

        [Theory]
        [InlineData(null, "http://127.0.0.1:9000")]                    // from the general settings
        [InlineData("http://db.test/", "http://db.test/")]              // the app's own options win
        public async Task StartupRecordsTheSignedInUserAndTheDatabase(string optionsUrl, string used)
        {
            // The user is created and signed in before the controller exists, so Start is expected
            // to take over that signed-in user as its User.
            await FirebaseAuth.DefaultInstance.CreateUserWithEmailAndPasswordAsync("hero@game.test", "secret");
            // Only the second case sets the app's own database URL; the first falls back to the
            // URL in the general settings.
            if (optionsUrl != null) FirebaseApp.DefaultInstance.Options.DatabaseUrl = new Uri(optionsUrl);
            Start();
            Assert.Same(FirebaseAuth.DefaultInstance.CurrentUser, _firebase.User);
            Wait("Signed in. ID: uid1");
            Assert.Equal(used, FirebaseApp.DefaultInstance.EditorDatabaseUrl);
        }
    }
}
