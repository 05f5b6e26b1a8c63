/// <summary>
/// TutorialManager가 단계(TutorialState)마다 하나씩 가지고 돌리는 튜토리얼.
/// </summary>
public interface ITutorial
{
    void Initialize();
    /// <summary>
    /// Resets the tutorial's state and may re-run its setup.
    /// </summary>
    void ReStart();
    void Update(float dt);
}
