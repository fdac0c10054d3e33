/// <summary>
/// roomobject는 그리드에 위치시키므로
/// 열쇠와 나가는문을 제외하고 모두 ROOM의 자식이다. 아이템을 제외하
/// </summary>
public class Ladder : RoomObject {

	/// <summary>
	/// Only sets the object type.
	/// </summary>
	protected override void Awake () {
		base.Awake ();
		objcectType = ObjectType.Ladder;
	}	
}
