using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;

namespace SOLVITIX
{
    public class CGPGS
    {
        private static Action<bool> mLoginCallback;
        private static Action<bool> mAuthCallback;

        private static bool mAuthenticating = false;
        public static bool Authenticating { get { return mAuthenticating; } }
        public static bool Authenticated { get { return Social.Active.localUser.authenticated; } }
        public static string USER_ID { get { return Authenticated ? Social.Active.localUser.id : string.Empty; } }
        public static string USER_EMAIL { get; private set; }


        private static Dictionary<string, int> mAchievements = new Dictionary<string, int>();
        private static Dictionary<string, long> mLeaderboards = new Dictionary<string, long>();


        public static void Login(Action<bool> _callback)
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Authenticated)
            {
                if(_callback != null) _callback(true);
                return;
            }
            if (mAuthenticating) return;

            if (Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor)
            {
                mAuthenticating = false;
                if(_callback != null) _callback(false);
                return;
            }

            mAchievements.Clear();
            mLeaderboards.Clear();

            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .RequireGooglePlus()
                .Build();

            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;
            PlayGamesPlatform.Activate();
            mAuthenticating = true;

            Social.localUser.Authenticate((_success) =>
            {
                if (_success)
                {
                    PlayGamesPlatform.Instance.GetUserEmail((_status, _email) =>
                    {
                        if (_status == CommonStatusCodes.Success) USER_EMAIL = _email;
                        mAuthenticating = false;
                        if(_callback != null) _callback(_success);
                    });
                }
                else
                {
                    mAuthenticating = false;
                    if(_callback != null) _callback(_success);
                }
            });
#endif
        }


        public static void Logout()
        {
            PlayGamesPlatform.Instance.SignOut();
        }


        public static void UnlockAchievement(string _achId, Action<bool> _callback = null)
        {
            _callback = _callback == null ? new Action<bool>((b) => { }) : _callback;
#if UNITY_IOS || UNITY_ANDROID
            if (!Authenticated || string.IsNullOrEmpty(_achId))
            {
                _callback(false);
                return;
            }

            if (!mAchievements.ContainsKey(_achId))
                mAchievements.Add(_achId, 0);

            if (mAchievements[_achId] >= 100)
            {
                _callback(true);
                return;
            }

            Social.ReportProgress(_achId, 100d, (_success) =>
            {
                if (_success) mAchievements[_achId] = 100;
                _callback(_success);
            });
#else
            _callback(false);
#endif
        }


        public static void ShowAchievementsUI()
        {
#if UNITY_IOS || UNITY_ANDROID
            if(Authenticated) Social.ShowAchievementsUI();
#endif
        }


        public static void ReportLeaderboard(string _leaderId, long _score, Action<bool> _callback = null)
        {
            _callback = _callback == null ? new Action<bool>((b) => { }) : _callback;
#if UNITY_IOS || UNITY_ANDROID
            if (!Authenticated || string.IsNullOrEmpty(_leaderId))
            {
                _callback(false);
                return;
            }

            if (!mLeaderboards.ContainsKey(_leaderId))
                mLeaderboards.Add(_leaderId, 0);

            if (mLeaderboards[_leaderId] >= _score)
            {
                _callback(true);
                return;
            }
            
            Social.ReportScore(_score, _leaderId, (_success) =>
            {
                if (_success) mLeaderboards[_leaderId] = _score;
                _callback(_success);
            });
#else
            _callback(false);
#endif
        }


        public static void ShowLeaderboardUI()
        {
#if UNITY_IOS || UNITY_ANDROID
            if (Authenticated) Social.ShowLeaderboardUI();
#endif
        }
    }
}
