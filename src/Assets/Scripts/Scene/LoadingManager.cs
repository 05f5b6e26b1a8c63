/*
 * Singleton that builds and runs the game scene's startup batch. Five prefabs are queued for
 * loading, then the same five for instantiation, then three managers for preloading, while five
 * other managers are created at once. ProcessManager runs the batch and calls onLoadFinish, which
 * sets IsFinish and removes the five prefabs from ResourceManager. GetProgress reports the batch
 * position for a loading bar and works only after Load has run.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class LoadingManager : TMonoSingleton<LoadingManager>
{
    public bool IsFinish { get { return m_isFinish; } }

	private bool m_isFinish;
	private BatchProcessSet m_processes;

	public override void Initialize()
	{
		m_isFinish = false;
	}

	public override void Destroy(){}

    public void Load()
    {
        m_processes = new BatchProcessFrameDelaySet();

        m_processes.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/UIEffect"));
        m_processes.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/GameWorld"));
        m_processes.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/Main UI"));
        m_processes.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/NewBackground"));
        m_processes.AddProcess(new ResourceLoadProcess("Prefabs/GameScene/PopUp UI"));

        // These are added after the load steps for the same paths, so each prefab is queued for
        // loading before it is queued for instantiation.
        m_processes.AddProcess(new InstantiateProcess("Prefabs/GameScene/UIEffect", true));
        m_processes.AddProcess(new InstantiateProcess("Prefabs/GameScene/GameWorld", true));
        m_processes.AddProcess(new InstantiateProcess("Prefabs/GameScene/Main UI", true));
        m_processes.AddProcess(new InstantiateProcess("Prefabs/GameScene/NewBackground", true));
        m_processes.AddProcess(new InstantiateProcess("Prefabs/GameScene/PopUp UI", true));   

        m_processes.AddProcess(new PreloadProcess(GameManager.Create()));
        m_processes.AddProcess(new PreloadProcess(CostumeManager.Create()));
        m_processes.AddProcess(new PreloadProcess(UIManager.Create()));     

        // These managers are created immediately, outside the batch, so they exist before
        // StartProcess is called.
        TutorialManager.Create();  
        GachaManager.Create();
        BingoManager.Create();
        BuffManager.Create();
        GameStatManager.Create();

        Application.targetFrameRate = 60;

        TMonoSingleton<ProcessManager>.Instance.StartProcess(m_processes, onLoadFinish);  
    }

	void onLoadFinish()
    {
		m_isFinish = true;

        // Once the batch completes, the five prefab paths are released from the ResourceManager.
        TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/UIEffect");
        TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/GameWorld");
        TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/Main UI");
        TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/NewBackground");
        TMonoSingleton<ResourceManager>.Instance.RemoveResource("Prefabs/GameScene/PopUp UI");
    }

    public float GetProgress()
    {
        // Divides CurrentIndex by the 13 queued processes, e.g. CurrentIndex 6 gives about 0.46.
        // Needs Load to have created m_processes first.
        return (float)m_processes.CurrentIndex / (float)m_processes.Count;
    }
}
