/// <summary>
/// 풀에서 꺼내 쓰는 글자 효과 (TextEffectBase).
/// </summary>
public interface ITextEffect
{
}
