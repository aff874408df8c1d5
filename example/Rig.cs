using UnityEngine;
using Valve.VR;
using Hand = Valve.VR.InteractionSystem.Hand;

/// <summary>
/// The host's part: builds the objects that the game's scenes hold, as their scene files would.
/// </summary>
public static class Rig
{
    /// <summary>The VR player prefab: rig, head camera, two hands, pause menu and UI kit, bound to the default actions.</summary>
    public static GameObject PlayerPrefab()
    {
        if (SteamVR_Input.actions == null)
        {
            SteamVR_Actions.PreInitialize();
        }

        var rig = new GameObject("Player") { isPrefab = true, layer = LayerMask.NameToLayer("Player") };
        rig.AddComponent<Rigidbody>().isKinematic = true;
        Camera head = Child(rig, "VRCamera", new Vector3(0, 1.7f, 0)).AddComponent<Camera>();
        head.gameObject.tag = "MainCamera";
        GameObject menu = Child(rig, "PauseMenu", Vector3.zero);
        menu.SetActive(false);

        VR_Player player = rig.AddComponent<VR_Player>();
        player.viewCam = head;
        player.menuUI = menu;
        player.UIKitPrefabs = Child(rig, "UIKitPrefabs", Vector3.zero);
        player.walkSource = SteamVR_Input_Sources.LeftHand;
        player.rotateSource = SteamVR_Input_Sources.RightHand;
        player.walkAction = SteamVR_Actions.default_joystickWalk;
        player.rotateAction = SteamVR_Actions.default_RotatePlayer;
        player.steamVRPlayer = rig.AddComponent<Valve.VR.InteractionSystem.Player>();
        player.steamVRPlayer.hands = new[]
        {
            Child(rig, "LeftHand", new Vector3(-0.3f, 1, 0.3f)).AddComponent<Hand>(),
            Child(rig, "RightHand", new Vector3(0.3f, 1, 0.3f)).AddComponent<Hand>(),
        };
        return rig;
    }

    /// <summary>What every level holds besides its puzzles: settings, audio, the start point, laser and teleport area.</summary>
    public static T Level<T>(string scene, Vector3 start) where T : AreaManager, new()
    {
        Host.Reset(scene);
        new GameObject("GameSettings").AddComponent<GameSettings>();
        new GameObject("AudioManager").AddComponent<AudioManager>();
        var startPos = new GameObject("StartPos");
        startPos.transform.position = start;
        var teleport = new GameObject("TeleportArea");
        teleport.SetActive(false);

        T level = new GameObject(typeof(T).Name).AddComponent<T>();
        level.playerPrefab = PlayerPrefab();
        level.teleportObject = teleport;
        return level.Set("puzzle", new PuzzleManager[0]).Set("startPos", startPos.transform).Set("laserPointer", new GameObject("LaserPointer"));
    }

    public static GameObject Child(GameObject parent, string name, Vector3 localPosition)
    {
        var child = new GameObject(name);
        child.transform.parent = parent.transform;
        child.transform.localPosition = localPosition;
        return child;
    }
}
