using UnityEngine;

namespace RenleDex
{
	public struct SetUnlockStatus
	{
		public int cheeseObtained;
		public int cheeseNeeded;
		public bool isUnlocked;
	}

	public struct SetCompletionStatus
	{
		public bool isFinished;
		public bool isFinishedWithThreeCheeses;
		public bool isFinishedWithGoldenDoors;
	}

	public struct GameCompletionStatus
	{
		public bool didFinishRegularModeWithThreeCheeses;
		public bool didFinishPuzzleModeWithThreeCheeses;
	}

	/// <summary>
	/// The landing point of a jump: the piece, its coordinate along the platform and the level
	/// position. A null piece means no platform was found.
	/// </summary>
	public struct JumpToPosition
	{
		public PlatformPiece piece;
		public double coord;
		public float jumpToX;
		public float jumpToY;
	}

	public struct TTAttachedPosition
	{
		public PlatformObject platform;
		public double platformCoord;
	}

	public struct MoodParameters
	{
		public bool didEatCheeseInCurrentFrame;
		public bool exitNear;
		public bool inDanger;
		public bool cheeseNear;
		public float cheeseDistance;
	}

	public interface IUserInputReceiver
	{
		void ScreenTapped();
		void TurboStarted();
		void TurboEnded();
		void HelmetButtonPressed();
		void PauseButtonPressed();
		void ReloadButtonPressed();
		void InternalPause();
		void InternalResume();
	}

	public interface ISpecialButtonController
	{
		void ButtonClicked(SpecialButton button);
		void ButtonFunctionCompleted(SpecialButton button);
	}
}
