/*
 * Score counterpart of the gold effect: after the boss battle ends it starts the disappear
 * animation once, and from then on each frame gives every digit the label's current sprite color.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class BossCatchEffectScore : BossCatchEffectBase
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
