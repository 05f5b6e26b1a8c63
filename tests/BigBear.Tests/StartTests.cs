using Xunit;

// issue 5: the start, from the splash to the main menu
public class StartTests
{
    [Fact]
    public void TheStartReachesTheMainMenu_ShowingTheSavedCoinsAndBestScore()
    {
        using var first = new Game();
        Assert.Contains("sounds: kBgmMain (loop)", first.Run("wait 5", "show").Output);   // the intro's music
        first.ToMenu();
        UserManager.Instance.ChangeCoin(1234);
        UserManager.Instance.SetBestScore(5678);

        // A second game on the same data path must show the coins and best score saved by the
        // first.
        using var again = new Game(first.DataPath).ToMenu();
        var shown = again.Run("show").Output;
        Assert.Contains("screen UIMenu", shown);
        Assert.Contains("popup UINotice: \"1234\" \"5678\"", shown);
        Assert.DoesNotContain("popup UISorryMessage", shown);   // the sorry reward is only for starts before 2015-08-14
    }
}
