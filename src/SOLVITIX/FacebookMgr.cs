using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

namespace SOLVITIX
{
    public class FacebookMgr : MonoBehaviour
    {
        private static Action<bool> mCallback;
        private static Action mOnInitComplete;
        private static HideUnityDelegate mOnHideUnity;

        private static FacebookMgr m_inst = null;
        public static FacebookMgr Instance
        {
            get
            {
                if (m_inst == null)
                {
                    m_inst = FindObjectOfType<FacebookMgr>();
                    if (m_inst == null)
                    {
                        GameObject obj = new GameObject("FacebookMgr");
                        m_inst = obj.AddComponent<FacebookMgr>();
                    }
                }
                return m_inst;
            }
        }


        public static bool IsLoggedIn { get { return FB.IsLoggedIn; } }
        public static string USER_ID { get { return FB.IsLoggedIn ? AccessToken.CurrentAccessToken.UserId : string.Empty; } }


        void Awake()
        {
            m_inst = this;
            DontDestroyOnLoad(gameObject);
        }


        void OnApplicationPause(bool pauseStatus)
        {
            if (!pauseStatus) Init(null);
        }


        public void Init(Action _onComplete)
        {
            _onComplete = _onComplete == null ? new Action(() => { }) : _onComplete;
#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android)
            {
                if (FB.IsInitialized)
                {
                    FB.ActivateApp();
                    _onComplete();
                }
                else
                    FB.Init(() =>
                    {
                        FB.ActivateApp();
                        _onComplete();
                    }, (_isGameShown) =>
                    {
                        if (!_isGameShown)
                        {
                            Time.timeScale = 0;
                        }
                        else
                        {
                            Time.timeScale = 1;
                        }
                    });
            }
#endif
        }


        public void LogPurchase(string _productID, string _productName, float _price, string _category)
        {
            if (string.IsNullOrEmpty(_productID)) return;

#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android)
            {
                Dictionary<string, object> dic = new Dictionary<string, object>();
                dic["productName"] = _productName;
                dic["productID"] = _productID;
                dic["category"] = _category;

                FB.LogPurchase(_price, "KRW", dic);
            }
#endif
        }


        public void LogAppEvent(string _name)
        {
            if (string.IsNullOrEmpty(_name)) return;

#if UNITY_ANDROID
            if (Application.platform == RuntimePlatform.Android )
            {
                FB.LogAppEvent(_name);
            }
#endif
        }


    }
}
