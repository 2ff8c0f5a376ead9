// Plain stand-in for the game's entities: peds, vehicles and blips with their state, and no AI or physics.
using System;
using System.Collections.Generic;
using GTA.Math;

namespace GTA
{
	public abstract class Entity
	{
		static int nextHandle = 1;
		internal static readonly List<Entity> all = new List<Entity>();
		Blip blip;
		bool deleted;
		Vector3 position;

		internal Entity(Model model, Vector3 position, float heading)
		{
			Handle = nextHandle++;
			Model = model;
			Position = position;
			Heading = heading;
			all.Add(this);
		}

		public int Handle { get; }
		public Model Model { get; }
		/// <summary>A deleted entity's position reads as the origin, as the game reads a handle that no longer exists.</summary>
		public Vector3 Position { get => deleted ? Vector3.Zero : position; set => position = value; }
		public float Heading { get; set; }
		public bool IsPersistent { get; set; }
		public bool IsPositionFrozen { get; set; }
		public bool IsInvincible { get; set; }
		public bool IsDead { get; private set; }
		public bool IsAlive => !IsDead;
		/// <summary>
		/// Always zero here, while the script hook reads the entity's real velocity.
		/// </summary>
		public Vector3 Velocity => Vector3.Zero;
		public Vector3 ForwardVector => new Vector3(-(float)System.Math.Sin(Heading * System.Math.PI / 180), (float)System.Math.Cos(Heading * System.Math.PI / 180), 0f);

		/// <summary>Null when the entity has no blip.</summary>
		public Blip AttachedBlip => blip != null && blip.Exists() ? blip : null;

		public static Entity FromHandle(int handle) => all.Find(e => e.Handle == handle);

		public bool Exists() => !deleted;

		public Blip AddBlip() => blip = new Blip(this, Position, 0f);

		/// <summary>Deleting the player's current ped does nothing, as in the game.</summary>
		public void Delete()
		{
			if (this == Game.Player.Character)
			{
				return;
			}
			(this as Ped)?.LeaveSeat();
			(this as Vehicle)?.EjectAll();
			blip?.Delete();
			deleted = true;
			all.Remove(this);
		}

		public void MarkAsNoLongerNeeded() => IsPersistent = false;

		/// <summary>The host's: the entity dies.</summary>
		public void Kill() => IsDead = true;
	}

	public sealed class Ped : Entity
	{
		internal Ped(Model model, Vector3 position, float heading) : base(model, position, heading)
		{
			Task = new TaskInvoker(this);
			Weapons = new WeaponCollection();
		}

		public RelationshipGroup RelationshipGroup { get; set; }
		public TaskInvoker Task { get; }
		public WeaponCollection Weapons { get; }
		public bool BlockPermanentEvents { get; set; }
		public bool CanRagdoll { get; set; } = true;
		public bool CanBeTargetted { get; set; } = true;
		public bool NeverLeavesGroup { get; set; }
		public bool KeepTaskWhenMarkedAsNoLongerNeeded { get; set; }
		public int Accuracy { get; set; }
		public PedType PedType => Model == PedHash.Swat01SMY ? PedType.Swat : default;

		/// <summary>The current task's name and target, the combat target and the animation ("dict name").</summary>
		public string TaskName { get; internal set; }
		public Entity TaskTarget { get; internal set; }
		public Ped CombatTarget { get; internal set; }
		public string Animation { get; internal set; }

		public Vehicle CurrentVehicle { get; private set; }
		public int Seat { get; private set; }
		/// <summary>Settable by the host, which gives the player a vehicle.</summary>
		public Vehicle LastVehicle { get; set; }

		public bool IsInCombat => CombatTarget != null;
		/// <summary>
		/// These states are fixed at false here, while the script hook asks the game for each of
		/// them.
		/// </summary>
		public bool IsFleeing => false;
		public bool IsFalling => false;
		public bool IsAimingFromCover => false;
		public bool IsClimbing => false;
		public bool IsRagdoll => false;
		public bool IsJumping => false;
		public bool IsInCover => false;
		public bool IsEnteringVehicle => false;

		public bool IsInCombatAgainst(Ped target) => target != null && CombatTarget == target;

		public bool IsInVehicle() => CurrentVehicle != null;

		/// <summary>
		/// Does nothing here, while the script hook clears the ped's record of the last weapon
		/// damage.
		/// </summary>
		public void ClearLastWeaponDamage()
		{
		}

		/// <summary>
		/// Does nothing here, while the script hook removes the ped from its group.
		/// </summary>
		public void LeaveGroup()
		{
		}

		internal void EnterSeat(Vehicle vehicle, int seat)
		{
			LeaveSeat();
			CurrentVehicle = LastVehicle = vehicle;
			Seat = seat;
			vehicle.seats[seat] = this;
			Position = vehicle.Position;
		}

		internal void LeaveSeat()
		{
			CurrentVehicle?.seats.Remove(Seat);
			CurrentVehicle = null;
		}
	}

	/// <summary>One current task per ped: setting one replaces the last, and only Combat keeps a combat target.</summary>
	public sealed class TaskInvoker
	{
		readonly Ped ped;

		internal TaskInvoker(Ped ped)
		{
			this.ped = ped;
		}

		internal void Set(string name, Entity target)
		{
			ped.TaskName = name;
			ped.TaskTarget = target;
			ped.CombatTarget = name == "Combat" ? target as Ped : null;
		}

		public void ClearAll()
		{
			Set(null, null);
			ped.Animation = null;
		}

		public void ClearAllImmediately() => ClearAll();

		public void Combat(Ped target, TaskCombatFlags flags = TaskCombatFlags.None, TaskThreatResponseFlags threatResponseFlags = default) => Set("Combat", target);

		public void Wander(float radius = 0f, bool wanderAround = false) => Set("Wander", null);

		public void FollowToOffsetFromEntity(Entity target, Vector3 offset, float movementSpeed, int timeout, float distanceToFollow, bool persistFollowing) => Set("FollowToOffsetFromEntity", target);

		public void LookAt(Entity target, int duration) => Set("LookAt", target);

		public void LeaveVehicle()
		{
			Set("LeaveVehicle", null);
			ped.LeaveSeat();
		}

		public void PlayAnimation(string animDict, string animName, float blendInSpeed, int duration, AnimationFlags flags) => ped.Animation = animDict + " " + animName;

		public void PlayAnimation(string animDict, string animName, float blendInSpeed, float blendOutSpeed, int duration, AnimationFlags flags, float playbackRate) => ped.Animation = animDict + " " + animName;
	}

	public sealed class Weapon
	{
		internal Weapon(WeaponHash hash)
		{
			Hash = hash;
		}

		public WeaponHash Hash { get; }
	}

	public sealed class WeaponCollection
	{
		public List<WeaponHash> Owned { get; } = new List<WeaponHash>();

		/// <summary>Unarmed when the ped has none selected.</summary>
		public Weapon Current { get; private set; } = new Weapon(WeaponHash.Unarmed);

		public bool HasWeapon(WeaponHash hash) => Owned.Contains(hash);

		/// <summary>
		/// The ammo count and the loaded flag are ignored here, while the script hook gives the
		/// weapon with that ammo.
		/// </summary>
		public void Give(WeaponHash hash, int ammoCount, bool equipNow, bool isAmmoLoaded)
		{
			if (!Owned.Contains(hash))
			{
				Owned.Add(hash);
			}
			if (equipNow)
			{
				Select(hash);
			}
		}

		public void Select(WeaponHash hash)
		{
			if (Owned.Contains(hash))
			{
				Current = new Weapon(hash);
			}
		}

		public void RemoveAll()
		{
			Owned.Clear();
			Current = new Weapon(WeaponHash.Unarmed);
		}
	}

	public sealed class Vehicle : Entity
	{
		internal readonly Dictionary<int, Ped> seats = new Dictionary<int, Ped>();

		internal Vehicle(Model model, Vector3 position, float heading) : base(model, position, heading)
		{
		}

		/// <summary>Seats: the driver is -1, the passengers 0 to PassengerCapacity - 1.</summary>
		public int PassengerCapacity => 3;
		public bool IsDriveable => Exists();
		public bool IsSirenActive { get; set; }
		public bool IsEngineRunning { get; set; }

		public bool IsSeatFree(VehicleSeat seat) => !seats.ContainsKey((int)seat);

		public Ped CreatePedOnSeat(VehicleSeat seat, Model model)
		{
			Ped ped = World.CreatePed(model, Position, Heading);
			ped.EnterSeat(this, (int)seat);
			return ped;
		}

		internal void EjectAll()
		{
			foreach (Ped ped in new List<Ped>(seats.Values))
			{
				ped.LeaveSeat();
			}
		}
	}

	public sealed class Blip
	{
		internal static readonly List<Blip> all = new List<Blip>();
		readonly Vector3 position;

		internal Blip(Entity entity, Vector3 position, float radius)
		{
			Entity = entity;
			this.position = position;
			Radius = radius;
			all.Add(this);
		}

		public Entity Entity { get; }
		public Vector3 Position => Entity?.Position ?? position;
		public float Radius { get; }
		public BlipSprite Sprite { get; set; }
		public BlipColor Color { get; set; }
		public string Name { get; set; }
		public int Alpha { get; set; } = 255;
		public float Scale { get; set; } = 1f;

		public bool Exists() => all.Contains(this);

		public void Delete() => all.Remove(this);
	}

	public struct Model : IEquatable<Model>
	{
		public Model(int hash)
		{
			Hash = hash;
		}

		/// <summary>Hashed like the game: the one-at-a-time hash of the lower-cased name.</summary>
		public Model(string name) : this(unchecked((int)StringHash.AtStringHash(name)))
		{
		}

		public int Hash { get; }

		/// <summary>
		/// Does nothing here, while the script hook asks the game to load the model.
		/// </summary>
		public void Request()
		{
		}

		public void Request(int timeout)
		{
		}

		public static implicit operator Model(string name) => new Model(name);
		/// <summary>
		/// This stub hashes the enum member's name, while the script hook uses the enum's value as
		/// the model hash.
		/// </summary>
		public static implicit operator Model(PedHash hash) => new Model(hash.ToString());
		public static implicit operator Model(VehicleHash hash) => new Model(hash.ToString());
		public static bool operator ==(Model left, Model right) => left.Hash == right.Hash;
		public static bool operator !=(Model left, Model right) => left.Hash != right.Hash;
		public bool Equals(Model other) => Hash == other.Hash;
		public override bool Equals(object obj) => obj is Model other && Equals(other);
		public override int GetHashCode() => Hash;
		public override string ToString() => StringHash.NameOf(Hash);
	}

	public struct RelationshipGroup : IEquatable<RelationshipGroup>
	{
		public RelationshipGroup(int hash)
		{
			Hash = hash;
		}

		public RelationshipGroup(uint hash) : this(unchecked((int)hash))
		{
		}

		public int Hash { get; }

		public static implicit operator RelationshipGroup(int hash) => new RelationshipGroup(hash);
		public static bool operator ==(RelationshipGroup left, RelationshipGroup right) => left.Hash == right.Hash;
		public static bool operator !=(RelationshipGroup left, RelationshipGroup right) => left.Hash != right.Hash;
		public bool Equals(RelationshipGroup other) => Hash == other.Hash;
		public override bool Equals(object obj) => obj is RelationshipGroup other && Equals(other);
		public override int GetHashCode() => Hash;
		public override string ToString() => StringHash.NameOf(Hash);
	}
}
