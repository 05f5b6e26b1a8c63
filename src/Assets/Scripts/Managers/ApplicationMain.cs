/*
 * On Awake, sets a Mono environment variable, creates fourteen manager singletons in a fixed
 * order, then starts loading through LoadingManager.
 */
using UnityEngine;
using PelbeLor;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class ApplicationMain : MonoBehaviour
{
    void Awake()
    {
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
        //------------------------------------------------- Build : Managers
        TMonoSingleton<SystemManager>.Create();
        TMonoSingleton<DRABEROAdManager>.Create();
        TMonoSingleton<UserManager>.Create();        
        TMonoSingleton<UpdateManager>.Create();        
        TMonoSingleton<ProcessManager>.Create();
        TMonoSingleton<OptionManager>.Create();
        TMonoSingleton<ResourceManager>.Create();
        TMonoSingleton<DataManager>.Create();
        TMonoSingleton<SoundManager>.Create();
        TMonoSingleton<DraberoNativeManager>.Create();
        TMonoSingleton<BoostManager>.Create();
        TMonoSingleton<MissionManager>.Create();
        TMonoSingleton<UserBossManager>.Create();    
        TMonoSingleton<LoadingManager>.Create();

        // Load runs only after every Create call, so every manager exists when loading starts.
        TMonoSingleton<LoadingManager>.Instance.Load();
    }
}
