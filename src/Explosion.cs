/*
 * Works out bomb damage for a room and the walls it shares with its grid neighbours. Wall 0 faces
 * row +1, 1 faces column +1, 2 faces row -1 and 3 faces column -1, and each neighbour's facing
 * wall is the opposite index. A neighbour is only reached when it lies inside the stage bounds and
 * the exploded room's own wall on that side is Normal, Collapse or Crack. GetPreExplode collects
 * what WillDamageWall reports, PreExplode calls PreDamageWall and Explode calls BeDamagedWall.
 * Each uses the same side rules. Explode adds sound, haptics and camera shake. BombShakeRooms
 * picks the rooms around a start room and passes each to ShakeRoom with a level.
 */
using UnityEngine;
using System.Collections.Generic;
using MoreMountains.NiceVibrations;
using DG.Tweening;

public class Explosion
{
  //벽 무게에 따른 각 방 효과.
	public List<WallState> GetPreExplode(Room explodedRoom) //현재 방에서 폭파.
	{
		// Filled with the exploded room's own walls 0 to 3 first, then the neighbours' facing
		// walls in the order up, down, right, left. It is returned empty when nothing reports
		// damage.
		List<WallState> wallsToBeDestroyed = new List<WallState>();
		GameContext gc = GameContext.GetInstance;
		RoomManager rm = RoomManager.GetInstance;

		int posX = explodedRoom.positionX;
		int posY = explodedRoom.positionY;

		// A null result means that wall has nothing to add, so only non-null states go into the
		// list. Each accepted wall is queried twice.
		if (explodedRoom.WillDamageWall(0) != null)
		{
			wallsToBeDestroyed.Add(explodedRoom.WillDamageWall(0));
		}
		if (explodedRoom.WillDamageWall(1) != null)
		{
			wallsToBeDestroyed.Add(explodedRoom.WillDamageWall(1));
		}
		if (explodedRoom.WillDamageWall(2) != null)
		{
			wallsToBeDestroyed.Add(explodedRoom.WillDamageWall(2));
		}
		if (explodedRoom.WillDamageWall(3) != null)
		{
			wallsToBeDestroyed.Add(explodedRoom.WillDamageWall(3));
		}
		// Keeps posY + 1 inside the grid. With Height 4, a room in row 3 has no upper neighbour
		// and the check is skipped.
		if (posY < gc.stage.Height - 1)
		{
			// Any other wall type on this side stops the blast from reaching the neighbour. The
			// neighbour's wall is then neither listed nor damaged.
			if (explodedRoom.GetWallType(0) == RoomWallType.Normal ||
				explodedRoom.GetWallType(0) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(0) == RoomWallType.Crack)
			{
				// The grid gives a room number, and RoomManager turns it into a Room or null for
				// an empty cell.
				Room room = rm[gc.stage.rooms[posX, posY + 1]];
				if (room != null)
				{
					if (room.WillDamageWall(2) != null)
					{
						wallsToBeDestroyed.Add(room.WillDamageWall(2));
					}
				}
			}
		}
		if (posY >= 1)
		{
			if (explodedRoom.GetWallType(2) == RoomWallType.Normal ||
				explodedRoom.GetWallType(2) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(2) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX, posY - 1]];
				if (room != null)
				{
					if (room.WillDamageWall(0) != null)
					{
						wallsToBeDestroyed.Add(room.WillDamageWall(0));
					}
				}
			}
		}
		if (posX < gc.stage.Width - 1)
		{
			if (explodedRoom.GetWallType(1) == RoomWallType.Normal ||
				explodedRoom.GetWallType(1) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(1) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX + 1, posY]];
				if (room != null)
				{
					if (room.WillDamageWall(3) != null)
					{
						wallsToBeDestroyed.Add(room.WillDamageWall(3));
					}
				}
			}
		}
		if (posX >= 1)
		{
			if (explodedRoom.GetWallType(3) == RoomWallType.Normal ||
				explodedRoom.GetWallType(3) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(3) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX - 1, posY]];
				if (room != null)
				{
					if (room.WillDamageWall(1) != null)
					{
						wallsToBeDestroyed.Add(room.WillDamageWall(1));
					}
				}
			}
		}

		for (int i = 0; i < wallsToBeDestroyed.Count; i++)
		{
			Debug.Log("<color=orange>wallsToBeDestroyed  : </color>" + wallsToBeDestroyed[i]);
		}

		return wallsToBeDestroyed;
	}

	public void PreExplode(Room explodedRoom) //현재 방에서 폭파.
	{
		GameContext gc = GameContext.GetInstance;
		RoomManager rm = RoomManager.GetInstance;

		int posX = explodedRoom.positionX;
		int posY = explodedRoom.positionY;

		// The room's own four walls are pre-damaged before any neighbour is checked. The neighbour
		// checks below then read the wall types after this step.
		explodedRoom.PreDamageWall(0);
		explodedRoom.PreDamageWall(1);
		explodedRoom.PreDamageWall(2);
		explodedRoom.PreDamageWall(3);

		if (posY < gc.stage.Height - 1)
		{
			if (explodedRoom.GetWallType(0) == RoomWallType.Normal ||
				explodedRoom.GetWallType(0) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(0) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX, posY + 1]];
				if (room != null)
				{
					room.PreDamageWall(2);
				}
			}
		}
		if (posY >= 1)
		{
			if (explodedRoom.GetWallType(2) == RoomWallType.Normal ||
				explodedRoom.GetWallType(2) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(2) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX, posY - 1]];
				if (room != null)
				{
					room.PreDamageWall(0);
				}
			}
		}
		if (posX < gc.stage.Width - 1)
		{
			if (explodedRoom.GetWallType(1) == RoomWallType.Normal ||
				explodedRoom.GetWallType(1) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(1) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX + 1, posY]];
				if (room != null)
				{
					room.PreDamageWall(3);
				}
			}
		}
		if (posX >= 1)
		{
			if (explodedRoom.GetWallType(3) == RoomWallType.Normal ||
				explodedRoom.GetWallType(3) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(3) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX - 1, posY]];
				if (room != null)
				{
					room.PreDamageWall(1);
				}
			}
		}
	}

	/// <summary>
	/// 폭파 방과 연결된 방에만 위치이동
	/// </summary>
	/// <param name="explodedRoom">Exploded room.</param>
	public void Explode(Room explodedRoom) //현재 방에서 폭파.
	{
		GameContext gc = GameContext.GetInstance;
		RoomManager rm = RoomManager.GetInstance;

		int posX = explodedRoom.positionX;
		int posY = explodedRoom.positionY;
		// Set when any BeDamagedWall call returns true, so the break sound plays at most once per
		// explosion, however many walls break.
		bool brokenOut = false;

		gc.Audio.PlaySound("snd_BombBox_explode");
		gc.gcWorker.TriggerHaptic(HapticTypes.HeavyImpact);
		// The room's unit takes damage before any wall does.
		explodedRoom.BeDamagedUnit();

		// Each side damages this room's wall first and then checks its type. So the neighbour
		// decision sees the type as it stands after that damage, and the sides run in the order
		// up, down, right, left.
		if (explodedRoom.BeDamagedWall(0) == true)
		{
			brokenOut = true;
		}
		if (posY < gc.stage.Height - 1)//stage.height + 1 아니다.
		{
			if (explodedRoom.GetWallType(0) == RoomWallType.Normal ||
				explodedRoom.GetWallType(0) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(0) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX, posY + 1]];
				if (room != null && room.BeDamagedWall(2) == true)
				{
					brokenOut = true;
				}
			}
		}
		if (explodedRoom.BeDamagedWall(2) == true)
		{
			brokenOut = true;
		}
		if (posY >= 1)
		{
			if (explodedRoom.GetWallType(2) == RoomWallType.Normal ||
				explodedRoom.GetWallType(2) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(2) == RoomWallType.Crack)
			{
				
                Room room = rm[gc.stage.rooms[posX, posY - 1]];
				if (room != null && room.BeDamagedWall(0) == true)
				{
					brokenOut = true;
				}
			}
		}
		if (explodedRoom.BeDamagedWall(1) == true)
		{
			brokenOut = true;
		}
		if (posX < gc.stage.Width - 1)
		{
			if (explodedRoom.GetWallType(1) == RoomWallType.Normal ||
				explodedRoom.GetWallType(1) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(1) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX + 1, posY]];
				if (room != null && room.BeDamagedWall(3) == true)
				{
					brokenOut = true;
				}

                
			}
		}
		if (explodedRoom.BeDamagedWall(3) == true)
		{
			brokenOut = true;
		}
		if (posX >= 1)
		{
			if (explodedRoom.GetWallType(3) == RoomWallType.Normal ||
				explodedRoom.GetWallType(3) == RoomWallType.Collapse ||
				explodedRoom.GetWallType(3) == RoomWallType.Crack)
			{
				Room room = rm[gc.stage.rooms[posX - 1, posY]];
				if (room != null && room.BeDamagedWall(1) == true)
				{
					brokenOut = true;
				}
			}
		}

		if (brokenOut == true)
		{
			gc.Audio.PlaySound("snd_WoodWall_break");
		}

		// Shakes the main camera up to 2.5 units on x and y for one second with a bouncing ease.
		// This runs whether or not any wall broke.
		iTween.ShakePosition(Camera.main.transform.gameObject,
		                     iTween.Hash(
		                     	"x", 2.5f,
		                     	"y", 2.5f,
		                     	"time", 1.0f,
		                     	"easetype", iTween.EaseType.easeOutBounce));
	}

	private void ShakeRoom(Room _room, float _shakeAmount, float _shakeTime, float _delayInterval, iTween.EaseType _easeType, float _level = 1.0f)
	{
	}
	//스테이지 폭발? 엔딩에 -> 한 칸씩 터지는 원인.
	private void BombShakeRooms(Room startRoom)
	{
		// Neighbour coordinates are clamped into the grid, so at an edge the clamped cell can be
		// the start room itself. That is why the checks compare against startRoom. At corner
		// (0,0), down and left both clamp to 0, so downRoom, leftRoom and the left-down diagonal
		// all resolve to the start room's own cell.
		GameContext gc = GameContext.GetInstance;
		RoomManager rm = RoomManager.GetInstance;

		Room upRoom = null;
		Room downRoom = null;
		Room rightRoom = null;
		Room leftRoom = null;

		//구멍 가상화
		int up = startRoom.positionY + 1; //y축아래로해서 구멍이 중간걸림.
		if (up >= gc.stage.Height)
			up = gc.stage.Height - 1;//구멍..
		int down = startRoom.positionY - 1;
		if (down <= 0)
			down = 0;
		int right = startRoom.positionX + 1;
		if (right >= gc.stage.Width)
			right = gc.stage.Width - 1;
		int left = startRoom.positionX - 1;
		if (left <= 0)
			left = 0;

		int upRoomNumber = gc.stage.rooms[startRoom.positionX, up];
		int downRoomNumber = gc.stage.rooms[startRoom.positionX, down];
		int rightRoomNumber = gc.stage.rooms[right, startRoom.positionY];
		int leftRoomNumber = gc.stage.rooms[left, startRoom.positionY];

		upRoom = rm[upRoomNumber];
		downRoom = rm[downRoomNumber];
		rightRoom = rm[rightRoomNumber];
		leftRoom = rm[leftRoomNumber];

		//현재 방
		int rightUpRoomNumber = gc.stage.rooms[right, up];
		int leftUpRoomNumber = gc.stage.rooms[left, up];
		int rightDownRoomNumber = gc.stage.rooms[right, down];
		int leftDownRoomNumber = gc.stage.rooms[left, down];

		Room rightUpRoom = rm[rightUpRoomNumber];
		Room leftUpRoom = rm[leftUpRoomNumber];
		Room rightDownRoom = rm[rightDownRoomNumber];
		Room leftDownRoom = rm[leftDownRoomNumber];

		// The same shake amount, time and delay go to every ShakeRoom call. Only the level
		// changes: 1 for the start room, 2 for rooms next to it, and 3 for the second ring and the
		// diagonals.
		float sceenShake = 3f;
		float shakeTime = 1.0f;
		float delayInterval = 0.2f; //특정 기어 진동값
		ShakeRoom(startRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce);

		//up
		if (upRoom != null)
		{
			if (upRoom != startRoom)
			{ 
				ShakeRoom(upRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 2.0f);//흔들리는 정도.
			}
			// When the first room above exists, the second ring steps one row beyond it and is
			// clamped again. If that lands back on the start room it is skipped.
			up = upRoom.positionY + 1;
			if (up >= gc.stage.Height)
				up = gc.stage.Height - 1;//구멍..
			upRoom = rm[gc.stage.rooms[upRoom.positionX, up]];
			if (upRoom != null && upRoom != startRoom)
			{
				ShakeRoom(upRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		else
		{
			// When no room sits above, the search skips that cell and looks one row further from
			// the start room. A room found there gets level 3.
			up += 1;
			if (up >= gc.stage.Height)
				up = gc.stage.Height - 1;//구멍..
			upRoom = rm[gc.stage.rooms[startRoom.positionX, up]];
			if (upRoom != null && upRoom != startRoom)
			{
				ShakeRoom(upRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		//down
		if (downRoom != null)
		{
			if (downRoom != startRoom)
			{ 
				ShakeRoom(downRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 2.0f);//흔들리는 정도.
			}
			down = downRoom.positionY - 1;
			if (down <= 0)
				down = 0;
			downRoom = rm[gc.stage.rooms[downRoom.positionX, down]];
			if (downRoom != null && downRoom != startRoom)
			{
				ShakeRoom(downRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		else
		{
			down -= 1;
			if (down <= 0)
				down = 0;
			downRoom = rm[gc.stage.rooms[startRoom.positionX, down]];
			if (downRoom != null && downRoom != startRoom)
			{
				ShakeRoom(downRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}

		//right
		if (rightRoom != null)
		{
			if (rightRoom != startRoom)
			{ 
				ShakeRoom(rightRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 2.0f);//흔들리는 정도.
			}
			right = rightRoom.positionX + 1;
			if (right >= gc.stage.Width)
				right = gc.stage.Width - 1;
			rightRoom = rm[gc.stage.rooms[right, rightRoom.positionY]];
			if (rightRoom != null && rightRoom != startRoom)
			{
				ShakeRoom(rightRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		else
		{
			right += 1;
			if (right >= gc.stage.Width)
				right = gc.stage.Width - 1;
			rightRoom = rm[gc.stage.rooms[right, startRoom.positionY]];
			if (rightRoom != null && rightRoom != startRoom)
			{
				ShakeRoom(rightRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		//left
		if (leftRoom != null)
		{
			if (leftRoom != startRoom)
			{ 
				ShakeRoom(leftRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 2.0f);//흔들리는 정도.
			}
			left = leftRoom.positionX - 1;
			if (left <= 0)
				left = 0;
			leftRoom = rm[gc.stage.rooms[left, leftRoom.positionY]];
			if (leftRoom != null && leftRoom != startRoom)
			{
				ShakeRoom(leftRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}
		else
		{
			left -= 1;
			if (left <= 0)
				left = 0;
			leftRoom = rm[gc.stage.rooms[left, startRoom.positionY]];
			if (leftRoom != null && leftRoom != startRoom)
			{
				ShakeRoom(leftRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
			}
		}

		// Diagonals are not compared with startRoom. So at a clamped edge, a diagonal can be the
		// start room or a direct neighbour, and that room is then shaken a second time at level 3.
		if (rightUpRoom != null)
		{
			ShakeRoom(rightUpRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
		}
		if (leftUpRoom != null)
		{
			ShakeRoom(leftUpRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
		}
		if (rightDownRoom != null)
		{
			ShakeRoom(rightDownRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
		}
		if (leftDownRoom != null)
		{
			ShakeRoom(leftDownRoom, sceenShake, shakeTime, delayInterval, iTween.EaseType.easeOutBounce, 3.0f);
		}
	}
}
