/*
 * Pooled smash effect placed at a point with a random Z spin; the pool reuses it once its object
 * is inactive.
 */
using UnityEngine;
using PelbeLor.Library;
public class SmashEffect : MonoBehaviour  , IObjectPool{

	public void Initialize(Vector3 pos)
	{
		float	rotateZValue = Random.Range(0,360);
		transform.rotation = Quaternion.Euler(new Vector3(0,0,rotateZValue));
		transform.position =pos;
	}


	public bool isReusable()
	{
		return !gameObject.activeSelf;
	}
}
