/*
 * Opens a gate for each puzzle as it completes, swapping the gate's icon material and playing a
 * gate sound. It also moves a boat through boatPositions behind the open gates. Gates and
 * positions share indices: position i is reached only when gate i and every earlier gate are open.
 * CheckPuzzleCompletions handles newly solved puzzles, and CheckIfCanMove chains tweens one leg at
 * a time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Level4Manager : AreaManager 
{
    [SerializeField] Animator[] gateAnimations;
    [SerializeField] MeshRenderer[] gateIcons;
    [SerializeField] Material completedGateMaterial;
    bool[] completedGates;
    bool[] moved;
    [SerializeField] Transform[] boatPositions;
    [SerializeField] BoxCollider endCollider;
    [SerializeField] Transform boat;
    [SerializeField] float boatSpeed;
    bool moving;

    public AudioClip gateOpening;

    protected override IEnumerator Start()
    {
        // This override is not itself an iterator, so the arrays are filled at once. The base
        // coroutine's enumerator is then handed back for Unity to run.
        completedGates = new bool[gateAnimations.Length];
        // moved is indexed by gate number, so boatPositions needs at least as many entries as
        // gateAnimations.
        moved = new bool[boatPositions.Length];


        return base.Start();
    }


    protected override void CheckPuzzleCompletions()
    {

        for (int i = 0; i < puzzle.Length; i++)
        {
            // completedGates makes each gate open once. gateAnimations and gateIcons need at least
            // as many entries as puzzle.
            if (puzzle[i].PuzzleCompleted && completedGates[i] == false)
            {
                gateAnimations[i].SetTrigger("Open");
                completedGates[i] = true;
                gateIcons[i].material = completedGateMaterial;

                CheckIfCanMove();

                if (AudioManager.instance)
                {
                    AudioManager.instance.PlayOneShotSFX(gateOpening, 1, transform.position);
                }
            }
        }

        base.CheckPuzzleCompletions();
        endCollider.enabled = true;
    }

    /// <summary>
    /// The boat follows the gates in order and stops at the first closed one. Each position is
    /// tweened to only once, and only after the boat reached the one before.
    /// </summary>
    void CheckIfCanMove()
    {
        for (int i = 0; i < completedGates.Length; i++)
        {
            if (completedGates[i])
            {
                if (moved[i] == false && moving == false)
                {
                    // Tween time is distance times boatSpeed, so 8 units at 0.5 takes 4 seconds.
                    // On arrival, the callback clears moving and checks again for the next open
                    // gate.
                    float dist = Vector3.Distance(boat.position, boatPositions[i].position);
                    boat.DOMove(boatPositions[i].position, dist*boatSpeed).OnComplete(() => { moving = false; CheckIfCanMove(); });
                    // Setting both flags at once blocks any further leg during this pass of the
                    // loop.
                    moved[i] = true;
                    moving = true;
                }
            } else
            {
                // A closed gate ends the walk, so positions past it wait even if their gates are
                // open.
                return;
            }
        }
    }
}
