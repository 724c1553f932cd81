/*
 * Moves StartObject to EndObject's position over one second, then destroys this GameObject; it
 * does nothing if either is unset.
 */
using UnityEngine;

public class EffectShoot : MonoBehaviour
{
	public GameObject StartObject;
	public GameObject EndObject;

	private void Start()
	{
		if (StartObject == null)
			return;

		if (EndObject == null)
			return;

		LeanTween.move(StartObject, EndObject.transform.position, 1f).setOnComplete(() =>
			{
				Destroy(gameObject);
			});
	}
}
