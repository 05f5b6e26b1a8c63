/*
 * Private, parameterless handlers, the form Unity animation events call by name, that forward
 * moments in UI animations to the game and UI managers. startReadyGo hides input and pauses the
 * game. endReadyGo reverses this: it sets the character and any boss to idle and resumes play. It
 * turns input back on only when the user has at least one cleared tutorial phase, then closes the
 * standby and mission popups.
 */
using UnityEngine;

using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class UIAniEvent : MonoBehaviour {

    private void endContinueAni()
    {
        TMonoSingleton<UIManager>.Instance.uiPopUpContinue.OnClickGoResult();
    }

    private void endReadyGo()
    {     
        TMonoSingleton<GameManager>.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kIdle);
        TMonoSingleton<GameManager>.Instance.Resume();
        if (TMonoSingleton<GameManager>.Instance.IsBossBattle())
        {
            if (TMonoSingleton<GameManager>.Instance.gameWorld.GetBoss != null)
            {
                TMonoSingleton<GameManager>.Instance.gameWorld.GetBoss.StateController.ChangeState(BossState.kIdle);
            }
                
        }
        // With no cleared tutorial phases, the game is resumed but IsGaming and input are left as
        // they were.
        if (TMonoSingleton<UserManager>.Instance.ClearedTutorialPhase.Count != 0)
        {
            TMonoSingleton<GameManager>.Instance.gameWorld.IsGaming = true;
            TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.SetActive(true);
        }
        TMonoSingleton<UIManager>.Instance.uiStanby.Close();
        TMonoSingleton<UIManager>.Instance.UIPopUpMission.Close();
    }

    private void startReadyGo()
    {
        TMonoSingleton<GameManager>.Instance.gameWorld.GetInputSystem.gameObject.SetActive(false);
        TMonoSingleton<GameManager>.Instance.Pause();
    }
    
    private void menuAniEnd()
    {
        TMonoSingleton<UIManager>.Instance.uiMenu.OpenCenter();
    }
    

    private void menuStartEnd()
    {
    }

    private void saveSharePicture()
    {
        // The save is started as a coroutine on this component, so it runs only while this object
        // is active.
        StartCoroutine(TMonoSingleton<UserBossManager>.Instance.SaveSharePicture());
    }
}
