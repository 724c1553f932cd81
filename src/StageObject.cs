/*
 * Declares a StageBase subclass that adds no members of its own.
 */
using UnityEngine;

public class StageObject : StageBase
{
}
