/*
 * Waits until every balloon target in balloonTarget reports a hit, then completes the puzzle.
 * FixedUpdate polls each physics step until completion.
 */
using UnityEngine;

public class BalloonMiniPuzzle : PuzzleManager {

    [SerializeField] private AT_Target[] balloonTarget;

    void FixedUpdate () {
        if (!puzzleCompleted) CheckPuzzleCompletion();
    }

    protected override void CheckPuzzleCompletion () {
        for(int a = 0; a < balloonTarget.Length; a++) {
            if (!balloonTarget[a].targetHit) return;
        }

        // In the scene named "Level 5", the player's hands are emptied before the win is recorded.
        if (UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "Level 5")
            VR_Player.instance.RemoveItemsFromHands();

        base.CheckPuzzleCompletion();

    }
}
