using PelbeLor.Library.Unity;

/// <summary>
/// 언어 선택 팝업 (UIOption에서 연다). SupportLanguage마다 버튼이 하나 있고, 고르면 바로 그 언어의 문자열을 쓴다.
/// </summary>
public class UILanguage : UIBase
{
    public override void Initialize()
    {
        // Passes 4 where the other popups pass an UIPopUp.OnEscapDown member.
        m_popUp = new UIPopUp(gameObject, 4, OnClickExit);
    }

    public override void Open()
    {
        TMonoSingleton<UIManager>.Instance.PopUpOpen();

        base.Open();
    }

    public override void Close()
    {
        TMonoSingleton<UIManager>.Instance.PopUpClose();

        base.Close();
    }

    // 버튼마다 (int)SupportLanguage 를 넘긴다
    public void OnClickLanguage(int language)
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        // The int from the button is cast to SupportLanguage without a range check, so each
        // button's value must match an enum member.
        TMonoSingleton<DataManager>.Instance.stringBagStorage.ChangeLanguage((SupportLanguage)language);
        Close();
    }

    public void OnClickExit()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kFxButton, false);
        Close();
    }
}
