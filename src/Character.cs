using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// The hero. She stands in the focus room and, when a room is touched, walks there through an open side
// wall or a door (a locked one only with its key), climbs a ladder, takes the subway or uses the touched
// room object. What she does is a plan of steps that Update plays one after another, each in a
// CharacterState the stage and the UI read: Clear once she has entered the exit, Dead once a wooden doll
// has caught her. The rooms carry her themselves when they slide or rotate (Room.PreMove, RotateStep).
public class Character : MonoBehaviour
{
    const float Speed = 10f, Margin = 2f, IdleTime = 8f, BrowseTime = 3f, GasStepBack = 3f, BlackenDelay = 0.5f;

    public SkinnedMeshRenderer[] renderBody = new SkinnedMeshRenderer[2];
    public SkinnedMeshRenderer[] renderEye = new SkinnedMeshRenderer[2];
    public SkinnedMeshRenderer renderFace;
    public GameObject breathFX;
    public Renderer[] renderLamp = new Renderer[2];
    public Renderer[] renderLampGlass = new Renderer[2];
    public GameObject inappBomb;                    // the military girl's bomb, an InappBomb prefab

    // A key field holds the key's KeyType (0 gold, 1 silver, 2 bronze) once she has it, -1 before
    // (PlayStateManager hides a key whose saved field equals its type).
    public int keyGold = -1, keySilver = -1, keyBronze = -1;
    public bool RemoteGear, ScientistGear, iapRemover, isDummy;

    public CharacterState State { get; private set; }

    readonly Queue<System.Func<bool>> plan = new Queue<System.Func<bool>>();
    System.Func<bool> step;
    Animation anim;
    float idle, footY, heading = 1f;
    bool inGas;

    GameContext gc { get { return GameContext.GetInstance; } }
    Room Here { get { return RoomManager.GetInstance.GetFocusRoom(); } }
    bool Free { get { return State == CharacterState.StandWait || State == CharacterState.Stop || State == CharacterState.Browse || State == CharacterState.LadderMiss; } }

    void Awake()
    {
        anim = GetComponentInChildren<Animation>();
    }

    void Start()
    {
        Room room = Here;
        if (!isDummy && room != null)
            footY = transform.position.y - room.transform.position.y;
    }

    void Update()
    {
        if (isDummy)
            return;
        while (step != null || plan.Count > 0)
        {
            if (step == null)
                step = plan.Dequeue();
            System.Func<bool> running = step;
            if (!running())
                return;
            if (step == running)
                step = null;
            if (step == null && plan.Count == 0)
                Rest();
        }
        Room room = Here;
        if (room != null && (((State == CharacterState.Up || State == CharacterState.Right || State == CharacterState.Down || State == CharacterState.Left) && !room.isMove) ||
                             (State == CharacterState.CompassJump && !room.isRotate)))
            Rest();
        else if ((State == CharacterState.StandWait || State == CharacterState.Stop) && ((idle += Time.deltaTime) >= IdleTime || gc.AnnBrowse))
        {
            gc.AnnBrowse = false;
            Step(CharacterState.Browse, BrowseTime, null);
        }
    }

    // The stage's click on a room (and, when it hit one, on the room object inside it).
    public void TouchRoom(Vector3 point, Room room, GameObject touched = null)
    {
        Room here = Here;
        if (isDummy || here == null || room == null || !(Free || State == CharacterState.Move) ||
            here.isMove || here.isRotate || room.isMove || room.isRotate)
            return;
        ClearPlan();
        int dx = room.positionX - here.positionX, dy = room.positionY - here.positionY, sx = dx > 0 ? 1 : -1;
        RoomObject target = touched != null ? touched.GetComponent<RoomObject>() : null;
        GameObject subway = here.GetRoomObject(RoomObject.ObjectType.Subway);
        if (room == here && target != null && target.GetRoom() == here)
            Use(target);
        else if (dx == 0 && Mathf.Abs(dy) == 1)
            Climb(here, room, dy);
        else if (dy == 0)
        {
            // Along the row, room by room, as far as the walls let her.
            Room from = here;
            for (Room next; from != room; from = next)
            {
                List<Door> doors = new List<Door>();
                next = RoomManager.GetInstance.GetRoom(from.positionX + sx, from.positionY);
                if (next == null || !Passable(from, sx > 0 ? 1 : 3, doors) || !Passable(next, sx > 0 ? 3 : 1, doors))
                    break;
                Cross(from, next, sx, doors);
            }
            if (from != room && subway != null)
            {
                ClearPlan();
                Walk(subway.transform.position.x);
                Then(() =>
                {
                    if (subway.GetComponent<Subway>().TakeInSubway(this, room))
                        gc.GameScore.IncreaseObjectCount();
                });
                return;
            }
            if (from != room)
            {
                Walk(from.transform.position.x + sx * (Room.ROOMWIDTH / 2f - Margin));
                Then(() => gc.Audio.PlaySound("snd_Anne_bumpWall"));
            }
            else
                Walk(Inside(room, point.x));
            Arrive(from);
        }
        else
            Rest();
    }

    // Puts her down in the room at that place at once (subway, cheat) and lets her arrive there.
    public void Teleport(Vector3 position)
    {
        if (!ClearPlan())
            return;
        transform.position = new Vector3(position.x, position.y + footY, transform.position.z);
        Room room = RoomAt(transform.position);
        if (room != Here)
            Enter(room);
        Arrive(room);
    }

    public void StopMove()
    {
        if (State != CharacterState.Move)
            return;
        ClearPlan();
        Rest();
    }

    public void StopAction()
    {
        if (ClearPlan())
            SetState(CharacterState.Stop);
    }

    // Her room is about to slide or turn: she walks to x (its middle) first; the room waits while she is in Move.
    public void TranslocatePosition(float x)
    {
        if (!ClearPlan())
            return;
        SetState(CharacterState.Move);
        Walk(x);
    }

    // She sways with her sliding room ("UP", "RIGHT", ...) until it stops; she is carried the same way when
    // her wall pushes her (isTranslocate).
    public void PlayAnimationInertia(string direction, bool isTranslocate)
    {
        if (ClearPlan())
            SetState((CharacterState)System.Enum.Parse(typeof(CharacterState), direction, true));
    }

    // Her room turns with its compass; she holds on until it has turned.
    public void PlayAnimationCompassStand()
    {
        if (ClearPlan())
            SetState(CharacterState.CompassJump);
    }

    // The scientist's gear: every room that can moves one cell that way, those in front first.
    public void MoveAllRoom(RoomMoveDirection direction)
    {
        List<Room> rooms = new List<Room>(RoomManager.GetInstance._pool.Values);
        rooms.Sort((a, b) => Front(b, direction).CompareTo(Front(a, direction)));
        foreach (Room room in rooms)
            if (room.CheckAvailableMove(direction))
                room.MoveRoomObject(direction);
    }

    // After an undo has put her back: the room she stands in gets the focus.
    public void SetCharacterRoom()
    {
        Room room = RoomAt(transform.position);
        if (room != null)
            room.FocusThisRoom();
    }

    public bool IsGetKey(int keyType)
    {
        return (keyType == 0 ? keyGold : keyType == 1 ? keySilver : keyBronze) == keyType;
    }

    public void ResetIdleTime()
    {
        idle = 0f;
    }

    // Sent by the rooms once they have all slid into place: the stage begins.
    void SetIdleState()
    {
        SetState(CharacterState.StandWait);
    }

    public void LampShaderChange(bool lit)
    {
        foreach (Renderer glass in renderLampGlass)
            if (glass != null)
                glass.material.SetFloat("_blend", lit ? 1f : 0f);
    }

    public void SetLampAnimation(bool show)
    {
        if (ClearPlan())
            SetState(show ? CharacterState.UseLamp : CharacterState.Stop);
    }

    public void EnterPosiongasArea()
    {
        inGas = true;
        if (State != CharacterState.Move)
            return;
        // The gas bars the way: she steps back out of it, no further than the room she stands in allows.
        ClearPlan();
        Room room = RoomAt(transform.position);
        float back = transform.position.x - heading * GasStepBack;
        Walk(room != null ? Inside(room, back) : back);
    }

    public void EscapePosiongasArea()
    {
        inGas = false;
    }

    // A bomb went off in her room: she is blackened.
    public void Explosion()
    {
        Blacken();
        Play("explosion");
    }

    public void SetBlackenAnnDelay()
    {
        Invoke("Blacken", BlackenDelay);
    }

    // A wooden doll has reached her.
    public void AcrossMarionette()
    {
        if (!ClearPlan())
            return;
        Step(CharacterState.Die, 2f, null);
        Step(CharacterState.Dead, 0f, null);
    }

    // The military girl's costume item: a bomb at her feet, which blows the room up by itself.
    public bool UseInappItemBomb()
    {
        if (!Free || InappBomb.IsNowBombing)
            return false;
        Instantiate(inappBomb, new Vector3(transform.position.x, Here.transform.position.y, transform.position.z), Quaternion.identity);
        gc.usedIapItem = IAPItem.Bomb;
        ClearPlan();
        Step(CharacterState.UseInAppItem, 0.5f, null);
        return true;
    }

    // The schoolgirl's costume item: she calls the chosen phone and is taken to it.
    public bool OnUseCostumeEffectCellPhone(Phone phone)
    {
        Room to = phone.GetRoom();
        if (!Free || to == Here)
            return false;
        ClearPlan();
        Step(CharacterState.UseCostumeTeleportStart, 0.6f, null);
        Step(CharacterState.UseCostumeTeleport, 0.4f, () => MoveTo(to, phone.transform.position.x));
        Step(CharacterState.UseCostumeTeleportEnd, 0.6f, null);
        Arrive(to);
        return true;
    }

    public void ChangeLayersRecursively(Transform root, string layerName)
    {
        root.gameObject.layer = LayerMask.NameToLayer(layerName);
        foreach (Transform child in root)
            ChangeLayersRecursively(child, layerName);
    }

    // While the schoolgirl picks a phone; the stage stops it with StopAllCoroutines.
    IEnumerator PlayPhoneRingLoop()
    {
        while (true)
        {
            Play("phone_ring");
            yield return new WaitForSeconds(1f);
        }
    }

    void Use(RoomObject target)
    {
        Room here = target.GetRoom(), to = here;
        Walk(Inside(here, target.transform.position.x));
        switch (target.GetObjectType())
        {
            case RoomObject.ObjectType.Bomb:
                Step(CharacterState.ExplodeBomb, () => { ((Bomb)target).ExplodeBomb(); gc.AnnBombUse = true; Used(); },
                     () => !Bomb.IsNowBombing);
                Then(() => gc.AnnBombUse = false);
                break;
            case RoomObject.ObjectType.Closet:
                Closet closet = (Closet)target;
                to = closet.GetLinkedRoom();
                Step(CharacterState.ClosetEnter, 0.6f, () => { closet.PlayClosetOpen(); Used(); });
                Step(CharacterState.ClosetFX, 0.6f, () =>
                {
                    Room.isSwap = true;
                    closet.AppearBlind();
                    closet.SwapBooth(this);
                    gc.stage.OnRoomSwapByCloset(here, to);
                    to.FocusThisRoom();
                    gc.stage.OnClearAnnMovement();
                });
                Step(CharacterState.ClosetLeave, 0.6f, () => { closet.PlayClosetClose(); Room.isSwap = false; });
                break;
            case RoomObject.ObjectType.Phone:
                IPhoneAnimtion call = (IPhoneAnimtion)target;
                RoomObject other = target is Phone ? (RoomObject)((Phone)target).GetReceivePhone() : ((CellPhone)target).CallToAnotherCellPhone();
                to = other.GetRoom();
                Step(CharacterState.CallPutUp, 0.6f, () => { call.PlayAnimationPhoneOn(); gc.Audio.PlaySound("snd_Phone_pick"); Used(); });
                Step(CharacterState.CallTeleport, 0.4f, () => MoveTo(to, other.transform.position.x));
                Step(CharacterState.CallPutDown, 0.6f, () => { call.PlayAnimationPhoneOff(); gc.Audio.PlaySound("snd_Phone_put"); });
                break;
            case RoomObject.ObjectType.Magnetic:
                Step(CharacterState.Magnetic, 1.4f, () => { ((Magnetic)target).MagneticField(); Used(); });
                break;
            case RoomObject.ObjectType.VentilatorSwitch:
                VentilatorSwitch lever = (VentilatorSwitch)target;
                Step(CharacterState.Ventilation, 1f, () => { lever.PlayVentilatorSwitchOn(); lever.OnSwitch(); Used(); });
                break;
        }
        Arrive(to);
    }

    // Through the side wall into the next room; the doors on the way are unlocked and opened first.
    void Cross(Room from, Room to, int sx, List<Door> doors)
    {
        float border = from.transform.position.x + sx * Room.ROOMWIDTH / 2f;
        CharacterState walk = doors.Count > 0 ? CharacterState.DoorMove : CharacterState.Move;
        Walk(border - sx * Margin);
        foreach (Door door in doors)
            if (door.IsLock())
                Step(CharacterState.DoorUnLock, 0.8f, () => { door.BeUnlocked(door.lockType); gc.Audio.PlaySound("snd_Door_unlock"); });
        if (doors.Count > 0)
            Step(CharacterState.DoorOpen, 0.4f, () => { foreach (Door door in doors) door.DoorOpen(sx); gc.Audio.PlaySound("snd_Door_open"); });
        Walk(border, walk);
        Then(() => Enter(to));
        Walk(border + sx * Margin, walk);
    }

    // Up or down the ladder of the lower room, when the floor between is open; otherwise she misses it.
    void Climb(Room here, Room to, int dy)
    {
        GameObject ladder = (dy > 0 ? here : to).GetRoomObject(RoomObject.ObjectType.Ladder);
        if (ladder == null || here.GetWallType(dy > 0 ? 0 : 2) != RoomWallType.None || to.GetWallType(dy > 0 ? 2 : 0) != RoomWallType.None)
        {
            Step(CharacterState.LadderMiss, 0f, null);
            return;
        }
        float y = transform.position.y + dy * Room.ROOMHEIGHT;
        Walk(ladder.transform.position.x);
        Step(CharacterState.Ladder, null, () => Toward(1, y));
        Then(() => Enter(to));
        Arrive(to);
    }

    // At the end of a way: she takes what lies in the room and enters its exit if it has one.
    void Arrive(Room room)
    {
        Then(() =>
        {
            Collect(room);
            GameObject door = room.GetRoomObject(RoomObject.ObjectType.Exit);
            Exit exit = door != null ? door.GetComponent<Exit>() : null;
            if (exit == null || !exit.CanEnter)
                return;
            Walk(exit.transform.position.x);
            Step(CharacterState.Exit, 1.5f, () => exit.PlayExitDoorOpen());
            Step(CharacterState.Clear, 0f, () => exit.PlayExitDoorClose());
        });
    }

    // She is now in this room: it gets the focus, she takes what lies there, and the wooden dolls follow her move.
    void Enter(Room room)
    {
        room.FocusThisRoom();
        Collect(room);
        gc.GameScore.IncreaseHeroMoveCount();
        if (gc.stage != null)
            gc.stage.OnCheckAnnMovement();
    }

    // The room's key and map items.
    void Collect(Room room)
    {
        foreach (RoomObject.ObjectType type in new[] { RoomObject.ObjectType.Key, RoomObject.ObjectType.MapItem_Bomb, RoomObject.ObjectType.MapItem_CellPhone })
        {
            GameObject item = room.GetRoomObject(type);
            if (item == null || !item.activeSelf)
                continue;
            Key key = item.GetComponent<Key>();
            if (key == null)
                item.SendMessage("OnPickUp");
            else
            {
                if (key.KeyType == 0) keyGold = 0;
                else if (key.KeyType == 1) keySilver = 1;
                else keyBronze = 2;
                key.PickUp();
            }
        }
    }

    void MoveTo(Room room, float x)
    {
        transform.position = new Vector3(x, room.transform.position.y + footY, transform.position.z);
        Enter(room);
    }

    bool Passable(Room room, int wall, List<Door> doors)
    {
        if (room.GetWallType(wall) == RoomWallType.None)
            return true;
        GameObject wallObject = room.GetWall(wall);
        Door door = wallObject != null ? wallObject.GetComponent<Door>() : null;
        if (door == null || (door.IsLock() && !IsGetKey(door.lockType)))
            return false;
        doors.Add(door);
        return true;
    }

    void Used()
    {
        gc.GameScore.IncreaseObjectCount();
    }

    void Blacken()
    {
        FXFactory.Instance.SetBlackenAnn();
    }

    void Walk(float x, CharacterState state = CharacterState.Move)
    {
        Step(state, null, () => Toward(0, x));
    }

    bool Toward(int axis, float to)
    {
        Vector3 p = transform.position;
        if (axis == 0 && p.x != to)
            heading = Mathf.Sign(to - p.x);
        p[axis] = Mathf.MoveTowards(p[axis], to, Speed * Time.deltaTime);
        transform.position = p;
        return p[axis] == to;
    }

    // One step of the plan: it begins in state (running start once) and lasts until done() is true.
    void Step(CharacterState state, System.Action start, System.Func<bool> done)
    {
        bool begun = false;
        plan.Enqueue(() =>
        {
            if (!begun)
            {
                begun = true;
                SetState(state);
                if (start != null)
                    start();
            }
            return done();
        });
    }

    void Step(CharacterState state, float time, System.Action start)
    {
        Step(state, start, () => (time -= Time.deltaTime) <= 0f);
    }

    void Then(System.Action action)
    {
        plan.Enqueue(() => { action(); return true; });
    }

    // Drops the plan, unless she is already leaving the stage (dying, or at the exit).
    bool ClearPlan()
    {
        if (State == CharacterState.Die || State == CharacterState.Dead || State == CharacterState.Exit || State == CharacterState.Clear)
            return false;
        plan.Clear();
        step = null;
        return true;
    }

    void Rest()
    {
        if (!(State == CharacterState.Dead || State == CharacterState.Clear || State == CharacterState.LadderMiss))
            SetState(CharacterState.Stop);
    }

    // Each state plays the clip of its name in lower case; the standing ones play "idle" ("idle_shake" in gas).
    void SetState(CharacterState state)
    {
        State = state;
        idle = 0f;
        Play(state == CharacterState.Idle || state == CharacterState.StandWait || state == CharacterState.Stop ? (inGas ? "idle_shake" : "idle") : state.ToString().ToLower());
    }

    void Play(string clip)
    {
        if (anim != null)
            anim.CrossFade(clip);
    }

    float Inside(Room room, float x)
    {
        float middle = room.transform.position.x, half = Room.ROOMWIDTH / 2f - Margin;
        return Mathf.Clamp(x, middle - half, middle + half);
    }

    static Room RoomAt(Vector3 position)
    {
        foreach (Room room in RoomManager.GetInstance._pool.Values)
        {
            Vector3 d = position - room.transform.position;
            if (Mathf.Abs(d.x) <= Room.ROOMWIDTH / 2f && Mathf.Abs(d.y) <= Room.ROOMHEIGHT / 2f)
                return room;
        }
        return null;
    }

    static int Front(Room room, RoomMoveDirection direction)
    {
        switch (direction)
        {
            case RoomMoveDirection.RIGHT: return room.positionX;
            case RoomMoveDirection.LEFT: return -room.positionX;
            case RoomMoveDirection.UP: return room.positionY;
            default: return -room.positionY;
        }
    }
}
