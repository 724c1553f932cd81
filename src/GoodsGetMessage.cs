using UnityEngine;

/// <summary>
/// Carries no behaviour of its own.
/// </summary>
public class GoodsGetMessage : MonoBehaviour
{
    // Use this for initialization
    private void Start()
    {
    }
}
