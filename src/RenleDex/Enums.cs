namespace RenleDex
{
	public enum GameMode
	{
		None,
		Casual,
		Puzzle
	}

	public enum GameState
	{
		GameStateNotStarted,
		GameStateRunning,
		GameStatePaused,
		GameStateGameOver
	}

	/// <summary>
	/// The five room sets come first, in set index order (TTSet casts the index to this type).
	/// </summary>
	public enum TTSetID
	{
		TTSetIDKitchen,
		TTSetIDLivingRoom,
		TTSetIDFitnessRoom,
		TTSetIDGarage,
		TTSetIDGameRoom,
		TTSetIDHalloween,
		TTSetIDChristmas,
		TTSetIDValentine,
		TTSetIdSummer,
		TTSetIDNone
	}

	public enum TTSetType
	{
		RegularSet,
		SpecialEventSet
	}

	public enum TTObjectType
	{
		Player,
		Cheese,
		MovingCheese,
		DirectionalCheese,
		FlipFlopCheese,
		GlassCheese,
		StackedCheese,
		TimedCheese,
		Trap,
		MovingTrap,
		VerticalTrap,
		MovingEnemy,
		ElectricWire,
		ExitDoor,
		MovingExitDoor,
		DoorKey,
		DirectionSwitch,
		Portal,
		Treadmill,
		MobilePlatform,
		Platform,
		Sticker,
		AttachableSticker
	}

	public enum TTDirection
	{
		TTUndefined,
		TTLeft,
		TTLeftUp,
		TTUp,
		TTRightUp,
		TTRight,
		TTRightDown,
		TTDown,
		TTLeftDown
	}

	public enum TTAttachmentState
	{
		Unattached,
		Attached,
		Jumping,
		JumpAnimFinished
	}

	public enum TTIAPType
	{
		FiniteHelmet,
		InfiniteHelmet,
		UnlockOneSet,
		UnlockAllSets,
		NoAds,
		ChristmasPack
	}

	/// <summary>
	/// One member per SpecialButton subclass; the names are written as element names of the
	/// analytics file.
	/// </summary>
	public enum SpecialButtonType
	{
		Invalid,
		NoAdsButton,
		TshirtButton
	}

	public enum StoreType
	{
		GooglePlay,
		Amazon,
		Apple
	}

	public enum LevelLostReason
	{
		PlayerGotHit,
		PuzzleJumpsAndTimeOver
	}

	public enum JumpFailResponse
	{
		None,
		Image
	}

	public enum MouseMood
	{
		None,
		Regular,
		MouthOpen,
		Eating,
		Happy,
		Scared,
		Sick
	}
}

public enum TTLightType
{
	TTLight,
	TTDark,
	TTLightToDark,
	TTDarkToLight
}

public enum TTPieceShape
{
	TTStraight,
	TTCircular
}

public enum TTLoopType
{
	Looped,
	Accumulating
}
