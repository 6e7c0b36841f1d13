/*
 * Draws one door on the level-select screen for the current game mode. The door shows its 1-based
 * number, a cheese sprite for collected cheese, a gold or standard door, and a lock that replaces
 * the number. Init stores the status and draws it; PuzzleModeSwitched redraws for another mode.
 */
using TMPro;
using RenleDex;
using UnityEngine;

public class LevelDoor : MonoBehaviour {

    public TextMeshPro levelLabel;
    public SpriteRenderer doorRenderer;
    public SpriteRenderer cheeseRenderer;
    public SpriteRenderer lockRenderer;

    public Sprite casualDoor;
    public Sprite puzzleDoor;
    public Sprite puzzleDoorGold;
    public Sprite casualLock;
    public Sprite puzzleLock;
    public Sprite[] levelCheeseSprites;

    public LevelsLayer levelsLayer;

	private LevelPlayerStatus levelStatus;

    private GameMode currentMode;

    public void Init(LevelPlayerStatus aLevelStatus, GameMode gameMode, LevelsLayer aLevelsLayer) {
        levelStatus = aLevelStatus;
        // levelIndex is 0-based and the label is 1-based, so index 0 shows "1".
        levelLabel.text = (levelStatus.levelIndex + 1).ToString();

        levelsLayer = aLevelsLayer;

        PuzzleModeSwitched(gameMode);
    }

    public void PuzzleModeSwitched(GameMode gameMode) {

        currentMode = gameMode;

        int numCheeseForMode = levelStatus.NumCheeseForMode(gameMode);
        bool lockedForMode = levelStatus.LockedForMode(gameMode);
        bool goldenFinish = levelStatus.GoldenFinishForMode(gameMode);

        // set cheese
        numCheeseForMode = Mathf.Clamp(numCheeseForMode, 0, 3);

        // do not show a cheese block if no cheese has been found
        cheeseRenderer.sprite = numCheeseForMode == 0 ? null : levelCheeseSprites[numCheeseForMode - 1];

        // displayed gold door vs standard door
        if (goldenFinish) {
            doorRenderer.sprite = puzzleDoorGold;
        }
        else {
            doorRenderer.sprite = gameMode == GameMode.Casual ? casualDoor : puzzleDoor;
        }
        
        if (lockedForMode) {
            levelLabel.gameObject.SetActive(false);
            lockRenderer.sprite = gameMode == GameMode.Casual ? casualLock : puzzleLock;
            lockRenderer.gameObject.SetActive(true);
        }
        else {
            levelLabel.gameObject.SetActive(true);
            lockRenderer.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Passes the 1-based level number and does nothing while the level is locked in the mode last
    /// shown.
    /// </summary>
    void OnLevelSelected()
    {
        if (!levelStatus.LockedForMode(currentMode))
        {
            levelsLayer.OnLevelSelected(levelStatus.levelIndex + 1);
        }
    }

}
