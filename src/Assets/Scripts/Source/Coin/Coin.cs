/*
 * Pooled coin effect: ResetValues throws the coin with a random size, spin, position and impulse.
 * Update deactivates it once it falls below y = -6, and isReusable reports any inactive coin as
 * free to reuse.
 */
using UnityEngine;
using PelbeLor.Library;
using PelbeLor.Library.Unity;
using PelbeLor.Library.GoogleServices;
using System;

public class Coin : MonoBehaviour, IObjectPool
{
	private Rigidbody2D m_coinRigid;

	void Update()
	{
		if(transform.position.y < -6)
			gameObject.SetActive(false);
	}

	/// <summary>
	/// Must run before ResetValues, because ResetValues pushes m_coinRigid.
	/// </summary>
	public void InitRigidbody()
	{
		m_coinRigid = transform.GetComponent<Rigidbody2D>();
	}
	 
	public void Disable()
	{
		gameObject.SetActive(false);
	}

	public bool isReusable()
	{
		return !gameObject.activeSelf;
	}

	public void ResetValues(bool isBossEffect)
	{
		// Integer Range excludes its upper bound, so the scale runs from 0.4 to 0.799; for
		// example, a roll of 650 gives 0.65.
		float size = UnityEngine.Random.Range(400,800) * 0.001f;		
		transform.localRotation = Quaternion.Euler(new Vector3(0, 0, UnityEngine.Random.Range(0, 180)));
		transform.localScale = new Vector3(size, size, 1);
		
		// The boss variant starts higher and scatters both ways. The normal variant starts near y
		// = -3 to -2.1 and is pushed upward by 300 to 499.
		if(isBossEffect)
		{
			transform.position = new Vector3(UnityEngine.Random.Range(-10, 10) * 0.1f, UnityEngine.Random.Range(-5, 25) * 0.1f, 0);
			m_coinRigid.AddForce(new Vector2(UnityEngine.Random.Range(-300, 300) * 1f, UnityEngine.Random.Range(-50, 400) * 1f));
		}
		else
		{
			transform.position = new Vector3(UnityEngine.Random.Range(-10, 10) * 0.1f, UnityEngine.Random.Range(-30, -20) * 0.1f, 0); 
			m_coinRigid.AddForce(new Vector2(UnityEngine.Random.Range(-100, 100) * 1f, UnityEngine.Random.Range(300, 500) * 1f));
		}
	}
}
