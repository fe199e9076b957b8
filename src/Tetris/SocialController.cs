/*
 * Sends scores to the game service leaderboard and opens it, signing in the local user first when
 * needed. The action runs only after a successful authentication and is dropped otherwise.
 * GameController's test-build flag selects a separate leaderboard id.
 */
using System;
using UnityEngine;

namespace Tetris
{
    /// <summary>
    /// Лидерборд игрового сервиса; вход игрока перед обращением
    /// </summary>
    public class SocialController : MonoSingleton<SocialController>
    {
        private string Leaderboard
        {
            get { return GameController.Instance._testBuild ? URLS.Instance.GOOPLEPLAY_LEADERBOARD_TEST : URLS.Instance.GOOPLEPLAY_LEADERBOARD; }
        }

        public void SubmitScore(int score)
        {
            SignIn(() => Social.ReportScore(score, Leaderboard, success => { }));
        }

        public void ShowLeaderboard()
        {
            SignIn(Social.ShowLeaderboardUI);
        }

        private void SignIn(Action then)
        {
            if (Social.localUser.authenticated)
                then();
            else
                Social.localUser.Authenticate(success =>
                {
                    if (success)
                        then();
                });
        }
    }
}
