/*
 * Drives the Level 3, 4 and 5 managers frame by frame through Host.Step and checks where the boat,
 * the gates and the player end up as puzzles are completed. Each test builds the objects it needs
 * and wires them into the manager with Set under the names given. It then alternates steps with
 * changes to PuzzleManager.PuzzleCompleted or to transforms, and asserts the outcome after each
 * change. Points is the shared boat route that every level test follows.
 */
using DG.Tweening;
using UnityEngine;
using Xunit;

public class BoatTests : SceneTest
{
    /// <summary>
    /// Route (0,0,0), then (0,0,10), then (10,0,10); the last leg runs along +X, and the final yaw
    /// check of 90 degrees relies on that.
    /// </summary>
    static readonly Vector3[] Points = { new Vector3(0, 0, 0), new Vector3(0, 0, 10), new Vector3(10, 0, 10) };

    /// <summary>
    /// Builds a fresh, unparented transform for each route point, so every test gets its own route
    /// objects.
    /// </summary>
    static Transform[] PointTransforms()
    {
        var points = new Transform[Points.Length];
        for (int i = 0; i < points.Length; i++) points[i] = Obj("Point" + i, null, Points[i]).transform;
        return points;
    }

    [Fact]
    public void Level3BoatGoesToTheStartThenOnePointPerPuzzleInOrder()
    {
        Level3Manager level = Rig.Level<Level3Manager>("Level 3 - Arrow Time", Vector3.zero);
        // The level is kept inactive while its fields are set and switched on once wiring is done,
        // so it first runs with every reference in place.
        level.gameObject.SetActive(false);
        PuzzleManager first = Add<PuzzleManager>("First"), second = Add<PuzzleManager>("Second");
        GameObject boat = Obj("Boat", null, new Vector3(0, 0, -5));
        level.Set("puzzle", new[] { first, second }).Set("boat", boat).Set("boatPositions", PointTransforms())
            .Set("speed", 0.1f).Set("lookAheadSpeed", 0.1f).Set("endTrigger", Add<BoxCollider>("End"));
        level.gameObject.SetActive(true);
        Host.Step(30);
        Near(Points[0], boat.transform.position);

        // Only the second puzzle is done, so the boat must stay at the start: puzzles are taken in
        // order, and a later one cannot move it on.
        second.PuzzleCompleted = true;
        Host.Step(60);
        Near(Points[0], boat.transform.position);

        // The second puzzle is reset so that completing the first moves the boat by exactly one
        // point, to Points[1].
        second.PuzzleCompleted = false;
        first.PuzzleCompleted = true;
        Host.Step(60);
        Near(Points[1], boat.transform.position);

        second.PuzzleCompleted = true;
        Host.Step(60);
        Near(Points[2], boat.transform.position);
        // Facing from (0,0,10) toward (10,0,10) is the +X direction, which is a yaw of 90 degrees;
        // the check compares to one decimal place.
        Assert.Equal(90, boat.transform.rotation.eulerAngles.y, 1);
    }

    [Fact]
    public void Level4OpensEachCompletedGateAndTheBoatFollowsGateByGate()
    {
        Level4Manager level = Rig.Level<Level4Manager>("Level 4", Vector3.zero);
        PuzzleManager[] puzzles = { Add<PuzzleManager>("A"), Add<PuzzleManager>("B"), Add<PuzzleManager>("C") };
        Animator[] gates = { Add<Animator>("GateA"), Add<Animator>("GateB"), Add<Animator>("GateC") };
        MeshRenderer[] icons = { Add<MeshRenderer>("IconA"), Add<MeshRenderer>("IconB"), Add<MeshRenderer>("IconC") };
        var done = new Material("Done");
        Transform boat = Obj("Boat", null, new Vector3(0, 0, -5)).transform;
        level.gateOpening = Clip("gate");
        level.Set("puzzle", puzzles).Set("gateAnimations", gates).Set("gateIcons", icons).Set("completedGateMaterial", done)
            .Set("boatPositions", PointTransforms()).Set("endCollider", Add<BoxCollider>("End")).Set("boat", boat).Set("boatSpeed", 0.1f);
        Host.Step();

        puzzles[0].PuzzleCompleted = true;
        Host.Step(30);
        Assert.Equal(new[] { "Open" }, gates[0].triggers);
        Assert.Same(done, icons[0].material);
        Assert.Equal(1, Heard(level.gateOpening));
        Near(Points[0], boat.position);

        // Completing C while B is still open to completion opens gate C alone. Gate B gets no
        // trigger and no icon material, and the boat must not pass it, so it stays at Points[0].
        puzzles[2].PuzzleCompleted = true;
        Host.Step(60);
        Assert.Equal(new[] { "Open" }, gates[2].triggers);
        Assert.Empty(gates[1].triggers);
        Assert.Null(icons[1].material);
        Near(Points[0], boat.position);
    }

    [Fact]
    public void Level5CarriesThePlayerToTheStartLockedThenReleasesIt()
    {
        Level5Manager level = Rig.Level<Level5Manager>("Level 5", Vector3.zero);
        GameObject boat = Obj("Boat", null, new Vector3(0, 0, -20));
        PortalCamera portal = Add<PortalCamera>("PortalCamera");
        Transform end = Obj("End").transform;
        portal.Set("basePortal", Obj("Base", null, new Vector3(100, 0, 0)).transform).Set("endPortal", end);
        level.Set("boat", boat).Set("beginPos", Obj("Begin", null, new Vector3(0, 0, 5)).transform)
            .Set("transitionTime", 1f).Set("portalCam", portal);
        Host.Step(2);
        // The player instance is read only after the first two steps, once the level has run and
        // the player exists.
        VR_Player player = VR_Player.instance;
        Host.Step(20);
        // Mid-transition, the player rides the boat as its child, cannot move, and sits one unit
        // above the boat.
        Assert.Same(boat.transform, player.transform.parent);
        Assert.False(player.canMove);
        Near(boat.transform.position + Vector3.up, player.transform.position);

        Host.Step(40);
        // After the transition, the player is unparented, free to move, and left one unit above
        // Begin at (0,0,5).
        Assert.Null(player.transform.parent);
        Assert.True(player.canMove);
        Near(new Vector3(0, 1, 5), player.transform.position);
        // The camera carries the player's offset from End over to Base. The X and Z offset of
        // (0,5) from End at the origin, added to Base at (100,0,0), gives X 100 and Z 5.
        Near(new Vector3(100, 2.7f, 5), portal.transform.position);
        Near(Vector3.forward, portal.transform.forward);
        // Turning End by 90 degrees of yaw turns that offset back by 90 degrees: (0,0,5) becomes
        // (-5,0,0). So the camera sits at (95,2.7,0) and faces -X instead of +Z.
        end.rotation = Quaternion.Euler(0, 90, 0);
        Host.Step();
        Near(new Vector3(95, 2.7f, 0), portal.transform.position);
        Near(-Vector3.right, portal.transform.forward);
    }
}
