/*
 * Drives a sequence of discs: input goes only to the current disc, which moves on to the next disc
 * once its target angle is reached. The puzzle completes when all discs have been reached.
 */
using System.Collections.Generic;
using UnityEngine;

public class SD_Manager : PuzzleManager
{
    int currDisc;

    public List<SD_Disc> discs = new List<SD_Disc>();

    void Start()
    {
        currDisc = 0;
    }

    void Update()
    {
        if (!puzzleCompleted)
            CheckPuzzleCompletion();
    }

    protected override void CheckPuzzleCompletion () {
        if (discs[currDisc].rotationReached)
        {
            // When the last disc is reached, currDisc becomes discs.Count. The loop below then
            // finds every disc reached and completes the puzzle, so Update stops before that index
            // is used.
            currDisc++;
        }

        for (int i = 0; i < discs.Count; i++) {
            if (!discs[i].rotationReached) {
                return;
            }
        }

        base.CheckPuzzleCompletion();
    }

    public void RotateRing(int dir)
    {
        // Once every disc is done, currDisc equals discs.Count and input is dropped.
        if (currDisc < discs.Count)
            discs[currDisc].RotateRing(dir);
    }
}
