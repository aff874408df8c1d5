/*
 * Moves a boat along boatPositions as puzzles are solved. Awake sends it to the first position.
 * After that, position i+1 opens up when puzzle i is complete, in order, and the first unsolved
 * puzzle stops the chain. The moving flag and the tween's completion callback keep to one leg at a
 * time. The callback checks again on arrival, so puzzles solved during a leg queue up further
 * legs.
 */
using UnityEngine;
using DG.Tweening;

public class Level3Manager : AreaManager {

    [SerializeField] GameObject boat;
    [SerializeField] Transform[] boatPositions;
    [SerializeField] float speed;
    [SerializeField] float lookAheadSpeed;
    [SerializeField] BoxCollider endTrigger;

    int currPos;
    Vector3 boatsPos;
    Vector3 newPos;

    Vector3[] pos;

    float fracJ;
    float journeyL;
    float startTime;
    float moveTime;

    bool[] pathsCompleted;
    bool moving;

    private void Awake()
    {
        // One flag per position. Index i+1 records that the leg for puzzle i has begun, so
        // boatPositions needs at least one more entry than puzzle.
        pathsCompleted = new bool[boatPositions.Length];

        for (int i = 0; i < pathsCompleted.Length; i++)
        {
            pathsCompleted[i] = false;
        }

        currPos = 0;

        MoveBoat();
    }

    void MoveBoat()
    {
        boatsPos = boat.transform.position;
        newPos = boatPositions[currPos].position;
        // speed is seconds per unit of distance, so speed 0.5 over 20 units gives a 10-second
        // tween.
        moveTime = speed * Mathf.Abs((newPos - boatsPos).magnitude);

        boat.transform.DOMove(newPos, moveTime).OnComplete(() => { moving = false; CheckIfCanMove(); });

        // AxisConstraint.Y turns the boat only around its vertical axis, over lookAheadSpeed
        // seconds.
        boat.transform.DOLookAt(newPos, lookAheadSpeed, AxisConstraint.Y , null);

        // moving stays set until the boat arrives, which then checks for the next move.
        moving = true;

    }

    protected override void CheckPuzzleCompletions()
    {
        for (int i = 0; i < puzzle.Length; i++)
        {
            // Only checks while the boat is idle. CheckIfCanMove then walks the puzzles in order.
            if (puzzle[i].PuzzleCompleted && pathsCompleted[i+1] == false && moving == false)
            {
                CheckIfCanMove();
            }

        }

        base.CheckPuzzleCompletions();
        endTrigger.enabled = true;
    }

    /// <summary>
    /// ContextMenu lets this step be triggered by hand from the component's inspector menu.
    /// </summary>
    [ContextMenu("NextPoint")]
    void NextPoint()
    {
        currPos++;
        moving = true;
        // Marked before tweening, so the same leg cannot be started twice.
        pathsCompleted[currPos] = true;
        MoveBoat();
    }

    void CheckIfCanMove()
    {
        for (int i = 0; i < puzzle.Length; i++)
        {
            if (puzzle[i].PuzzleCompleted)
            {
                // At most one leg starts per call, because NextPoint sets moving. Later legs start
                // from the OnComplete callback.
                if (pathsCompleted[i+1] == false && moving == false)
                {
                    NextPoint();
                }
            } else
            {
                // Stops at the first unsolved puzzle, so later solved puzzles wait their turn.
                return;
            }
        }
    }
}
