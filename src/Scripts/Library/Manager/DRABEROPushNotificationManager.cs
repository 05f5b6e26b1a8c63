/*
 * Schedules and cancels local notifications using sequential integer IDs, which survive restarts
 * through the PlayerPrefs "pushCount" key, and keeps OneSignal settings and handlers. Initialize
 * loads the counter and at once cancels everything scheduled since the last reset, so
 * notifications from earlier sessions are cleared at start-up. The SetQuit methods schedule
 * nothing themselves; they add handlers to SystemManager's quit callback, and those handlers call
 * the LocalNotificationSet methods when the app quits. Each scheduled notification takes the
 * current counter as its ID, and the counter is then incremented and saved.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;
using SmartLocalization;

namespace PelbeLor.Library
{
    /// <summary>
    /// Push Notification 관련한 것을 관리 매니저
    /// </summary>
    public class DRABEROPushNotificationManager : TMonoSingleton<DRABEROPushNotificationManager>
    {
        #region OneSignal
        private string m_oneSignalId = null;
        private string m_androidPublicKey = null;
        #endregion

        #region Local Notification
        private const string m_kPushCountKey = "pushCount";
        /// <summary>
        /// The next ID to hand out; the IDs below it, down to 1, are the ones
        /// LocalNotificationReset cancels.
        /// </summary>
        private int m_pushCount; //시작 번호는 1부터
        #endregion

        public override void Initialize()
        {
            if (PlayerPrefs.HasKey(m_kPushCountKey))
            {
                m_pushCount = PlayerPrefs.GetInt(m_kPushCountKey);
            }
            else
            {
                m_pushCount = 1;
                PlayerPrefs.SetInt(m_kPushCountKey, m_pushCount);
            }

            // Runs after the counter is loaded, so the cancel loop covers IDs from the previous
            // session.
            LocalNotificationReset();
        }

        #region One Signal
        public void OneSignalInitialize(string oneSignalId, string androidPublicKey)
        {
            m_oneSignalId = oneSignalId;
            m_androidPublicKey = androidPublicKey;
        }

        private static void HandleNotification(string message, Dictionary<string, object> additionalData, bool isActive)
        {
            print(message);

            if (additionalData != null)
            {
                // The discount key is checked first, so data that carries both keys logs only
                // DISCOUNT!.
                if (additionalData.ContainsKey("discount"))
                {
                    Debug.Log("DISCOUNT!");
                }
                else if (additionalData.ContainsKey("bonusCredits"))
                {
                    Debug.Log("BONUS CREDITS!");
                }
            }
        }
        #endregion

        #region Local Notification
        //게임 끌 때 알림
        public void SetQuitLocalPush(string title, string message, long seconds, int id = 0)
        {
            // Each call adds another handler, so calling this twice schedules two notifications at
            // quit.
            TMonoSingleton<SystemManager>.Instance.OnApplicationQuitCallback += () =>
            {
                LocalNotificationSet(title, message, seconds);
            };
        }

        //게임 끌 때 알림
        public void SetQuitLocalPush(string title, string message, System.DateTime time, int id = 0)
        {
            TMonoSingleton<SystemManager>.Instance.OnApplicationQuitCallback += () =>
            {
                //날짜가 지나가면 푸쉬 할 필요가 없기 때문에 체크해서 처리해줌.
                if(System.DateTime.Now > time)
                {
                    // The deadline is compared at quit time, not when the handler is added, and
                    // local time is used.
                    return;
                }

                LocalNotificationSet(title, message, time);
            };
        }

        public void SetFreeCoinQuitLocalPush(string title, string message)
        {
            TMonoSingleton<SystemManager>.Instance.OnApplicationQuitCallback += () =>
            {
                LocalFreeCoinNotificationSet(title, message);
            };
        }
        #endregion

        #region One Signal
        private static void TagsReceived(Dictionary<string, object> tags)
        {
            foreach (KeyValuePair<string, object> tag in tags)
            {
                print(tag.Key + ":" + tag.Value);
            }
        }
        #endregion

        #region Local Notification
        /// <summary>
        /// 로컬 노티피케이션 세팅
        /// </summary>
        /// <param name="title">제목</param>
        /// <param name="message">메시지</param>
        /// <param name="seconds">몇초 뒤에 알람이 갈 것인지</param>
        public void LocalNotificationSet(string title, string message, long seconds)
        {
            // The ID is m_pushCount before it is incremented, so the first notification after a
            // reset gets ID 1.
            LocalNotification.SendNotification(m_pushCount, seconds, title, message, new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty);

            ++m_pushCount;
            PlayerPrefs.SetInt(m_kPushCountKey, m_pushCount);

            Debug.Log("LocalNotificationSet m_pushCount :" + m_pushCount);
        }

        //특정 날짜를 지정하도록 오버로딩된 로컬 노티피케이션 세팅
        public void LocalNotificationSet(string title, string message, System.DateTime time)
        {
            // Both time and DateTime.Now are local times; the cast to long drops fractional
            // seconds.
            System.TimeSpan deadLine = time - System.DateTime.Now;

            LocalNotification.SendNotification(m_pushCount, (long)deadLine.TotalSeconds, title, message, new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty);

            ++m_pushCount;
            PlayerPrefs.SetInt(m_kPushCountKey, m_pushCount);

            Debug.Log("LocalNotificationSet m_pushCount :" + m_pushCount);
        }

        public void LocalFreeCoinNotificationSet(string title, string message)
        {
            //첫 실행 시간 알림
            System.DateTime DeadLine = Utility.ConvertFromUnixTimestamp(TMonoSingleton<UserManager>.Instance.DailyFreeCoinTime).AddDays(1);

            // The deadline is one day after DailyFreeCoinTime. For example, a timestamp 10 hours
            // old schedules a notification in about 14 hours, and one older than a day schedules
            // nothing.
            if (System.DateTime.UtcNow > DeadLine)
            {
                return;
            }

            System.TimeSpan deadLine = DeadLine - System.DateTime.UtcNow;

            LocalNotification.SendNotification(m_pushCount, (long)deadLine.TotalSeconds, title, message, new Color32(0xff, 0x44, 0x44, 255), true, true, true, string.Empty);

            ++m_pushCount;
            PlayerPrefs.SetInt(m_kPushCountKey, m_pushCount);

            Debug.Log("LocalNotificationSet m_pushCount :" + m_pushCount);
        }

        //로컬 노티피케이션 취소
        public void LocalNotificationReset()
        {
            Debug.Log("LocalNotificationReset m_pushCount :" + m_pushCount);

            // For example, after three notifications m_pushCount is 4, so IDs 1, 2 and 3 are
            // cancelled and the counter returns to 1.
            for (int i = 1; i < m_pushCount; i++)
            {
                LocalNotification.CancelNotification(i);
            }

            m_pushCount = 1;
            PlayerPrefs.SetInt(m_kPushCountKey, m_pushCount);
        }
        #endregion
    }
}
