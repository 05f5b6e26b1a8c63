/*
 * Shows the mission popup. It caches one icon, check mark and label per mission slot, and fills
 * them from MissionManager each time it opens. It plays an appear animation on opening and a
 * disappear animation on closing. Initialize must run before Open, because Open and updateValues
 * use the cached lists and the Animator.
 */
using UnityEngine;
using System.Collections.Generic;
using PelbeLor.Library.Unity;
using UnityEngine.UI;

public class UIPopupMission : UIBase {

    private Animator m_Animator = null;
    private const string m_kAniAppear = "Ani_mission_result_appear";
    private const string m_kAniDisappear = "Ani_mission_result_disappear";

    private List<Image> m_missionIcons = null;
    private List<Image> m_missionChecks = null;
    private List<Text> m_missionText = null;
    private Text m_missionLevelText = null;

    // lobby title : mission
    private Text m_lbMission;

    public override void Initialize()
    {
        m_Animator = GetComponent<Animator>();

        m_missionIcons = new List<Image>();
        m_missionChecks = new List<Image>();
        m_missionText = new List<Text>();
        // Transform.Find returns null for a missing path, so a renamed child makes GetComponent
        // throw here and stops initialization.
        m_missionLevelText = transform.Find(string.Format("Back/BackPanel/LevelImage/Text")).GetComponent<Text>();

        // Slots are looked up as DetailMissionSet0 through DetailMissionSet(kMissionCount - 1), so
        // list index i is mission index i in updateValues.
        for(int i = 0; i < MissionManager.kMissionCount; i ++)
        {
            m_missionIcons.Add(transform.Find(string.Format("Back/BackPanel/MissionSet/DetailMissionSet{0}/Icon",i)).GetComponent<Image>());
            m_missionChecks.Add(transform.Find(string.Format("Back/BackPanel/MissionSet/DetailMissionSet{0}/Check", i)).GetComponent<Image>());
            m_missionText.Add(transform.Find(string.Format("Back/BackPanel/MissionSet/DetailMissionSet{0}/Text", i)).GetComponent<Text>());
        }

        m_lbMission = transform.Find(string.Format("Back/Title")).GetComponent<Text>();


        base.Initialize();
    }

    public override void Open()
    {
        // When the mission level is at its maximum and every mission is cleared, the popup is not
        // opened at all.
        if (TMonoSingleton<MissionManager>.Instance.GetMissionLevel() == MissionManager.kMaxLevel && TMonoSingleton<MissionManager>.Instance.IsMissionAllClear() == true)
            return;

        base.Open();

        updateValues();
        m_Animator.Play(m_kAniAppear);
    }

    public override void Close()
    {
        // A coroutine cannot be started on an inactive GameObject, so closing a popup that is
        // already hidden does nothing.
        if (gameObject.activeSelf == false)
            return;

        m_Animator.Play(m_kAniDisappear);

        // base.Close runs in the callback once the disappear clip has played, so the popup stays
        // visible while the clip runs.
        StartCoroutine(STSUtility.PlayAndWaitForAnimation(m_Animator, m_kAniDisappear, () => {
            base.Close();
        }));
    }

    void updateValues()       //미션 팝업창 텍스트 설정
    {
        // The level is padded to two digits, e.g. 3 becomes "03".
        m_missionLevelText.text = TMonoSingleton<MissionManager>.Instance.GetMissionLevel().ToString("00");
        for (int i = 0; i < MissionManager.kMissionCount; i++)
        {
            bool Isclear = TMonoSingleton<MissionManager>.Instance.GetClear(i);
            m_missionChecks[i].gameObject.SetActive(Isclear);
            // Cleared missions show the check mark and orange text, while open ones use a darker
            // yellow.
            m_missionText[i].color = Isclear == true ? new Color(230f / 255f, 117f / 255f, 15f / 255f) : new Color(194f / 255f, 142f / 255f, 0f / 255f);
            m_missionText[i].text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString(TMonoSingleton<MissionManager>.Instance.GetMissionText()[i]);
            m_missionText[i].font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont(TMonoSingleton<MissionManager>.Instance.GetMissionText()[i]);
            //스프라이트 추가
            m_missionIcons[i].sprite = TMonoSingleton<MissionManager>.Instance.GetSprite(i);
        }

        // lobby title : mission
        m_lbMission.text = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetString("ui.mission");
        m_lbMission.font = TMonoSingleton<DataManager>.Instance.stringBagStorage.GetFont("ui.mission");
    }
}
