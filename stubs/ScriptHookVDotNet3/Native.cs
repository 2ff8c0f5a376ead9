// Plain stand-in for the script hook's native calls: the natives the mod reads or that change what the world
// shows are carried out; the rest are accepted and do nothing.
using System.Collections.Generic;

namespace GTA.Native
{
	/// <summary>
	/// These values are only distinct numbers here, not the native hashes that the script hook's
	/// enum holds.
	/// </summary>
	public enum Hash : ulong
	{
		CHANGE_PLAYER_PED = 1,
		DISPLAY_RADAR,
		FREEZE_ENTITY_POSITION,
		GET_HASH_KEY,
		GET_PED_RELATIONSHIP_GROUP_HASH,
		GET_SCRIPT_TASK_STATUS,
		HAS_ANIM_DICT_LOADED,
		IS_ENTITY_PLAYING_ANIM,
		IS_VEHICLE_SEAT_FREE,
		REQUEST_ANIM_DICT,
		SET_ENTITY_INVINCIBLE,
		SET_ENTITY_PROOFS,
		SET_PED_ALERTNESS,
		SET_PED_CAN_ARM_IK,
		SET_PED_CAN_RAGDOLL,
		SET_PED_CAN_RAGDOLL_FROM_PLAYER_IMPACT,
		SET_PED_COMBAT_ABILITY,
		SET_PED_COMBAT_ATTRIBUTES,
		SET_PED_COMBAT_MOVEMENT,
		SET_PED_COMBAT_RANGE,
		SET_PED_CONFIG_FLAG,
		SET_RELATIONSHIP_BETWEEN_GROUPS,
		STOP_ANIM_TASK,
		TASK_COMBAT_PED,
		TASK_ENTER_VEHICLE,
		TASK_START_SCENARIO_IN_PLACE,
	}

	public sealed class InputArgument
	{
		internal readonly object Value;

		InputArgument(object value)
		{
			Value = value;
		}

		public static implicit operator InputArgument(int value) => new InputArgument(value);
		public static implicit operator InputArgument(uint value) => new InputArgument(value);
		public static implicit operator InputArgument(float value) => new InputArgument(value);
		public static implicit operator InputArgument(bool value) => new InputArgument(value);
		public static implicit operator InputArgument(string value) => new InputArgument(value);
		public static implicit operator InputArgument(Entity value) => new InputArgument(value);
		public static implicit operator InputArgument(Player value) => new InputArgument(value);
	}

	public static class Function
	{
		static readonly HashSet<string> loadedDicts = new HashSet<string>();

		/// <summary>Values set between ordered pairs of relationship groups.</summary>
		public static Dictionary<(int, int), int> Relationships { get; } = new Dictionary<(int, int), int>();

		public static void Call(Hash hash, params InputArgument[] arguments) => Invoke(hash, arguments);

		public static T Call<T>(Hash hash, params InputArgument[] arguments) => Invoke(hash, arguments) is object result ? (T)result : default;

		static Entity E(InputArgument argument) => argument.Value as Entity ?? Entity.FromHandle((int)argument.Value);

		static object Invoke(Hash hash, InputArgument[] a)
		{
			switch (hash)
			{
				case Hash.SET_RELATIONSHIP_BETWEEN_GROUPS:
					Relationships[((int)a[1].Value, (int)a[2].Value)] = (int)a[0].Value;
					return null;
				case Hash.GET_PED_RELATIONSHIP_GROUP_HASH:
					return ((Ped)E(a[0])).RelationshipGroup.Hash;
				case Hash.GET_HASH_KEY:
					return unchecked((int)StringHash.AtStringHash((string)a[0].Value));
				case Hash.REQUEST_ANIM_DICT:
					loadedDicts.Add((string)a[0].Value);
					return null;
				case Hash.HAS_ANIM_DICT_LOADED:
					return loadedDicts.Contains((string)a[0].Value);
				case Hash.IS_ENTITY_PLAYING_ANIM:
					return ((Ped)E(a[0])).Animation == a[1].Value + " " + a[2].Value;
				case Hash.STOP_ANIM_TASK:
					var animated = (Ped)E(a[0]);
					if (animated.Animation == a[1].Value + " " + a[2].Value)
					{
						animated.Animation = null;
					}
					return null;
				case Hash.DISPLAY_RADAR:
					Game.IsRadarShown = (bool)a[0].Value;
					return null;
				case Hash.FREEZE_ENTITY_POSITION:
					E(a[0]).IsPositionFrozen = (bool)a[1].Value;
					return null;
				case Hash.SET_ENTITY_INVINCIBLE:
					E(a[0]).IsInvincible = (bool)a[1].Value;
					return null;
				case Hash.CHANGE_PLAYER_PED:
					var ped = (Ped)E(a[1]);
					ped.RelationshipGroup = Game.Player.Character.RelationshipGroup;
					Game.Player.Character = ped;
					return null;
				case Hash.TASK_COMBAT_PED:
					((Ped)E(a[0])).Task.Combat(E(a[1]) as Ped);
					return null;
				case Hash.IS_VEHICLE_SEAT_FREE:
					return ((Vehicle)E(a[0])).IsSeatFree((VehicleSeat)(int)a[1].Value);
				// The ped is seated at once here, while the game's task moves the ped to the
				// vehicle over time.
				case Hash.TASK_ENTER_VEHICLE:
					var passenger = (Ped)E(a[0]);
					passenger.Task.Set("EnterVehicle", E(a[1]));
					passenger.EnterSeat((Vehicle)E(a[1]), (int)a[3].Value);
					return null;
				// Any other native does nothing here and returns default, while the script hook
				// runs it in the game.
				default:
					return null;
			}
		}
	}
}
