/*
 * Places and shows a claw, forwards trigger contacts to an IEffect on the touched collider's
 * grandparent, and when hidden with a count of three or more awards the combo score.
 */
using UnityEngine;
using PelbeLor.Library.Unity;

public class Claw : MonoBehaviour
{
  TrailRenderer m_trailRenderer;

	public void Initialize()
  {
    m_trailRenderer = GetComponent<TrailRenderer>();
    m_trailRenderer.sortingOrder = 50;
    GetComponent<Collider2D>().enabled = true;
    InActive(0);
  }

  public void SetPos(Vector3 pos)
  {
    transform.position = pos;
    gameObject.SetActive(true); 
  }

  public void InActive(int _count)
	{
    gameObject.SetActive(false);

    // Counts below three only hide the claw; the Hit mission keeps the highest count seen, not the
    // latest.
    if (_count >= 3)
    {
      int score = DataManager.Instance.gameDataStorage.GetGameData(1).SalmonComboScore;
      GameManager.Instance.gameWorld.AddScore(score);

      // 연속 처치 이펙트
      GameManager.Instance.gameWorld.GetEffectCreateBox.PopTextComboEffect(_count);

			if(_count > GameManager.Instance.gameWorld.MissionCountDict[MissionType.Hit])
			{
				GameManager.Instance.gameWorld.MissionCountDict[MissionType.Hit] = _count;
			}
    }
  }

  public void SetClawColor(Color color)
  {
    m_trailRenderer.material.SetColor("_TintColor", color);
  }

  void OnTriggerEnter2D(Collider2D collider)
  {
    // This expects the collider to sit two levels below the object that holds the IEffect.
    IEffect effect = collider.transform.parent.parent.GetComponent<IEffect>();

    effect.DoEffect(collider);
  }
}
