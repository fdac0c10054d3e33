/*
 * Base behaviour for enemies. Each frame, Update runs OnPreUpdate, DoAction and SetAnimation in
 * that order, and all three are empty virtual hooks for subclasses. Awake caches the transform and
 * the first Animation on the object or its children. Start only waits until the stage has a main
 * character. GetBelongToRoom finds the room the enemy stands in by raycasting against the room
 * layer.
 */
using System.Collections;
using UnityEngine;

public class Enemy : MonoBehaviour {
    protected CharacterController controller;  // 角色控制器
    protected float moveHorizentalDir;         // 水平
    protected float moveVerticalDir;           // 垂直
    protected Transform myTransform;           // 缓存
    protected Animation myAnimation;           

    //移动预留入口
    protected float moveSpeed = 14;
    protected Vector3 directionVector = Vector3.zero;

    protected Room previousRoom = null;
    protected Room oldRoom = null;

    protected Room nextRoom = null;
    private FXFactory _fxFactory = null;
    /// <summary>
    /// Looked up by name on first use and then cached; while no FXFactory object exists, it returns
    /// null and searches again on the next access.
    /// </summary>
    protected FXFactory fxFactory {
        get {
            if (_fxFactory == null) {
                GameObject factory = GameObject.Find("FXFactory");
                if (factory != null) _fxFactory = factory.GetComponent<FXFactory>();
            }

            return _fxFactory;
        }
    }
    protected void Awake() {        
        myTransform = transform;
        myAnimation = myTransform.GetComponentInChildren<Animation>();
    }

    protected IEnumerator Start() {
        GameContext gc = GameContext.GetInstance;

        // Yields one frame per pass; once a main character exists, the coroutine simply ends.
        while (gc.stage.mainCharacter == null) {
            yield return 0;
        }

    }
    protected void Update() {
        OnPreUpdate(Time.deltaTime);
        DoAction();
        SetAnimation();
    }

    protected virtual void OnControllerColliderHit(ControllerColliderHit hit) { }

    protected virtual void OnPreUpdate(float deltaTime) { }

    protected virtual void DoAction() { }

    protected virtual void SetAnimation() { }

    /// <summary>
    /// 攻击移动
    /// </summary>
    protected virtual void Attack() { }

    /// <summary>
    /// 睡眠移动
    /// </summary>
    protected virtual void Sleep() { }

    protected virtual void Movement(float direction = 0f) { }

    /// <summary>
    /// 移动中应该在这里计算敌人的当前房间
    /// </summary>
    protected virtual void Move() { }

    public Room GetBelongToRoom() {      
        Vector3 direction = new Vector3(0, 0, 1);        
        Vector3 shootFrom = myTransform.position;
        // The origin sits 5 above the enemy and 10 behind it on z.
        shootFrom.y += 5;     //! Why 这样射线才起作用
        shootFrom.z -= 10;
        Ray ray = new Ray(shootFrom, direction);
        RaycastHit hit = new RaycastHit();
        Room room = null;
        // The ray goes along +z for 15 units, so from that origin it covers 10 behind to 5 ahead
        // of the enemy; only the "room" layer is tested and the first hit decides.
        if (Physics.Raycast(ray, out hit, 5 * 3, 1 << (LayerMask.NameToLayer("room")))) {
            room = hit.transform.GetComponent<Room>();
        }

        // Null when nothing is hit or the hit object has no Room; the ray is logged and drawn for
        // debugging.
        if (room == null) {
            Debug.Log(" ----  GetBelongToRoom(), cannot find Room, Ray = " + ray);
            Debug.DrawRay(ray.origin, ray.direction);
        }

        return room;
    }
}
