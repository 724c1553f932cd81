/*
 * Flies a gold icon along a quadratic Bezier arc, then spins it and sends it to the UI gold
 * counter, crediting gold when it arrives. Initialize sets the path and enables Update, which
 * advances the curve parameter each frame. When the parameter reaches 1, EndMove chains a spin
 * tween and a move tween. The move tween's completion deactivates the object, resets its state and
 * adds the gold.
 */
using System;

using UnityEngine;

public class GoldMove : MonoBehaviour
{
    private Vector3 start;      //시작 위치.
    private Vector3 end;        //끝 위치.

    private const float MAX_LEN = 15.0f;
    private float MemTimeComplete;
    private float MemLen;

    private bool IsInit;
    private bool move_end;
    private bool IsBox;

    private UIPanel m_Panel;

    public float Height = 60.0f;

    private float Speed = 1.0f;

    private float HCenter = 0.5f;

    private void Awake()
    {
        m_Panel = gameObject.GetComponent<UIPanel>();
    }

    // Use this for initialization
    private void Start()
    {
    }

    public void Initialize(Vector3 startPos, Vector3 endPos, float height, float speed, bool isBox = false)
    {
        start = startPos;
        end = endPos;

        Height = height;

        start.z = 0.0f;
        end.z = 0.0f;

        Speed = speed;

        // Distance measured in units of 15, used to scale the arc height; a 30-unit flight gives
        // 2.
        MemLen = (start - end).magnitude / MAX_LEN;

        m_Panel.alpha = 1.0f;

        IsInit = true;
        move_end = false;
        IsBox = isBox;
    }

    private void OnDisable()
    {
        IsInit = false;
    }

    private void Update()
    {
        if (!IsInit)
        {
            return;
        }

        if (move_end)
        {
            return;
        }

        // The control point is the midpoint raised by Height * MemLen. With Height 60 and MemLen 2
        // it sits 120 above the midpoint, and the curve peaks at half that, 60 above, at t = 0.5.
        Vector3 half = (start + end) * HCenter;

        half += new Vector3(0f, Height * MemLen, 0f);

        // The parameter grows by Speed per second whatever the distance, so every flight lasts 1 /
        // Speed seconds.
        MemTimeComplete += Time.deltaTime * Speed;

        transform.position = BezierCurve(start, half, end, MemTimeComplete);
        var target = BezierCurve(start, half, end, MemTimeComplete + 0.01f);
        transform.LookAt(target);

        if (MemTimeComplete >= 1.0f)
        {
            // move_end stops Update from starting EndMove again while its tweens are running.
            move_end = true;
            EndMove();
        }
    }

    private void EndMove()
    {
        Action<float> tween = (value) =>
        {
            gameObject.transform.eulerAngles = new Vector3(0f, value, 0f);
        };

        float ShowTime = 0.7f;

        LeanTween.value(gameObject, tween, gameObject.transform.eulerAngles.y,
                        gameObject.transform.eulerAngles.y + 540.0f, ShowTime).setOnComplete(() =>
                        {
                            float move_time = 0.22f;

                            LeanTween.move(gameObject, UIMgr.Instance.GoldAttachObj.transform.position, move_time).setOnComplete(() =>
                            {
                                gameObject.SetActive(false);
                                IsInit = false;
                                move_end = false;
                                // Reset here so the next Initialize starts the curve at t = 0.
                                MemTimeComplete = 0f;

                                // Box pickups credit a tenth of AllQuestGold; all others credit
                                // the current stage's enemy gold.
                                if (IsBox)
                                {
                                    BigInteger gold = PlayerMgr.Instance.AllQuestGold / (BigInteger)10;
                                    PlayerMgr.Instance.SetGold(GoodsType.Gold, SpendType.Plus, gold);
                                }
                                else
                                {
                                    PlayerMgr.Instance.SetGold(GoodsType.Gold, SpendType.Plus, StageMgr.Instance.NowStageEnemyGold);
                                }
                            });
                        });
    }

    public Vector3 BezierCurve(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        // Standard quadratic Bezier. A t above 1, which can occur on the last frame, extrapolates
        // slightly past p2.
        float val = 1.0f - t;
        return val * val * p0 + 2.0f * t * val * p1 + t * t * p2;
    }
}
