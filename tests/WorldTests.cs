/*
 * Scene tests drive world-interaction components frame by frame and then check the resulting scene
 * state. The tests cover three areas: a shield welding weapons and pulsing haptics, a bottle
 * message with a boat that carries the player, and a follow camera with depth normals. Each test
 * builds objects, sets their serialized fields through Set, and steps the host before any trigger
 * events are sent.
 */
using UnityEngine;
using UnityEngine.Playables;
using Valve.VR;
using Valve.VR.InteractionSystem;
using Xunit;

public class WorldTests : SceneTest
{
    [Fact]
    public void AWeaponEnteringIsWeldedWithAPulseToBothHandsAndReleasedOnExit()
    {
        SteamVR_Action_Vibration haptic = SteamVR_Actions.default_Haptic;
        Rigidbody shield = Add<Rigidbody>("Shield");
        ObjectAttach attach = shield.gameObject.AddComponent<ObjectAttach>().Set("rigid", shield).Set("haptics", true)
            .Set("vibrationAction", haptic).Set("left", SteamVR_Input_Sources.LeftHand).Set("right", SteamVR_Input_Sources.RightHand);
        // Only the sword gets a Rigidbody and an Interactable, so the dagger is the control case
        // and must stay unwelded.
        Collider sword = Body("Weapon"), dagger = Body("Weapon");
        sword.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        sword.gameObject.AddComponent<Interactable>();
        Host.Step();

        // A Player body is sent first, and no pulse is expected from it, so any pulses recorded
        // afterwards can only come from the weapons.
        Enter(attach, Body("Player"));
        Assert.Empty(haptic.pulses);
        Enter(attach, sword);
        Enter(attach, dagger);
        Assert.Same(shield, sword.GetComponent<FixedJoint>().connectedBody);
        Assert.Null(dagger.GetComponent<FixedJoint>());
        // Pulses are expected on both hands, with the left hand recorded before the right.
        Assert.Equal(new[] { SteamVR_Input_Sources.LeftHand, SteamVR_Input_Sources.RightHand }, haptic.pulses.Keys);

        Exit(attach, sword);
        // A frame passes before the joint is checked, so the release only has to be visible after
        // that frame.
        Host.Step();
        Assert.Null(sword.GetComponent<FixedJoint>());
        Assert.False(sword.GetComponent<Rigidbody>().isKinematic);
    }

    [Fact]
    public void TheBottleShowsItsTextOnceAndTheBoatCarriesThePlayerAboard()
    {
        AudioClip open = Clip("open");
        BottleMessageShow bottle = Add<BottleMessageShow>("Bottle").Set("text", Obj("Text")).Set("openBottleSFX", open);
        Get<GameObject>(bottle, "text").SetActive(false);
        Host.Step();
        bottle.ShowText();
        // The second call checks that the text shows only once: the open sound must be heard a
        // single time.
        bottle.ShowText();
        Assert.True(Get<GameObject>(bottle, "text").activeSelf);
        Assert.Equal(1, Heard(open));

        PlayableDirector boat = Add<PlayableDirector>("Boat");
        boat.transform.position = new Vector3(0, 0, 8);
        BoatTransition dock = Add<BoatTransition>("Dock").Set("boat", boat);
        Add<GameSettings>("GameSettings");
        Object.Instantiate(Rig.PlayerPrefab());
        Host.Step();
        VR_Player player = VR_Player.instance;
        player.AllowMovement();
        player.steamVRPlayer.hands[1].AttachObject(Obj("Paddle"));

        Enter(dock, player);
        // After 150 frames the boat at (0, 0, 8) should be playing and parenting the player at (0,
        // 1, 8), one unit above it.
        Host.Step(150);
        Assert.Equal(PlayState.Playing, boat.state);
        Assert.Same(boat.transform, player.transform.parent);
        Assert.False(player.canMove);
        Assert.Null(player.steamVRPlayer.hands[1].currentAttachedObject);
        Near(new Vector3(0, 1, 8), player.transform.position);
    }

    [Fact]
    public void TheFollowCameraEasesInFrontOfTheHeadAndDepthNormalsAreOn()
    {
        Camera head = Add<Camera>("Head");
        head.transform.position = new Vector3(0, 1.7f, 0);
        head.transform.rotation = Quaternion.Euler(0, 90, 0);
        head.gameObject.AddComponent<EnableDepthTexture>();
        SmoothCam follow = Add<SmoothCam>("Follow");
        follow.eyes = head;
        follow.distance = 2;
        Host.Step();
        // A yaw of 90 turns forward to +x, so two units ahead of the head is (2, 1.7, 0); after
        // one frame the camera should be 0.1 to 2.6 from that point.
        float first = Vector3.Distance(new Vector3(2, 1.7f, 0), follow.transform.position);
        Assert.InRange(first, 0.1f, 2.6f);
        Host.Step(200);
        Near(new Vector3(2, 1.7f, 0), follow.transform.position);
        Assert.Equal(90, follow.transform.rotation.eulerAngles.y, 1);
        Assert.Equal(DepthTextureMode.DepthNormals, head.depthTextureMode);
    }
}
