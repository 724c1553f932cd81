/*
 * Moves a projectile along a quadratic Bezier arc from Attacker to Target's hit point, both fixed
 * once in Start. It then destroys itself and either plays a test effect or reports a hit to
 * BattleMgr.
 */
using UnityEngine;

public class MoveMissile : MonoBehaviour
{
    public FSMObject Attacker;
    public FSMObject Target; // 적

    private Vector3 start;      //시작 위치.
    private Vector3 end;        //끝 위치.

    private const float MAX_LEN = 15.0f;
    private float MemTimeComplete;
    private float MemLen;

    public float Height = 10.0f;

    public float Speed = 0.1f; // 발사속도

    public float HCenter = 0.5f; // 센터지점 조절

    public bool IsTest = false;

    // Use this for initialization
    private void Start()
    {
        start = Attacker.transform.position;
        end = Target.DummyHit.position;

        start.z = 0.0f;
        end.z = 0.0f;

        MemLen = (start - end).magnitude / MAX_LEN;
    }

    // Update is called once per frame
    private void Update()
    {
        Vector3 half = (start + end) * HCenter;
        // Arc height also scales with distance through MemLen.
        half += new Vector3(0f, Height * MemLen, 0f);
        // Advancing by Speed / MemLen per second makes flight time grow with distance: 15 units at
        // Speed 0.1 takes 10 seconds, and 30 units takes 20.
        MemTimeComplete += Time.deltaTime * Speed / MemLen;
        transform.position = BezierCurve(start, half, end, MemTimeComplete);
        var target = BezierCurve(start, half, end, MemTimeComplete + 0.01f);
        transform.LookAt(target);

        if (MemTimeComplete >= 1.0f)
        {
            EndMove();
        }
    }

    private void EndMove()
    {
        // Destroy takes effect at the end of the frame, so the lines below still run.
        Destroy(gameObject);

        if (IsTest)
        {
            DBEffect dbEffect = DBMgr.Instance.Get<DBEffect>(1);
            EffectMgr.Instance.Play(dbEffect.Name, Target.DummyHit.gameObject, Target.CreateScale, true);
        }
        else
        {
            BattleMgr.Instance.UpdateAction(ObjectState.Hit, Attacker, 1, Attacker.ObjState);
        }
    }

    public Vector3 BezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        float val = 1.0f - t;
        return val * val * p0 + 2.0f * t * val * p1 + t * t * p2;
    }
}
