/*
 * Base class for puzzles: subclasses poll their own win condition and call CheckPuzzleCompletion
 * here, which sets the completed flag and plays winSFX if a clip and an AudioManager exist.
 */
using UnityEngine;

public class PuzzleManager : MonoBehaviour
{
    protected bool puzzleCompleted = false;
    public AudioClip winSFX;


    public bool PuzzleCompleted { get => puzzleCompleted; set => puzzleCompleted = value; }

    protected virtual void CheckPuzzleCompletion () {
        puzzleCompleted = true;

        if (winSFX != null && AudioManager.instance != null)
            AudioManager.instance.PlayOneShotSFX(winSFX);
    }

    [ContextMenu("CompletePuzzle")]
    private void DebugPuzzle () {
        PuzzleCompleted = true;
    }
}
