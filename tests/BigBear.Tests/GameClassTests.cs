using Xunit;

public class GameClassTests
{
    [Fact]
    public void Spawner_ReusesAFishThatFellOffScreen()
    {
        using var game = new Game().ToMenu();
        game.Run("click UIMenu.OnClickStart", "wait 2", "click UIBoost.OnClickStart", "wait 5");   // the slice tutorial holds two red salmon, nothing else is thrown
        var world = GameManager.Instance.gameWorld;
        // Thrown by hand while the tutorial throws nothing else, so no other spawn can take this
        // fish from the pool.
        var third = world.Spawn(SpawnType.kRed)[0];
        game.Until(() => !third.gameObject.activeSelf, 5);   // it fell off screen: GameWorld.RemoveSpawnObject
        // Once inactive, the same object is handed back rather than a new one being created.
        Assert.Same(third, world.Spawn(SpawnType.kRed)[0]);
    }
}
