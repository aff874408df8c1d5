/*
 * Keeps one indicator in step with each puzzle's completion. Once all puzzles are complete, it
 * opens the door and activates the level transition the first time the player enters this trigger.
 */
using UnityEngine;

public class Level1Manager : AreaManager {

    public Animator Door;
    bool doorOpened;


    [SerializeField] protected GameObject[] indicators;

    public GameObject levelTransition;

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.gameObject.layer == LayerMask.NameToLayer("Player") && allPuzzlesComplete && doorOpened == false)
        {
            // Set before opening, so later entries into the trigger do nothing.
            doorOpened = true;
            Door.SetTrigger("Open");
            levelTransition.SetActive(true);
        }

    }

    protected override void CheckPuzzleCompletions()
    {

        for (int i = 0; i < puzzle.Length; i++)
        {
            // indicators needs at least as many entries as puzzle. Each one is switched to match
            // its puzzle on every poll.
            indicators[i].SetActive(puzzle[i].PuzzleCompleted);
        }

        base.CheckPuzzleCompletions();
    }
}
