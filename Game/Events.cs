/*
 * Event payloads for player level-ups and equipment creation; each passes its name constant to the
 * GameEvent base constructor.
 */
using UnityEngine;

public class PlayerLevelUpEvent : GameEvent {
	public const string EVT_TAG = "PlayerLevelUpEvent";
	public int curLevel;

	public PlayerLevelUpEvent (int curLevel) : base(EVT_TAG) {
		this.curLevel = curLevel;
	}
}

public class EquipCreatedEvent : GameEvent
{
	public const string Name = "EquipCreatedEvent";
	public bool isRide;

	public EquipCreatedEvent(bool isRide): base(Name)
	{
		this.isRide = isRide;
	}
}
