// Plain stand-in for the script hook's enums: the members the mod uses; their values need only be distinct,
// but for the vehicle seats, which are the game's seat indices.
using System;

namespace GTA
{
	public enum WeaponHash : uint
	{
		Unarmed = 1,
		Pistol,
		PistolMk2,
		CombatPistol,
		APPistol,
		SNSPistol,
		SNSPistolMk2,
		MicroSMG,
		MiniSMG,
		AssaultSMG,
		CompactRifle,
		AssaultRifle,
		Knife,
	}

	public enum PedHash : uint
	{
		Cop01SMY = 1,
		Sheriff01SMY,
		Swat01SMY,
	}

	public enum VehicleHash : uint
	{
		Kuruma = 1,
		Riot,
		FireTruck,
	}

	public enum PedType
	{
		Swat = 27,
	}

	public enum BlipSprite
	{
		Standard = 1,
		Friend,
		Weed,
	}

	public enum BlipColor
	{
		White,
		Red,
		Green,
		Yellow = 5,
	}

	public enum MarkerType
	{
		VerticalCylinder = 1,
	}

	[Flags]
	public enum AnimationFlags
	{
		Loop = 1,
		UpperBodyOnly = 16,
		AllowRotation = 32,
	}

	public enum TaskCombatFlags
	{
		None,
	}

	[Flags]
	public enum TaskThreatResponseFlags
	{
	}

	public enum VehicleSeat
	{
		Driver = -1,
		Passenger = 0,
		LeftRear = 1,
		RightRear = 2,
	}

	public enum Control
	{
		Attack = 1,
		Aim,
		Context,
		FrontendUp,
		FrontendDown,
		FrontendLeft,
		FrontendRight,
		FrontendAccept,
		FrontendCancel,
	}

	public enum EulerRotationOrder
	{
		YXZ = 2,
	}

	public enum ScriptedCameraNameHash : uint
	{
		DefaultScriptedCamera = 1,
	}
}
