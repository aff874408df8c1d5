/*
 * Runs a timed archery puzzle as a three-state machine driven from Update. Starting waits until
 * any target is hit. Playing counts the timer down and checks whether every target is hit.
 * Finished shows a completion message. When the countdown goes below zero, every target is reset
 * and the puzzle returns to Starting with a fresh time. Completion is handed to the PuzzleManager
 * base once all targets report targetHit.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class AT_Manager : PuzzleManager
{
    public List<AT_Target> targets;

    public float timer;
    /// <summary>
    /// Seconds left in the current run. It is refilled from timer in Awake and on each restart.
    /// </summary>
    float countdownTime;

    public Canvas canvas;
    public TMP_Text timerText;
    public AudioSource source;

    public AudioClip clock;
    public AudioClip outOfTime;

    AT_PuzzleState puzzleState; 

	// Use this for initialization
	void Awake ()
    {
        puzzleState = AT_PuzzleState.Starting;
        countdownTime = timer;

        if (canvas == null)
        {
            canvas = GetComponentInChildren<Canvas>();
        }

        if (timerText == null)
        {
            // Depends on canvas having been resolved by the lookup above.
            timerText = canvas.GetComponentInChildren<TMP_Text>();
        }

        canvas.worldCamera = Camera.main;
	}

    // Update is called once per frame
    void Update()
    {
        switch (puzzleState)
        {
            case AT_PuzzleState.Starting:
                CheckForFirstHit();
                break;
            case AT_PuzzleState.Playing:
                // Checked before counting down, so a run ends on the frame after the value turns
                // negative. The early return skips that frame's completion check.
                if (countdownTime < 0)
                {
                    RestartPuzzle();
                    return;
                }

                CountdownTimer();
                CheckPuzzleCompletion();
                break;
            case AT_PuzzleState.Finished:
                // Runs every frame while Finished, setting the same text and stopping the source
                // again each time.
                FinishPuzzle();
                break;
        }
    }

    protected override void CheckPuzzleCompletion()
    {
        for (int i = 0; i < targets.Count; i++)
        {
            // Returns on the first target not yet hit. An empty list passes straight through and
            // finishes the puzzle.
            if (targets[i].targetHit == false)
            {
                return;
            }
        }

        puzzleState = AT_PuzzleState.Finished;
        base.CheckPuzzleCompletion();

    }

    void CheckForFirstHit()
    {
        for (int i =0;  i < targets.Count; i++)
        {
            // Any single hit starts the run. The loop does not stop there, so if several targets
            // are already hit, the clock clip is restarted once for each of them.
            if (targets[i].targetHit)
            {
                puzzleState = AT_PuzzleState.Playing;
                source.clip = clock;
                source.loop = true;
                source.Play();
            }
        }
    }

    void CountdownTimer()
    {
        countdownTime -= Time.deltaTime;
        // F2 keeps two decimals, so 12.3456 shows as 12.35.
        timerText.text = countdownTime.ToString("F2");
    }

    void RestartPuzzle()
    {
        puzzleState = AT_PuzzleState.Starting;
        source.Stop();
        source.clip = outOfTime;
        source.loop = false;
        source.Play();
        timerText.text = "Shoot the balloons!";

        // Clearing every target sends the next Update back to waiting for a fresh first hit.
        for (int i =0;  i < targets.Count; i++)
        {
            targets[i].ResetTarget();
        }

        countdownTime = timer;
    }

    void FinishPuzzle()
    {
        timerText.text = "Puzzle Complete!";
        source.Stop();
    }
}
