using UnityEngine;

/// <summary>
/// Base of StageObject; its Start does nothing.
/// </summary>
public class StageBase : MonoBehaviour
{
	// Use this for initialization
    void Start () {
	
	}	
}
