// Stand-in for Google Play Games (PlayGamesPlatform and its client configuration): the game service of the local Social player; no invitations or matches arrive.
using System;
using System.Collections.Generic;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using UnityEngine;

namespace GooglePlayGames
{
    public class PlayGamesPlatform
    {
        static PlayGamesPlatform s_instance;
        readonly Dictionary<string, int> m_steps = new Dictionary<string, int>();

        static PlayGamesPlatform() { Engine.OnReset += () => s_instance = null; }

        public static bool DebugLogEnabled { get; set; }
        public static PlayGamesPlatform Instance => s_instance ?? (s_instance = new PlayGamesPlatform());

        public static void InitializeInstance(PlayGamesClientConfiguration configuration)
        {
            if (s_instance == null) s_instance = new PlayGamesPlatform();
        }

        /// <summary> Makes Play Games the Social platform (the stand-in Social is already the local player's service). </summary>
        public static PlayGamesPlatform Activate() => Instance;

        /// <summary> Adds steps to an incremental achievement of the signed-in player. </summary>
        public void IncrementAchievement(string achievementID, int steps, Action<bool> callback)
        {
            bool ok = Social.localUser.authenticated;
            if (ok) m_steps[achievementID] = (m_steps.TryGetValue(achievementID, out var n) ? n : 0) + steps;
            callback?.Invoke(ok);
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Invitation invitation, bool shouldAutoAccept);

    public struct PlayGamesClientConfiguration
    {
        InvitationReceivedDelegate m_invitationDelegate;
        MatchDelegate m_matchDelegate;

        public class Builder
        {
            PlayGamesClientConfiguration m_config;
            public Builder WithInvitationDelegate(InvitationReceivedDelegate d) { m_config.m_invitationDelegate = d; return this; }
            public Builder WithMatchDelegate(MatchDelegate d) { m_config.m_matchDelegate = d; return this; }
            public PlayGamesClientConfiguration Build() => m_config;
        }
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);

    public class Invitation
    {
        public enum InvType { TurnBased }
        public InvType InvitationType { get; }
    }

    public class TurnBasedMatch { }
}
