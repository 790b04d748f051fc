/*
 * Gameplay tests for the construction missions: road dropping and asphalting, barrier breaking,
 * pallet placing, floor brushing, drop zones and farmer hand IK. Each test builds a scene through
 * the SceneTest helpers, starts it with Play, drives a vehicle into targets with Visit or calls
 * mission methods directly, then advances time with Host.Run to check the percentage text,
 * briefings and level-complete panel. The Host.Run steps bracket each delayed effect, so that the
 * effect is checked both before and after it should happen.
 */
using System.Linq;
using DG.Tweening;
using RootMotion.FinalIK;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class ConstructionTests : SceneTest
{
    /// <summary>
    /// Makes the road pieces, tagged ARoad, 3 units apart on x, each with a child Top that the
    /// vehicles flatten.
    /// </summary>
    GameObject[] Roads(int count)
    {
        return Enumerable.Range(0, count).Select(i => { var r = Box("Road" + i, new Vector3(3 * i, 0, 0), 1, "ARoad"); Make("Top", r.transform); return r; }).ToArray();
    }

    [Fact]
    public void RoadPiecesCountOnceFlattenAndTheLastCompletesTheLevel()
    {
        Gameplay(1);
        Add<Mission7AI>("Mission7", mission.transform);
        var roads = Roads(3);
        var dropper = Vehicle<AsphaltDropper>("Dropper");
        Play(1.1f);
        // A repeat visit to the same piece must not count twice.
        Visit(dropper, roads[0]);
        Visit(dropper, roads[0]);
        // With three pieces, the text reads 0.0 after the first distinct piece and 50.0 after the
        // second, and the third completes the level.
        Assert.Equal("0.0", gm.percentText.text);
        Visit(dropper, roads[1]);
        Host.Run(0.5f);
        // After half a second the first piece's Top must have been flattened to a y scale of 0.1.
        Assert.Equal(("50.0", 0.1f), (gm.percentText.text, roads[0].transform.GetChild(0).localScale.y));
        Assert.False(gm.pnLevelComplete.activeSelf);
        Visit(dropper, roads[2]);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void AsphaltTurnsEachPieceOnceAndTheFenceGoalCompletes()
    {
        Gameplay(1, "Road done");
        var m8 = Add<Mission8AI>("Mission8", mission.transform);
        m8.smallQuads = new[] { Make("Quad") };
        // Three Fence-tagged objects are made before the roads, for the fence goal named in the
        // test.
        for (int i = 0; i < 3; i++) Make("Fence", null, true, "Fence");
        var roads = Roads(2);
        foreach (var r in roads) r.AddComponent<MeshRenderer>();
        var spreader = Vehicle<AsphaltSpreader>("Spreader");
        spreader.asphaltMaterial = new Material { color = Color.red };
        Play(1.1f);
        Visit(spreader, roads[0]);
        Visit(spreader, roads[0]);
        // With two pieces, one distinct visit already reads 50.0, and the second visit to road 0
        // adds nothing.
        Assert.Equal("50.0", gm.percentText.text);
        Assert.Equal(Color.red, roads[0].GetComponent<MeshRenderer>().material.color);
        Host.Run(0.5f);
        Assert.Equal(0f, roads[0].transform.GetChild(0).localScale.y);
        Visit(spreader, roads[1]);
        // The last piece must show the next briefing, hide the first small quad and complete the
        // level, all in the same call.
        Assert.Equal(("Road done", false, true), (Briefing, m8.smallQuads[0].activeSelf, gm.pnLevelComplete.activeSelf));
    }

    [Fact]
    public void EachBarrierBreaksOnceIntoDebris()
    {
        Gameplay(1, "Broken");
        var breaker = Vehicle<BreakingSideBarriers>("Truck");
        int particles = 0;
        // Counts how often the breaker raises its particle event.
        breaker.particleEmmit.AddListener(() => particles++);
        // The debris prefabs sit under an inactive parent, so only their clones, found by name
        // below, are active.
        var prefabs = Make("Prefabs", null, false).transform;
        breaker.gb = new[] { Make("Debris0", prefabs), Make("Debris1", prefabs) };
        var barrier = Box("Barrier", new Vector3(10, 0, 0), 1, "Barrier");
        Play(1.1f);
        Visit(breaker, barrier);
        // The first hit hides the barrier, emits once and sets the briefing.
        Assert.Equal((false, 1, "Broken"), (barrier.activeSelf, particles, Briefing));
        barrier.SetActive(true);
        // Reactivating the barrier and hitting it again must neither hide it nor emit, because
        // each barrier breaks only once.
        Visit(breaker, barrier);
        Assert.Equal((true, 1), (barrier.activeSelf, particles));
        // Debris1 lands offset by (1, 0, 1) from the barrier at (10, 0, 0), while Debris0 lands on
        // it.
        Assert.Equal(new Vector3(11, 0, 1), GameObject.Find("Debris1(Clone)").transform.position);
        Assert.Equal(new Vector3(10, 0, 0), GameObject.Find("Debris0(Clone)").transform.position);
    }

    [Fact]
    public void OnlyTheNextPalletIsPlacedOntoItsTargetAndTheArrowMovesOn()
    {
        Preferences.Instance.Level = 1;
        var placer = Vehicle<PlacingPalet>("Forklift");
        placer.arrowPointer = Add<LookAt>("Arrow");
        var rack = Make("Rack").transform;
        int placed = 0;
        placer.pickAbles = Enumerable.Range(0, 2).Select(i =>
        {
            // The pallets stand at x = 10 and x = 20, tagged Palet, each with a marker child and a
            // move to its own slot under the rack.
            var p = Box("Pallet" + i, new Vector3(10 * i + 10, 0, 0), 1, "Palet");
            Make("Marker", p.transform);
            var move = p.AddComponent<MoveTransform>();
            move.target = Make("Slot" + i, rack).transform;
            move.target.localPosition = new Vector3(i, 5, 0);
            move.onCompleteAction.AddListener(() => placed++);
            return p.transform;
        }).ToArray();
        Play(0.1f);
        Assert.Same(placer.pickAbles[0], placer.arrowPointer.lookingObj);
        // Reaching the second pallet out of turn must leave it untouched, with its tag unchanged.
        Visit(placer, placer.pickAbles[1].gameObject);
        Assert.Equal("Palet", placer.pickAbles[1].tag);
        Visit(placer, placer.pickAbles[0].gameObject);
        // Placing the first pallet moves the arrow on, enables the next pallet's collider and
        // hides the placed pallet's marker.
        Assert.Same(placer.pickAbles[1], placer.arrowPointer.lookingObj);
        Assert.True(placer.pickAbles[1].GetComponent<BoxCollider>().enabled);
        Assert.False(placer.pickAbles[0].GetChild(0).gameObject.activeSelf);
        // The move has not finished at 2.5 s, but it has finished by 3.0 s.
        Host.Run(2.5f);
        Assert.Equal(0, placed);
        Host.Run(0.5f);
        // The pallet ends up parented to the rack, at slot 0's local position (0, 5, 0).
        Assert.Equal((1, new Vector3(0, 5, 0)), (placed, placer.pickAbles[0].localPosition));
        Assert.Same(rack, placer.pickAbles[0].parent);
    }

    [Fact]
    public void BrushPaintsEachFloorTileOnceAndCompletesAt99Percent()
    {
        Gameplay(1);
        var brush = Make("Brush").AddComponent<PaintingBrush>();
        Make("Tip", brush.transform);
        (brush.workPercentValue, brush.workPercentFillImg) = (Add<Text>("Value"), Add<Image>("Fill"));
        (brush.camTrackPad, brush.pointerHand) = (Make("TrackPad"), Make("Hand"));
        brush.parentObject = Make("Floor").transform;
        // The first three tiles lie at x = 0 near the brush, and the other 97 lie at x = 5.
        // Painting the near ones gives 3 of 100, which is 3.0% and a fill of 0.03.
        for (int i = 0; i < 100; i++)
            Box("Tile" + i, new Vector3(i < 3 ? 0 : 5, 0, 2 + i), 1, "Floor", brush.parentObject).AddComponent<MeshRenderer>();
        Play(0.03f);
        Assert.Equal(("1.0%", true), (brush.workPercentValue.text, brush.pointerHand.activeSelf));
        Host.Run(1.1f);
        // Once the near tiles are done, the pointer hand is hidden.
        Assert.Equal(("3.0%", false), (brush.workPercentValue.text, brush.pointerHand.activeSelf));
        Assert.Equal(new Color(0.7686f, 0.6078f, 0.4705f, 1), brush.parentObject.GetChild(0).GetComponent<MeshRenderer>().material.color);
        Assert.Equal(0.03f, brush.workPercentFillImg.fillAmount, 3);
        Assert.False(gm.pnLevelComplete.activeSelf);
        // Moving the brush over the remaining tiles must finish them, show 100.0% and complete the
        // level.
        brush.transform.position = new Vector3(5, 0, 0);
        Host.Run(2.5f);
        Assert.Equal((true, "100.0%"), (gm.pnLevelComplete.activeSelf, brush.workPercentValue.text));
        // Every painted tile loses its Floor tag, so it cannot be counted again.
        Assert.All(Enumerable.Range(0, 100), i => Assert.Equal("Untagged", brush.parentObject.GetChild(i).tag));
        // Releasing the pointer sends the brush back to the origin within about a second.
        brush.OnPointerUp(new PointerEventData());
        Host.Run(1.1f);
        Assert.Equal(Vector3.zero, brush.transform.position);
    }

    [Fact]
    public void DropZonesToggleByNameAndTheLastDropCompletes()
    {
        Gameplay(1);
        var m4 = Add<Mission4AI>("Mission4", mission.transform);
        m4.pointingFingre = Make("Finger");
        m4.dropZones = new[] { Make("ZoneA", null, false), Make("ZoneB", null, false) };
        Play(0.1f);
        // Zones are matched by name: only ZoneB is turned on, and then only ZoneB is turned off.
        m4.ActiveDropZone("ZoneB");
        Assert.Equal((false, true), (m4.dropZones[0].activeSelf, m4.dropZones[1].activeSelf));
        m4.DeActiveDropZone("ZoneB");
        Assert.False(m4.dropZones[1].activeSelf);
        // The first call hides the finger but does not complete the level, even after 2.1 s.
        m4.Mission4Done();
        Assert.False(m4.pointingFingre.activeSelf);
        Host.Run(2.1f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        // The second call completes the level between 1.9 s and 2.1 s later.
        m4.Mission4Done();
        Host.Run(1.9f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.2f);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Fact]
    public void FarmerHandsFollowTheirIkWeightsAndTheObjectiveWaits()
    {
        Gameplay(1, "Picked");
        var m5 = Add<Mission5AI>("Mission5");
        var m7 = Add<Mission7AI>("Mission7");
        // Both missions share one FullBodyBipedIK, so each mission's picks and resets act on the
        // same effectors.
        m5.farmerBoy = m7.farmerBoy = Add<FullBodyBipedIK>("Farmer");
        var solver = m5.farmerBoy.solver;
        Play(0.1f);
        m5.RightHandPick();
        m7.LeftHandPick();
        Assert.Equal((1f, 1f), (solver.rightHandEffector.positionWeight, solver.leftHandEffector.positionWeight));
        m7.NormalizeHandEffects();
        m7.RightHandPick();
        // NormalizeHandEffects zeroes both hands, so only the right hand, picked again afterwards,
        // has weight 1.
        Assert.Equal((1f, 0f), (solver.rightHandEffector.positionWeight, solver.leftHandEffector.positionWeight));
        m5.NormalizeHandEffects();
        Assert.Equal(0f, solver.rightHandEffector.positionWeight);
        // The briefing must appear after about one second: it is not set at 0.9 s, but it is set
        // at 1.1 s.
        m7.LateMissionDone(1);
        Host.Run(0.9f);
        Assert.NotEqual("Picked", Briefing);
        Host.Run(0.2f);
        Assert.Equal("Picked", Briefing);
    }
}
