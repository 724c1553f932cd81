// Stand-in for Puppet2D's Puppet2D_GlobalControl: the rig's control script; flip (mirroring the rig) is only kept.
using UnityEngine;

public class Puppet2D_GlobalControl : MonoBehaviour
{
    public bool flip;
}
