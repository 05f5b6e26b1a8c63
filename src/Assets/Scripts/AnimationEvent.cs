using UnityEngine;

/// <summary>
/// 보스 보상 숫자(BossCatchEffectBase)의 애니메이션 이벤트를 받는다: 숫자 그림마다, 그리고 프리팹의 "Text"에 붙는다.
/// BossPlus_disappear 가 끝나면 숫자(또는 효과)를 끈다.
/// </summary>
public class AnimationEvent : MonoBehaviour
{
    private void endDisappear()
    {
        transform.parent.gameObject.SetActive(false);
    }
}
