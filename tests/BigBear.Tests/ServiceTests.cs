using System.Linq;
using UnityEngine;
using Xunit;

// issue 9: store, game services, notifications, the player's own boss, friends' scores and sharing, ads
public class ServiceTests
{
    // from the menu: a round whose first-time tutorial salmon are sliced, played until the result shows
    static Game PlayRound(Game game)
    {
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 5",
                 "touch 100 675", "move 200 725", "move 300 775", "move 400 825", "move 500 875", "move 620 935", "release");
        game.Until(() => Game.Active<UIResult>() != null, 120);
        return game;
    }

    [Fact]
    public void AfterARound_TheFriendsScoresShowThePlayersOwnRowFromTheLeaderboard()
    {
        using var game = PlayRound(new Game().ToMenu());
        var row = Game.Active<UIFBScorePanel>();
        var texts = row.GetComponentsInChildren<UnityEngine.UI.Text>().Select(t => t.text).ToArray();
        Assert.Equal(new[] { "1", UserManager.Instance.GetBestScore.ToString(), Social.localUser.userName }, texts);
        Assert.Equal(Game.Active<UIFriendScore>(), null);
    }
}
