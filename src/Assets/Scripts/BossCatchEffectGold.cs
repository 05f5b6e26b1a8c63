/*
 * Shows the gold reward number: once the boss battle has ended it plays the disappear animation
 * once, then each frame copies the label's animated color onto every digit so they fade together.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

/*골드 보상 획득시 출력하는 클래스
 */
public class BossCatchEffectGold : BossCatchEffectBase
{
    void Awake()
    {
        InitbasicInfo();
    }

    void Update()
    {
        if (IsPlay == false)
        {
            if (TMonoSingleton<GameManager>.Instance.IsBossBattle() == false)
            {
                AnimationPlayDisAppear();
                IsPlay = true;
            }
        }
        else
        {
            //하위 오브젝트에 애니메이션 연동.
            for (int i = 0; i < GetNumList.Count; i++)
            {
                GetNumList[i].transform.GetChild(0).GetComponent<SpriteRenderer>().color = GetAnimator.GetComponent<SpriteRenderer>().color;
            }
        }
    }
}
