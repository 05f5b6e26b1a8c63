/*
 * Wraps Google Play Games and Unity's Social API for sign-in, achievements and leaderboards,
 * translating game-side IDs into store IDs. Initialize must run first: it activates Play Games and
 * creates the two lookup tables. GameServiceInitialize then fills those tables from
 * DRABEROPlatformIdData lists, keyed by UnityId, with an Android entry and an iPhone entry for
 * each. AuthenticateGameService signs in once and records the outcome in PlayerPrefs for
 * IsLoginCancelUser; on success it refreshes the game UI and pulls the player's best score from
 * the "high_scores" leaderboard. The achievement, score and UI methods check
 * Social.localUser.authenticated themselves, and any lookup of an unregistered name or another
 * platform throws KeyNotFoundException.
 */
using System.Collections.Generic;
using UnityEngine;
using PelbeLor.Library.Unity;
using DG.Tweening;
using UnityEngine.Purchasing;
using UnityEngine.SocialPlatforms;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace PelbeLor.Library
{
    public class DRABEROGameServiceManager : TMonoSingleton<DRABEROGameServiceManager>
    {
        // <RuntimePlatform가 Andriod, iOS일 때 사용할 도큐먼트 ID List>
        private Dictionary<string, Dictionary<RuntimePlatform, string>> m_achievementDict = null;
        /// <summary>
        /// Same shape as m_achievementDict, but for leaderboards: the outer key is UnityId, the
        /// inner key is the platform and the value is the store's leaderboard ID.
        /// AuthenticateGameService expects a "high_scores" entry here.
        /// </summary>
        private Dictionary<string, Dictionary<RuntimePlatform, string>> m_leaderBoardDict = null;

        /// <summary>
        /// PlayerPrefs key that holds 1 after a successful sign-in and 0 after a failed one; it is
        /// absent until the first attempt finishes.
        /// </summary>
        private const string m_kLoginSuccessed = "GameServiceLogin"; // 로그인 성공시 상태 저장

        /// <summary>
        /// This flag only gates AuthenticateGameService; the other methods ask
        /// Social.localUser.authenticated directly.
        /// </summary>
        private bool m_isAuthenticateSuccessed = false; // 유니티 소셜 라이브러리 로그인 상태를 쉽게 확인하기 위한 변수

        #region 인증 확인
        public bool IsAuthenticateSuccessed
        {
            get
            {
                return m_isAuthenticateSuccessed;
            }
        }

        /// <summary>
        /// 로그아웃 여부 판정
        /// </summary>
        public bool IsLoginCancelUser
        {
            get
            {
                // A player who has never finished a sign-in attempt has no key and counts as not
                // cancelled; only the 0 stored by the failure branch makes this true.
                if (PlayerPrefs.HasKey(m_kLoginSuccessed) && PlayerPrefs.GetInt(m_kLoginSuccessed) == 0)
                {
                    return true;
                }

                return false;
            }
        }
        #endregion

        #region 초기화

        public override void Initialize()
        {
            PlayGamesClientConfiguration config = new PlayGamesClientConfiguration.Builder()
                .WithInvitationDelegate(OnGotInvitation)
                .WithMatchDelegate(OnGotMatch)
                .Build();
            // InitializeInstance must come before Activate, and Activate makes Play Games the
            // platform behind the Social calls used throughout this class.
            PlayGamesPlatform.InitializeInstance(config);
            PlayGamesPlatform.DebugLogEnabled = true;

            // 세팅 초기화
            PlayGamesPlatform.Activate();

            // ID를 묶어줄 딕셔너리 생성
            m_achievementDict = new Dictionary<string, Dictionary<RuntimePlatform, string>>();
            // Both tables start empty and are filled by GameServiceInitialize, so lookups made
            // before that call throw KeyNotFoundException.
            m_leaderBoardDict = new Dictionary<string, Dictionary<RuntimePlatform, string>>();
        }


        #region Invitation, Match Delegate
        /// <summary>
        /// 친구로부터 초대를 받으면 실행될 콜백 함수.
        /// </summary>
        protected void OnGotInvitation(Invitation invitation, bool shouldAutoAccept)
        {
            // Turn-based invitations are not logged; every other kind is logged together with its
            // auto-accept flag.
            if (invitation.InvitationType != Invitation.InvType.TurnBased)
            {
                Debug.Log(invitation.ToString() + shouldAutoAccept);
            }
        }


        /// <summary>
        /// Match에 변화가 생기면 실행될 콜백 함수.
        /// </summary>
        protected void OnGotMatch(TurnBasedMatch match, bool shouldAutoLaunch)
        {
            Debug.Log(match.ToString() + shouldAutoLaunch);
        }
        #endregion
        #endregion

        #region 업적 기능
        /// <summary>
        /// 업적을 적립하는 함수
        /// </summary>
        /// <param name="achievementId"></param>
        /// <param name="incrementValue"></param>
        public void IncrementAchievement(string achievementId, int incrementValue)
        {
            
            // Only Android reports increments; on any other platform the call does nothing.
            if (Application.platform == RuntimePlatform.Android)
            {
                // 인증 되었다면. 
                if (Social.localUser.authenticated)
                {
                    // The callback logs the requested increment whether success is true or false.
                    PlayGamesPlatform.Instance.IncrementAchievement(m_achievementDict[achievementId][Application.platform], incrementValue, (bool success) =>
                    {
                        Debug.Log(achievementId + " Increment : " + incrementValue);
                    });
                }
                else
                {
                    Debug.Log("Authentication failed");
                }
            }
        }

        /// <summary>
        /// DRABEROGameServiceManager 초기화
        /// </summary>
        /// <param name="achievementList">업적 이름과 플랫폼 별로 저장된 도큐먼트 ID List</param>
        /// <param name="leaderBoardList">리더보드 이름과 플랫폼 별로 저장된 도큐먼트 ID List</param>
        public void GameServiceInitialize(List<DRABEROPlatformIdData> achievementList, List<DRABEROPlatformIdData> leaderBoardList)
        {
            //만약 게임 도중 재시작 할 것인지에 대한 질문.
            if(m_achievementDict.Count != 0 || m_leaderBoardDict.Count != 0)
            {
                // Clearing the tables lets a second call replace them instead of throwing on keys
                // the first call already added.
                m_achievementDict.Clear();
                m_leaderBoardDict.Clear();
            }

            // Dictionary.Add throws ArgumentException when two entries share a UnityId, so names
            // must be unique within each list.
            foreach (DRABEROPlatformIdData achieve in achievementList)
            {
                Dictionary<RuntimePlatform, string> dict = new Dictionary<RuntimePlatform, string>();
                dict.Add(RuntimePlatform.Android, achieve.GoogleId);
                dict.Add(RuntimePlatform.IPhonePlayer, achieve.IOSId);

                m_achievementDict.Add(achieve.UnityId, dict);
            }

            foreach (DRABEROPlatformIdData leader in leaderBoardList)
            {
                Dictionary<RuntimePlatform, string> dict = new Dictionary<RuntimePlatform, string>();
                dict.Add(RuntimePlatform.Android, leader.GoogleId);
                dict.Add(RuntimePlatform.IPhonePlayer, leader.IOSId);

                m_leaderBoardDict.Add(leader.UnityId, dict);
            }
        }
        #endregion

        #region 플랫폼 별 로그인 함수
        public void AuthenticateGameService()
        {
            //한번 로그인 된 상태라면 다시 로그인 하지 않음.
            if (!m_isAuthenticateSuccessed)
            {
                // The callback runs when sign-in finishes; until then the flag stays false, so a
                // repeated call starts another attempt.
                Social.localUser.Authenticate((bool success) =>
                {
                    if (success)
                    {
                        string message = "Username: " + Social.localUser.userName + "\nUser ID: " + Social.localUser.id + "\nIsUnderage: " + Social.localUser.underage;
                        Debug.Log(message);
                        // Storing 1 overwrites any earlier 0, so IsLoginCancelUser turns false
                        // once the player signs in.
                        PlayerPrefs.SetInt(m_kLoginSuccessed, 1);
                        m_isAuthenticateSuccessed = true;

                        //로그인에 성공했다면 UI를 업데이트 해줌
                        TMonoSingleton<GameManager>.Instance.UpdateGameService();

                        //Load Socre 테스트 부분
                        Social.LoadScores(m_leaderBoardDict["high_scores"][Application.platform], (IScore[] list) =>
                        {
                            // Finds the entry whose userID matches the signed-in player and passes
                            // its value, cast from long to int, to UserManager; with no such entry
                            // the best score is left unchanged.
                            foreach(IScore data in list)
                            {
                                if(data.userID == Social.localUser.id)
                                {
                                    TMonoSingleton<UserManager>.Instance.SetBestScore((int)data.value);
                                    break;
                                }
                            }
                        });
                    }
                    else
                    {
                        Debug.Log("Authentication failed");
                        m_isAuthenticateSuccessed = false;
                        // This stored 0 is what makes IsLoginCancelUser report true on later runs.
                        PlayerPrefs.SetInt(m_kLoginSuccessed, 0);
                    }
                });
            }
        }
        #endregion

        //유니티 업적 잠금 해제 매소드
        public bool UnLockAchievement(string achievementId, float value = 100.0f)
        {
            //퍼센테이지 기 때문에 0~100사이의 값만 들어가도록 검사.
            if (value > 100.0f)
            {
                // Only values above 100 are clamped; negative values pass through to
                // ReportProgress unchanged.
                value = 100.0f;
            }

            //인증 되었다면. 
            if (Social.localUser.authenticated)
            {
                // Set by the ReportProgress callback; the check below sees true only if that
                // callback has already run with success by the time ReportProgress returns.
                bool isUnlocked = false;

                //value는 퍼센테이지.
                Social.ReportProgress(m_achievementDict[achievementId][Application.platform], value, (bool success) =>
                {
                    Debug.Log(achievementId + " Unlock " + success);
                    isUnlocked = success;
                });

                // Returns true when value is 100 or isUnlocked is still false. For example, value
                // 50 with no callback run yet returns true.
                if (isUnlocked == false || value == 100.0f)
                {
                    return true;
                }

                return false;
            }
            else
            {
                Debug.Log("Authentication failed");
            }

            return false;
        }

        #region 리더보드 기능
        /// <summary>
        /// 리더보드 점수를 기록하는 함수
        /// </summary>
        /// <param name="leaderId">리더보드 ID</param>
        /// <param name="score">기록할 점수</param>
        public void ReportScoreLeaderBoard(string leaderId, long score)
        {
            //인증 되었다면. 
            if (Social.localUser.authenticated)
            {
                // Sends the score to the leaderboard ID registered for the current platform; the
                // callback logs without checking success.
                Social.ReportScore(score, m_leaderBoardDict[leaderId][Application.platform], (bool success) =>
                {
                    Debug.Log(leaderId + " score : " + score);
                });
            }
            else
            {
                Debug.Log("Authentication failed");
            }
        }
        #endregion

        #region UI
        /// <summary>
        /// 업적 확인 UI 보여주기
        /// </summary>
        public void ShowAchievementUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowAchievementsUI();
            }
            else
            {
                // When not signed in, this only starts sign-in and does not open the achievements
                // screen afterwards.
                AuthenticateGameService();
            }
        }

        /// <summary>
        /// 리더보드 확인 UI 보여주기
        /// </summary>
        public void ShowLeaderBoardUI()
        {
            if (Social.localUser.authenticated)
            {
                Social.ShowLeaderboardUI();
            }
            else
            {
                // Same fallback as ShowAchievementUI: sign-in starts, but the leaderboard screen
                // does not open in this call.
                AuthenticateGameService();
            }
        }
        #endregion
    }
}
