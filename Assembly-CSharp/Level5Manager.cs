/*
 * Starts the final area with the player riding in on a boat. After one frame it spawns the player
 * if needed, applies saved settings, seats the player one unit up on the boat with movement
 * disabled, and tweens the boat to beginPos over transitionTime. EnablePlayer runs when the tween
 * completes; it detaches the player and restores movement. Start also points the portal camera at
 * the player's view camera.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Level5Manager : AreaManager
{
    [SerializeField] GameObject boat;
    [SerializeField] Transform beginPos;
    [SerializeField] float transitionTime;
    [SerializeField] float playerBoatTransitionTime;

    [SerializeField] PortalCamera portalCam;

    protected override IEnumerator Start()
    {
        // Unlike the base, it waits only a single frame rather than until GameSettings exists, so
        // the settings are skipped if GameSettings is still missing.
        yield return null;

        if (VR_Player.instance == null)
        {
            // Spawns at the prefab's own position, since the player is placed on the boat below.
            Instantiate(playerPrefab);
        }

        if (GameSettings.instance)
        {
            VR_Player.instance.SetMovement(GameSettings.instance.saveData.moveType);
            VR_Player.instance.SetRotation(GameSettings.instance.saveData.rotType);
            VR_Player.instance.moveSpeed = GameSettings.instance.saveData.moveSpeed;
            VR_Player.instance.rotationSpeed = GameSettings.instance.saveData.rotateSpeed;

            GameSettings.instance.justLoaded = false;
        }

        VR_Player.instance.transform.parent = boat.transform;
        // One unit above the boat's origin in the boat's local space.
        VR_Player.instance.transform.localPosition = Vector3.up;
        VR_Player.instance.transform.localRotation = Quaternion.identity;
        VR_Player.instance.DisableMovement();
        VR_Player.instance.SetUILaser(laserPointer);

        boat.transform.DOMove(beginPos.position, transitionTime).OnComplete(EnablePlayer);

        VR_Player.instance.teleportObject = teleportObject;

        VR_Player.instance.SetUIInteractions(false);

        if (VR_Player.instance.movementType == MovementType.Teleport)
        {
            teleportObject.SetActive(true);
        }

        // PortalCamera skips its updates while pCam is null, so this enables it for the current
        // player.
        portalCam.pCam = VR_Player.instance.viewCam.transform;

    }

    void EnablePlayer()
    {
        VR_Player.instance.transform.parent = null;
        VR_Player.instance.AllowMovement();
    }
}
