using UnityEngine;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using SmartLocalization;
using PelbeLor.Library.Unity;

namespace PelbeLor.Library
{
public class SceneSplash : MonoBehaviour
{
	// -0. for 1136 size
	public UITexture[] Logo;
	public float SplashDelay = 2f;
	public float FadeOutDelay = 1.75f;
    #region 내 변수
    private bool isDRABEROLogoDone = false;
    private bool isDPLogoDone = false;

    private UITexture logo;
    private float m_updateTime;

    private bool isGoogleSplash = false;

    public Camera m_uiCamera;

    private Vector2 defaultResolution = new Vector2(640, 1136);
    private float defaultSize = 1;
    #endregion
    #region 내 함수

    private void Awake()
    {
        autoSetResolution();

        //업데이트 타임 초기화
        m_updateTime = 0.0f;

        //최대한 비율을 맞춤.
        float screenOffsetWidth = Screen.width;
        float screenOffsetHeight = Screen.height;

        //for UISize
        foreach (UITexture logoTexture in Logo)
        {
            screenOffsetWidth = Screen.width;
            screenOffsetHeight = Screen.height;
            if (Application.platform == RuntimePlatform.IPhonePlayer)
            {
                screenOffsetHeight = logoTexture.height * screenOffsetWidth / logoTexture.width;
            }
            else
            {
                if (screenOffsetWidth / logoTexture.width > screenOffsetHeight / logoTexture.height)
                {
                    //가로기준 => 세로 결정
                    screenOffsetHeight = logoTexture.height * screenOffsetWidth / logoTexture.width;
                }
                else
                {
                    //세로기준 => 가로 결정
                    screenOffsetWidth = logoTexture.width * screenOffsetHeight / logoTexture.height;
                }
            }
            logoTexture.SetRect(-screenOffsetWidth / 2, -screenOffsetHeight / 2, screenOffsetWidth, screenOffsetHeight);
        }

        //맨 처음 Logo를 최고 우선 순위로
        logo = Logo[0];

        StartCoroutine("ApplicationDefaultSettingRoutine");
    }
    #region AutoResolution
    /// <summary>
    /// Setting 해상도에 맞춰 최적화를 시켜주는 함수
    /// </summary>
    public void autoSetResolution()
    {
        //현재기기의 해상도 비율계산
        float screenHeight = Screen.height;  // 세로 해상도 가져오기
        float screenWidth = Screen.width; // 가로 해상도 가져오기
        float screenSize = screenHeight / screenWidth; // 동적으로 가져온 해상도 비율

        //사이즈까지 스크린으로 동적할당을 해줄경우 사이즈를 불러온 스크린비율로 사이즈 값을 나눠줌
        float targetSize = defaultResolution.y / defaultResolution.x;

        //카메라가 지정되지 않았다면 UI Root 아래의 Camera를 찾아서 사용.
        if (m_uiCamera == null)
        {
            m_uiCamera = GameObject.Find("UI Root").transform.Find("Camera").GetComponent<Camera>();
        }

        if(screenSize > targetSize)
        {
            m_uiCamera.orthographicSize = defaultSize / targetSize * screenSize;
        }
        else
        {
            m_uiCamera.orthographicSize = defaultSize;
        }
    }
    #endregion

    IEnumerator ApplicationDefaultSettingRoutine()
    {
        //7월16일 기준 영상 크기가 1280*720에 맞춰서 나온다고봐야 함.

        yield return StartCoroutine(PlayMovie());

        isGoogleSplash = true;

        yield return null;
    }

    IEnumerator PlayMovie()
    {
        yield return Handheld.PlayFullScreenMovie("googleplay_splash_4_portrait.mp4", Color.white, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);

#if UNITY_IOS && !UNITY_EDITOR
    yield return Handheld.PlayFullScreenMovie("iOS_Splash_portrait.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.AspectFit);
#endif
    }

    private void Update()
    {
        if (!isGoogleSplash)
        {
            return;
        }

        logo.enabled = true;

        //Logo 2개(DRABERO,DP)가 다 작동 하고 있다면
        if (isDRABEROLogoDone && isDPLogoDone)
        {
            //로디드 씬 삭제
            Destroy(GameObject.Find("LogoScene"));
            //intro 오브젝트 출력
            GameObject.Find("IntroScene").transform.Find("opening").gameObject.SetActive(true);

            isGoogleSplash = false;
        }
        //DRABERO
        else if (logo.color.a <= 0 && !isDRABEROLogoDone)
        {
            isDRABEROLogoDone = true;

            //업데이트 타임 다시 설정.
            m_updateTime = 0.0f;

            //로고를 잠깐 바꿔줌.
            logo = Logo[1];
            logo.enabled = true;

        }
        //DP
        else if (logo.color.a <= 0 && !isDPLogoDone)
        {
            isDPLogoDone = true;
        }
        else
        {
            m_updateTime += Time.deltaTime;
            // (FadeOutDelay * 1000) 애니메이션이 시작할 시간 설정.
            // SplashDelay - m_updateTime = 시간
            // m_updateTime가 SplashDelay에 가까워질수록 = SplashDelay - m_updateTime 0에 수렴. 애니메이션 작동 X
            // m_updateTime가 FadeOutDelay에 가까워질수록 = SplashDelay - m_updateTime 1에 수렴. 애니메이션 작동.

            // 애니메이션 시간 (SplashDelay - FadeOutDelay) 1초

            if (FadeOutDelay < m_updateTime)
            {
                SetAlpha((SplashDelay - m_updateTime) * (1 / (SplashDelay - FadeOutDelay)));
            }

            return;
        }
    }

    void SetAlpha(float a)
    {
        //색깔은 여전히 검은 색이나 투명도는 그대로
        Color color = logo.color;
        color.a = a;
        logo.color = color;
    }
    #endregion
}
}
