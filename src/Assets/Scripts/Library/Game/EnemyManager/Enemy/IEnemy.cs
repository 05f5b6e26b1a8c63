/// <summary>
/// 던져지는 적 (물고기, 폭탄, 병). Spawner가 EnemyBase로 만들어 쓴다.
/// </summary>
public interface IEnemy
{
}
