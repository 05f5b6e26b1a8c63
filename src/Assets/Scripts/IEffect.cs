using UnityEngine;

/// <summary>
/// 발톱(Claw)에 베인 것: 콜라이더 오브젝트의 두 단계 위 오브젝트에 붙는다.
/// </summary>
public interface IEffect
{
    void DoEffect(Collider2D collider);
}
