/*
 * Pooled object for a bomb death: Destroy hides it and moves the character into the lose state,
 * and it is reusable whenever inactive.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;

public class DeadBomb : MonoBehaviour
                      , IObjectPool
{
    public void Initialize()
    {
        transform.position = new Vector3(0, 0, 0);
    }

    public void Destroy()
    {
        gameObject.SetActive(false);
        GameManager.Instance.gameWorld.character.StateController.ChangeState(CharacterState.kLose, false);
    }

    #region IObejectPool

    public bool isReusable()
    {
        return !gameObject.activeSelf;
    }

    #endregion
}
