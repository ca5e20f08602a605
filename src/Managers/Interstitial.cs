/*
 * Wraps rewarded video ads shown through Start_Admob and runs caller callbacks for their ready,
 * start and close events. The Set methods only raise static flags. Update checks those flags each
 * frame, drains the matching callback queue and clears the flag, so callbacks run inside Unity's
 * frame loop. Closing a video also starts a cooldown in Delay, which CountDown lowers once per
 * second. Scene unloads empty all the queues.
 */
using System;
using System.Collections.Generic;
using DataBase;
using UnityEngine;
using UnityEngine.SceneManagement;
using UniArmy;

namespace Managers
{
    public class Interstitial : Manager
    {
        private static bool _isVideoReady;
        private static bool _isVideoStart;
        private static bool _isVideoClose;

        /// <summary>
        /// Each list is a one-shot queue: callbacks are removed as they run, so a registration
        /// covers only the next event.
        /// </summary>
        private static readonly List<Action>      _onVideoReady = new List<Action>();
        private static readonly List<Action>      _onVideoStart = new List<Action>();
        private static readonly List<Action<bool>> _onVideoClose = new List<Action<bool>>();

        /// <summary>
        /// Set by SetRewardedVideoRewarded and passed to the close callbacks, then reset so that
        /// the next video starts as unrewarded.
        /// </summary>
        private static bool _rewardedVideoWatched;

        private static Interstitial _instance;

        public float RewardDelaySec = 60f;

        public static float Delay { get; private set; }
        public static string TimeDelay => SecondsToString(Delay);
        public static bool IsTimerOver { get; private set; }

        public static bool IsRewardedVideoReady => Start_Admob.Instance.RewardVideoIsLoaded();

        public override void Init()
        {
            base.Init();

            _instance = this;

            Delay       = 0;
            IsTimerOver = true;

            SceneManager.sceneUnloaded += SceneManagerOnSceneUnloaded;

            OnInitComplete();
        }

        public static Interstitial ShowInterstitialVideo()
        {
            return _instance;
        }

        public static Interstitial ShowRewardedVideo()
        {
            Start_Admob.Instance.ShowRewardVideo();
            return _instance;
        }

        public static void OnRewardedVideoReady(Action action)
        {
            _onVideoReady.Add(action);
        }

        public static void OnRewardedVideoStart(Action action)
        {
            _onVideoStart.Add(action);
        }

        public static void OnRewardedVideoClosed(Action<bool> action)
        {
            _onVideoClose.Add(action);
        }

        public static void SetRewardedVideoReady()
        {
            // The flag is raised only if Start_Admob reports a loaded video at this moment.
            if (IsRewardedVideoReady)
                _isVideoReady = true;
        }

        public static void SetRewardedVideoStart()
        {
            _isVideoStart = true;
        }

        public static void SetRewardedVideoRewarded()
        {
            _rewardedVideoWatched = true;
        }

        public static void SetRewardedVideoClosed()
        {
            _isVideoClose = true;
        }


        private void Update()
        {
            if (_isVideoReady)
            {
                InvokeActions(_onVideoReady);
                Debug.Log("<!< Video Ready >!>");
                _isVideoReady = false;
            }
			
            if (_isVideoStart)
            {
                InvokeActions(_onVideoStart);
                Debug.Log("<!< Video Started >!>");
                _isVideoStart = false;
            }

            if (_isVideoClose)
            {
                // Callbacks are removed before they run, so a callback that registers a new close
                // callback during the loop sees that one run in the same pass.
                while (_onVideoClose.Count > 0)
                {
                    var action = _onVideoClose[0];
                    _onVideoClose.RemoveAt(0);
                    action?.Invoke(_rewardedVideoWatched);
                }

                // Every close starts the cooldown, whether or not the reward was earned.
                StartTimer();
                Debug.Log("<!< Video Close >!>");

                _isVideoClose = false;
                _rewardedVideoWatched = false;
            }
        }

        private static void InvokeActions(IList<Action> actions)
        {
            // Taking callbacks from the front keeps registration order, and removing each one
            // before invoking it means a callback that throws is not run again.
            while (actions.Count > 0)
            {
                var action = actions[0];
                actions.RemoveAt(0);
                action?.Invoke();
            }
        }

        private static void CountDown()
        {
            // With RewardDelaySec 60, StartTimer sets Delay to 60. Each call lowers it by one and
            // reschedules itself 1 s later, so the call that finds 0 sets IsTimerOver about 60 s
            // after the close.
            if (Delay <= 0)
            {
                IsTimerOver = true;
                return;
            }

            Delay--;

            _instance.Invoke(1, CountDown);
        }

        private static void StartTimer()
        {
            IsTimerOver = false;
            Delay       = _instance.RewardDelaySec;
            _instance.StopAllCoroutines();
            CountDown();
        }

        private static string SecondsToString(float secs)
        {
            // Splits seconds into zero-padded minutes and seconds: 75 gives 1 and 15, so "01:15";
            // 5 gives "00:05".
            var mins  = Mathf.Floor(secs / 60);
            var secds = Mathf.RoundToInt(secs % 60);

            var stMin  = mins.ToString();
            var stSecds = secds.ToString();

            if (mins < 10)
                stMin = "0" + mins;

            if (secds < 10)
                stSecds = "0" + secds;

            return stMin + ":" + stSecds;
        }

        private static void SceneManagerOnSceneUnloaded(Scene arg0)
        {
            // Callbacks registered by objects of the unloaded scene are dropped so they cannot run
            // later; the pending flags are left as they are.
            _onVideoReady.Clear();
            _onVideoStart.Clear();
            _onVideoClose.Clear();
        }

        public static bool CheckRewardVideoEnabled(bool useTimer = false)
        {
            // If no video is loaded, the noInternet prefab is shown and the method returns false.
            // With useTimer, a running cooldown also returns false; otherwise the method returns
            // true.
            if (!IsRewardedVideoReady)
            {
                Instantiate(PrefabsManager.noInternet);
                return false;
            }

            if (useTimer && Delay > 0)
            {
                return false;
            }

            return true;
        }
    }
}
