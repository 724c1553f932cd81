using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Plays the battle and UI effects. Each effect is a copy of the prefab ResourcesMgr loads for its
/// name (ResourcesType.Effect). How long it lives is up to the parts its prefab carries
/// (EffectDelete, ParticleTime), except a stun, which lasts the stun's duration, and a projectile,
/// which its MoveMissile removes on arrival. Clear removes every effect made here that is still
/// alive.
/// </summary>
public class EffectMgr : UnitySingleTon<EffectMgr>
{
    private List<GameObject> m_Effects;

    public void Initialize()
    {
        m_Effects = new List<GameObject>();
    }

    public void Clear()
    {
        for (int i = 0; i < m_Effects.Count; i++)
        {
            if (m_Effects[i] != null)
                Destroy(m_Effects[i]);
        }
        m_Effects.Clear();
    }

    /// <summary>
    /// Places the effect at parent's position at the given world scale. With flag it is attached
    /// to parent and moves with the unit; without it, it stays where it was placed.
    /// </summary>
    public void Play(string effectName, GameObject parent, Vector3 scale, bool flag = false)
    {
        GameObject effect = Create(effectName);
        effect.transform.position = parent.transform.position;
        effect.transform.localScale = scale;

        // Assigning parent keeps the world position and scale set above.
        if (flag)
            effect.transform.parent = parent.transform;
    }

    /// <summary>
    /// Attached to parent (the unit's hp dummy) for duration seconds of real time, the clock that
    /// moves PlayerMgr.GameTime, which the stun itself runs on.
    /// </summary>
    public void Stun(string effectName, GameObject parent, Vector3 scale, float duration)
    {
        GameObject effect = Create(effectName);
        effect.transform.position = parent.transform.position;
        effect.transform.localScale = scale;
        effect.transform.parent = parent.transform;

        EffectDelete delete = Part<EffectDelete>(effect);
        delete.DeleteTime = duration;
        delete.IsRealTime = true;
    }

    /// <summary>
    /// Puts the effect under a UI widget, at its centre and the widget's scale.
    /// </summary>
    public GameObject UIPlay(string effectName, GameObject parent)
    {
        GameObject effect = Create(effectName);
        effect.transform.parent = parent.transform;
        effect.transform.localPosition = Vector3.zero;
        effect.transform.localScale = Vector3.one;
        return effect;
    }

    /// <summary>
    /// Arrow and Projection both fly from the sender to the target's hit dummy at the sender's
    /// scale; they differ only in their prefabs' MoveMissile settings (arc height, speed).
    /// </summary>
    public void ArrowPlay(string effectName, FSMObject from, FSMObject target, Vector3 scale, bool flag = false)
    {
        Shoot(effectName, from, target, scale, flag);
    }

    public void ProjectionPlay(string effectName, FSMObject from, FSMObject target, Vector3 scale, bool flag = false)
    {
        Shoot(effectName, from, target, scale, flag);
    }

    /// <summary>
    /// Placed on the ground under the target at its scale. Enemy units are drawn mirrored, so an
    /// enemy's ground effect is mirrored too.
    /// </summary>
    public void GroundPlay(string effectName, FSMObject target, ObjectTeam team)
    {
        GameObject effect = Create(effectName);
        effect.transform.position = target.DummyShadow.position;

        Vector3 scale = target.CreateScale;
        if (team == ObjectTeam.Enemy)
            scale.x = -scale.x;
        effect.transform.localScale = scale;
    }

    /// <summary>
    /// Attached to target (the attacker's e1 dummy), turned by angleY around the vertical axis.
    /// </summary>
    public void AttachPlay(string effectName, GameObject target, float angleY)
    {
        GameObject effect = Create(effectName);
        effect.transform.position = target.transform.position;
        effect.transform.localEulerAngles = new Vector3(0f, angleY, 0f);
        effect.transform.parent = target.transform;
    }

    /// <summary>
    /// On arrival MoveMissile raises the hit for the sender, or with flag (its IsTest) plays the
    /// test hit effect on the target.
    /// </summary>
    private void Shoot(string effectName, FSMObject from, FSMObject target, Vector3 scale, bool flag)
    {
        GameObject effect = Create(effectName);
        effect.transform.position = from.transform.position;
        effect.transform.localScale = scale;

        MoveMissile missile = Part<MoveMissile>(effect);
        missile.Attacker = from;
        missile.Target = target;
        missile.IsTest = flag;
    }

    private GameObject Create(string effectName)
    {
        GameObject effect = Instantiate(UnitySingleTon<ResourcesMgr>.Instance.GetObject(effectName, ResourcesType.Effect)) as GameObject;

        // Effects that have already gone are dropped so the list does not grow during a stage.
        m_Effects.RemoveAll(e => e == null);
        m_Effects.Add(effect);
        return effect;
    }

    /// <summary>
    /// The prefab's own part if it carries one, else a new one.
    /// </summary>
    private T Part<T>(GameObject effect) where T : Component
    {
        T part = effect.GetComponent<T>();
        if (part == null)
            part = effect.AddComponent<T>();
        return part;
    }
}
