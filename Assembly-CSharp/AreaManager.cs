/*
 * Sets up the VR player when an area loads and tracks whether all of its puzzles are done. Start
 * spawns playerPrefab if no player exists, then waits frame by frame until GameSettings exists. It
 * applies the saved movement and rotation settings, places the player at startPos, and enables
 * movement, the UI laser and teleporting. FixedUpdate polls CheckPuzzleCompletions until
 * allPuzzlesComplete is set. Subclasses extend that method to react to each puzzle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AreaManager : MonoBehaviour
{
    [SerializeField] protected PuzzleManager[] puzzle;
    [SerializeField] protected Transform startPos;
    public GameObject teleportObject;

    protected bool allPuzzlesComplete;
    public GameObject playerPrefab;

    [SerializeField] protected GameObject laserPointer;

    protected virtual IEnumerator Start()
    {
        if (VR_Player.instance == null)
        {
            Debug.Log("No player in game");
            Instantiate(playerPrefab, startPos.position, startPos.rotation);
        }

        // Yields one frame at a time until GameSettings.instance exists, so the check below always
        // passes once the loop ends.
        while (!GameSettings.instance)
        {
            yield return null;
        }

        if (GameSettings.instance)
        {
            VR_Player.instance.moveSpeed = GameSettings.instance.saveData.moveSpeed;
            VR_Player.instance.SetMovement(GameSettings.instance.saveData.moveType);
            VR_Player.instance.SetRotation(GameSettings.instance.saveData.rotType);
            VR_Player.instance.rotationSpeed = GameSettings.instance.saveData.rotateSpeed;

            GameSettings.instance.justLoaded = false;
        }

        // Everything from here on reads VR_Player.instance, so it relies on a player existing by
        // this point.
        VR_Player.instance.SetTransform(startPos);
        VR_Player.instance.teleportObject = teleportObject;
        VR_Player.instance.AllowMovement();

        VR_Player.instance.SetUILaser(laserPointer);
        VR_Player.instance.SetUIInteractions(false);

        // Calls PauseUnPause only when Paused is true, so an unpaused player is left as is.
        if (VR_Player.instance.Paused)
        {
            VR_Player.instance.PauseUnPause();
        }

        if (VR_Player.instance.movementType == MovementType.Teleport)
        {
            teleportObject.SetActive(true);
        }
    }

    private void FixedUpdate()
    {
        // Once the flag is set, polling stops, and subclass overrides of CheckPuzzleCompletions no
        // longer run.
        if (!allPuzzlesComplete)
        {
            CheckPuzzleCompletions();
        }
    }

    protected virtual void CheckPuzzleCompletions()
    {
        for (int i = 0; i < puzzle.Length; i++)
        {
            // Returns at the first unfinished puzzle. An empty array marks the area complete on
            // the first poll.
            if (!puzzle[i].PuzzleCompleted)
            {
                return;
            }
        }

        allPuzzlesComplete = true;
    }
}
