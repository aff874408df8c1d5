/*
 * Ends the level when the player enters this trigger. A collision sound plays first. With all
 * puzzles done, the optional achievement is unlocked and the next level loads; otherwise the same
 * level reloads. Update also unlocks the finish teleport point for teleport players after
 * completion.
 */
using UnityEngine;
using Valve.VR;
using Valve.VR.InteractionSystem;

public class Level2Manager : AreaManager
{
    [SerializeField] AudioClip playerColSFX;
    [SerializeField] GameObject teleportFinish;

    [SerializeField] bool unlockAchieve;
    [SerializeField] Achievements achieveToUnlock;

    private void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.layer == LayerMask.NameToLayer("Player"))
        {
            if (AudioManager.instance)
            {
                AudioManager.instance.PlayOneShotSFX(playerColSFX, 1);
            }

            if (allPuzzlesComplete)
            {
                if (unlockAchieve)
                {
                    SteamAchievements.UnlockAchievement(achieveToUnlock);
                }

                SteamVR_LoadLevel.Begin("Level 3 - Arrow Time");
            }
            else
            {
                // Any entry before every puzzle is complete sends the player back to the start of
                // this level.
                RestartLevel();
            }
        }
    }

    void RestartLevel()
    {
        SteamVR_LoadLevel.Begin("Level 2 - Totem Down");
    }

    private void Update()
    {
        if (allPuzzlesComplete && VR_Player.instance.movementType == MovementType.Teleport)
        {
            // Runs every frame once the area is complete, unlocking the point again each time.
            teleportFinish.GetComponent<TeleportPoint>().SetLocked(false);
        }
    }
}
