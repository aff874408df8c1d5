/*
 * Puzzle manager that checks every LateUpdate, while puzzleCompleted is false, whether all totems
 * in its list report completed, and only then runs the base completion logic; an empty list passes
 * at once.
 */
using System.Collections.Generic;
using UnityEngine;

public class TD_Manager : PuzzleManager
{
    public List<TD_Totem> totems = new List<TD_Totem>();

    private void Awake()
    {
        puzzleCompleted = false;
    }

    private void LateUpdate()
    {
        if (!puzzleCompleted)
        { CheckPuzzleCompletion(); }
    }

    protected override void CheckPuzzleCompletion()
    {
        for(int i = 0; i < totems.Count; i++)
        {
            if (!totems[i].completed)
            { return; }
        }

        base.CheckPuzzleCompletion();
    }
}
