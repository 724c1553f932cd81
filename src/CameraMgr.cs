/*
 * Keeps the battle camera following the front of the fight along x, and keeps the stage map sprite
 * in step with it. Initialize must run first: it fills the camera fields and wires the drag
 * events. Update then works only in the game scene while State is true. A user drag cancels any
 * follow tween, and isDrag, set by the drag handlers, stops Update from moving the camera until
 * the release tween ends.
 */
using UnityEngine;
using System.Linq;
using System;

public sealed class CameraMgr : UnitySingleTon<CameraMgr>
{
    public Camera BackUICamera;
    public Camera BattleUICamera;
    public Camera BackGroundUICamera;
    public Camera EffectCamera;
    public Camera FadeCamera;
    
    public UIDraggableCamera DraggableCamera;
    
    public bool State;

    bool isDrag;

    public void Initialize()
    {
        UIDragCamera dragcamera = GameObject.Find("Drag Collider").GetComponent<UIDragCamera>();
        UIEventListener.Get(dragcamera.gameObject).onDragStart = OnDragStart;
        UIEventListener.Get(dragcamera.gameObject).onDrag = OnDrag;
        UIEventListener.Get(dragcamera.gameObject).onDragEnd = OnDragEnd;

        GameObject mainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        Camera c = mainCamera.GetComponent<Camera>();
        BattleUICamera = c;
        DraggableCamera = BattleUICamera.GetComponent<UIDraggableCamera>();

        var list = GameObject.FindGameObjectsWithTag("Camera");
        foreach (var p in list)
        {
            Camera cc = p.GetComponent<Camera>();
            // A missing component is only logged, and the null is still assigned below; objects
            // with other names are ignored.
            if(cc == null)
            {
                Debug.LogError("camera is null !");
            }
            switch (p.name)
            {
                case "BackUI Camera": BackUICamera = cc; break;
                case "BackGroundUI Camera": BackGroundUICamera = cc; break;
                case "Effect Camera": EffectCamera = cc; break;
                case "Fade Camera": FadeCamera = cc; break;
                default: break;
            }
        }

    }

    public void Reset()
    {
        State = false;
        isDrag = false;
        // Puts the camera back at x 0 and turns following off until State is set again.
        BattleUICamera.transform.localPosition = new Vector3(0, 2.0f, 0);
    }

    void OnDragStart(GameObject ptr)
    {
        // Cancelling the running follow tween hands the camera to the drag; isDrag then keeps
        // Update from starting new tweens.
        if(LeanTween.isTweening(BattleUICamera.gameObject))
        {
            LeanTween.cancel(BattleUICamera.gameObject);
        }
        isDrag = true;
    }

    void OnDrag(GameObject go, Vector2 delta)
    {
    }

    void OnDragEnd(GameObject ptr)
    {
        // isDrag stays true until this 0.3 second ease-out finishes, so Update only syncs the map
        // sprite in the meantime.
        LeanTween.moveLocal(BattleUICamera.gameObject, CalcCameraPos.Pos, 0.3f).setEase(LeanTweenType.easeOutQuad).setOnComplete(() =>
        {
            isDrag = false;
        });
    }

    public struct CalcResult
    {
        public CalcResult(bool isuser, Vector3 pos)
        {
            IsUser = isuser;
            Pos = pos;
        }
        public bool IsUser;
        public Vector3 Pos;
    }

    CalcResult CalcCameraPos
    {
        get
        {
            // Picks the living player unit with the largest world x, skipping units of type None;
            // its local x minus 220 is clamped to 0..445. For example, 500 gives 280, 800 gives
            // 445 and 100 gives 0.
            var player = SingleTon<PlayerMgr>.Instance.PlayerTeamObject.Where(p => p.ObjState != ObjectState.Die && p.Soldier.DB.Type != SoldierType.None).OrderByDescending(p => p.gameObject.transform.position.x).FirstOrDefault();
            if (player != null)
            {
                float x = player.transform.localPosition.x - 220f;
                if (x > 0 && x <= 445)
                {
                    return new CameraMgr.CalcResult(true, new Vector3(x, BattleUICamera.transform.localPosition.y, 0));
                }
                else if (x > 445)
                {
                    return new CameraMgr.CalcResult(true, new Vector3(445, BattleUICamera.transform.localPosition.y, 0));
                }
                else
                {
                    return new CameraMgr.CalcResult(true, new Vector3(0, BattleUICamera.transform.localPosition.y, 0));
                }
            }
            else
            {
                // With no such player unit, the living enemy with the smallest world x is used:
                // its local x minus 354, floored at 0 with no upper bound.
                var e = SingleTon<PlayerMgr>.Instance.EnemyTeamObject.Where(p => p.ObjState != ObjectState.Die && p.Soldier.DB.Type != SoldierType.None).OrderBy(p => p.gameObject.transform.position.x).FirstOrDefault();
                if (e != null)
                {
                    float x = e.transform.localPosition.x - 354f;
                    if (x < 0)
                    {
                        return new CameraMgr.CalcResult(true, new Vector3(0, BattleUICamera.transform.localPosition.y, 0));
                    }
                    else
                    {
                        return new CameraMgr.CalcResult(true, new Vector3(x, BattleUICamera.transform.localPosition.y, 0));
                    }
                }
                else
                {
                    // With neither side alive the target is the origin, y included, unlike the
                    // other branches, which keep the camera's current y.
                    return new CameraMgr.CalcResult(true, new Vector3(0, 0, 0));
                }
                
            }
        }
    }

    public void Update()
    {
        if (UnitySingleTon<SceneMgr>.Instance.NowScene != SceneType.Game)
            return;
        if(State == false)return;
        // While a tween or a drag owns the camera, only the map sprite is moved to match its x.
        if(LeanTween.isTweening(BattleUICamera.gameObject))
        {
            UnitySingleTon<StageMgr>.Instance.MoveMapSprite(BattleUICamera.transform.localPosition.x);
            return;
        }
        else if(isDrag)
        {
            UnitySingleTon<StageMgr>.Instance.MoveMapSprite(BattleUICamera.transform.localPosition.x);
            return;
        }

        CalcResult r = CalcCameraPos;
        Vector3 p = r.Pos - BattleUICamera.transform.localPosition;
        float x = Math.Abs(p.x);

        // A gap under 50 on x snaps straight to the target. A larger gap starts a 0.5 second
        // linear tween, which the check above defers to on later frames. A gap of exactly 0 or 50
        // moves nothing this frame.
        if (x > 0 && x < 50)
        {
            BattleUICamera.transform.localPosition = r.Pos;
        } 
        else if(x > 0 && x > 50)
        {
            LeanTween.moveLocal(BattleUICamera.gameObject, r.Pos, 0.5f).setEase(LeanTweenType.linear);
        }
        UnitySingleTon<StageMgr>.Instance.MoveMapSprite(BattleUICamera.transform.localPosition.x);
    }
}
