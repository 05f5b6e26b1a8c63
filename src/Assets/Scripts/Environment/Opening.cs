using PelbeLor.Library;
using PelbeLor.Library.Unity;
using UnityEngine;

public class Opening : MonoBehaviour {

    private void Awake()
    {
        TMonoSingleton<SoundManager>.Instance.PlaySound(SoundType.kBgmMain, true);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0))
        {
            skipScene();
        }
    }

    private const string nextSceneName = "Loading";


    private void skipScene()
    {
        GameObject.Find("LoadingScene").transform.Find("NewSet").gameObject.SetActive(true);
        Destroy(GameObject.Find("IntroScene"));
    }
}
#if UNITY_EDITOR
[ExecuteInEditMode]
#endif

public class PaticleSystemScaler : MonoBehaviour
{
    void Update()
    {
        GetComponent<ParticleSystem>().startSize = transform.lossyScale.magnitude;
    }
}
