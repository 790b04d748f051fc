/*
 * Tests the machine scripts. The crane, excavator joints and pump nozzle are driven by setting
 * CF2Input axes through Axes and letting time run. The hook, cage, digging, belt, cut-scene and
 * traffic scripts are driven by moving objects onto their targets and advancing time. Assertions
 * check joint angles against the configured limits, the tags and active flags that mark each step,
 * and the mission briefing shown when an objective completes.
 */
using System.Linq;
using ControlFreak2;
using RootMotion.FinalIK;
using UnityEngine;
using Xunit;

public class MachineTests : SceneTest
{
    /// <summary>
    /// Sets each named axis to the same value.
    /// </summary>
    static void Axes(float value, params string[] names) { foreach (var n in names) CF2Input.SetAxis(n, value); }

    [Fact]
    public void CraneAxesMovePartsWithinSignedLimitsAndOnlyAtFullDeflection()
    {
        var crane = Add<MobileCrane>("Crane");
        crane.rotatPart = Make("Turntable").transform;
        crane.bigPart = Make("Boom").transform;
        crane.innerPart = Make("Inner").transform;
        crane.rope = Make("Rope").transform;
        crane.hookPos = Make("HookPos", crane.innerPart).transform;
        crane.hook = Make("Hook").transform;
        (crane.bigPartMin, crane.bigPartMax, crane.minRotatePart, crane.maxRotatePart) = (-5, 5, -3, 3);
        (crane.minInnerPart, crane.maxOutInnerPart, crane.ropeExtensionMinValue, crane.ropeExtensionMaxValue) = (0, 0.2f, 0.55f, 2);
        // At 0.9 deflection nothing moves: boom angle and inner offset stay 0 and rope scale stays
        // 1, so parts respond only to full ±1 input.
        Axes(0.9f, "BigPart", "InnerPart", "Rope", "StateRotatPart");
        Play(0.5f);
        Assert.Equal((0f, 0f, 1f), (crane.bigPart.localEulerAngles.z, crane.innerPart.localPosition.x, crane.rope.localScale.y));
        Axes(1, "BigPart", "InnerPart", "Rope");
        Axes(-1, "StateRotatPart");
        Host.Run(0.5f);
        // At full input the boom reaches its max of 5. The turntable, driven at -1, wraps to 357,
        // which is -3 written as a Euler angle.
        Assert.Equal((5f, 357f), (crane.bigPart.localEulerAngles.z, crane.rotatPart.localEulerAngles.y));
        Assert.InRange(crane.innerPart.localPosition.x, 0.2f, 0.25f);
        // The rope scale shrinks to 0.5 and its z angle of 355 is -5. The hook is kept on hookPos.
        Assert.Equal(0.5f, crane.rope.localScale.y, 3);
        Assert.Equal(355f, crane.rope.localEulerAngles.z);
        Assert.Equal(crane.hookPos.position, crane.hook.position);
        // Reversing the boom and rope drives the boom to -5 (355) and grows the rope to about 2.
        Axes(-1, "BigPart", "Rope");
        Host.Run(1);
        Assert.Equal(355f, crane.bigPart.localEulerAngles.z);
        Assert.InRange(crane.rope.localScale.y, 2, 2.11f);
    }

    [Theory]
    [InlineData(1, "Untagged")]
    [InlineData(5, "Pick")]
    public void HookPicksCarriesAndDropsEachPickableThenCompletes(int level, string tagLater)
    {
        // The level picks the tag a carried pickable ends with: "Untagged" on level 1, and "Pick"
        // again on level 5.
        Preferences.Instance.Level = level;
        Gameplay(5, "Carried");
        var hook = Add<HookPick>("Hook");
        Make("_Right", hook.transform);
        hook.tagsToBePicked = "Pick";
        hook.pickAbles = new[] { Box("P0", new Vector3(0, 0, 10), 1, "Pick"), Box("P1", new Vector3(10, 0, 10), 1, "Pick") };
        // P1's collider is off and its marker hidden at first; the later OpenHands re-enables
        // both.
        hook.pickAbles[1].GetComponent<BoxCollider>().enabled = false;
        hook.objectsAnim = hook.pickAbles.Select(p => Make(p.name, null, false)).ToArray();
        foreach (var p in hook.pickAbles) Make("Marker", p.transform, p.name == "P0");
        Play(0.1f);
        // OpenHands swings the right hand to x 90 within 2.1 s.
        hook.OpenHands();
        Host.Run(2.1f);
        Assert.Equal(90f, hook.rightHand.localEulerAngles.x);
        hook.transform.position = new Vector3(0, 0, 10);
        // Over P0 the pick happens between 1.9 and 2.1 s. The hand returns to 0, P0 is untagged,
        // its animation object is shown and its marker is hidden.
        Host.Run(1.9f);
        Assert.Equal("Pick", hook.pickAbles[0].tag);
        Host.Run(0.2f);
        Assert.Equal((0f, "Untagged", true, false), (hook.rightHand.localEulerAngles.x, hook.pickAbles[0].tag, hook.objectsAnim[0].activeSelf, hook.pickAbles[0].transform.GetChild(0).gameObject.activeSelf));
        hook.transform.position = new Vector3(5, 3, 0);
        Host.Run(0.1f);
        // The carried object hangs 0.75 below the hook: the hook at (5, 3, 0) holds P0 at (5,
        // 2.25, 0).
        Assert.Equal(new Vector3(5, 2.25f, 0), hook.pickAbles[0].transform.position);
        Host.Run(2);
        Assert.Equal(tagLater, hook.pickAbles[0].tag);
        hook.OpenHands();
        Assert.True(hook.pickAbles[1].GetComponent<BoxCollider>().enabled);
        Assert.True(hook.pickAbles[1].transform.GetChild(0).gameObject.activeSelf);
        hook.transform.position = new Vector3(10, 0, 10);
        Host.Run(2.1f);
        hook.OpenHands();
        Host.Run(1.9f);
        Assert.NotEqual("Carried", Briefing);
        Host.Run(0.2f);
        Assert.Equal(("Carried", tagLater), (Briefing, hook.pickAbles[1].tag));

        // Mission1Done hands the hook Mission1AI's own pickables. Picking Q0 then shows its
        // placing object and untags Q0.
        var m1 = Add<Mission1AI>("Mission1");
        m1.HP = hook;
        m1.pickAbles = new[] { Box("Q0", new Vector3(20, 0, 0), 1, "Pick") };
        m1.placingObject = new[] { Make("Q0") };
        Host.Run(0.1f);
        m1.Mission1Done();
        Assert.Equal(m1.pickAbles, hook.pickAbles);
        hook.transform.position = new Vector3(20, 0, 0);
        Host.Run(2.1f);
        Assert.True(m1.placingObject[0].activeSelf);
        Assert.Equal("Untagged", m1.pickAbles[0].tag);
    }

    [Fact]
    public void CageIsRebuiltPieceByPieceThenAdvancesHookAndMission()
    {
        Gameplay(1, "Cage built");
        // A HookPick with no pickables gives the cage a hook to advance.
        Add<HookPick>("Hook").pickAbles = new GameObject[0];
        var cage = Add<CageConstruction>("Cage");
        cage.gameObject.AddComponent<MeshRenderer>();
        Make("OldCage", cage.transform);
        // The cage reacts to the object named by otherName. Moving Grid onto it within 0.1 s hides
        // Grid's renderer and the old cage child, and gathers the pieces at Grid's origin.
        cage.otherName = "Grid";
        cage.timeToAdd = 0.2f;
        var grid = Box("Grid", new Vector3(0, 0, 20));
        grid.AddComponent<MeshRenderer>();
        var pieces = new[] { new Vector3(1, 0, 0), new Vector3(0, 2, 0) }.Select(p => { var g = Make("Piece", grid.transform); g.transform.localPosition = p; return g.transform; }).ToArray();
        Play(0.1f);
        grid.transform.position = Vector3.zero;
        Host.Run(0.1f);
        Assert.False(grid.GetComponent<MeshRenderer>().enabled);
        Assert.False(cage.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(Vector3.zero, pieces[1].position);
        // With timeToAdd 0.2, both pieces are back at their local offsets within the next second.
        Host.Run(1);
        Assert.Equal(new Vector3(1, 0, 0), pieces[0].localPosition);
        Assert.Equal(new Vector3(0, 2, 0), pieces[1].localPosition);
        Host.Run(1.9f);
        // The briefing shows and the cage deactivates by 3 s after Grid arrives.
        Assert.Equal("Cage built", Briefing);
        Assert.False(cage.gameObject.activeSelf);
    }

    [Fact]
    public void ExcavatorJointsFollowAxesAndTheHandDigsInOrderIntoTheTrolley()
    {
        Gameplay(1, "Trolley full");
        var control = Add<ExcavatorControl>("Excavator");
        control.body = Make("Body").transform;
        control.lBow = Make("Boom").transform;
        control.arm = Make("Arm").transform;
        // The hand box is kept far away with its collider off; the test expects that collider
        // re-enabled 3.5 s after the trolley fills.
        control.hand = Box("Hand", new Vector3(0, -50, 0)).transform;
        control.hand.GetComponent<BoxCollider>().enabled = false;
        (control.maxBody, control.maxLBow, control.maxArm, control.maxHand) = (1.5f, 1.5f, 1.5f, 3);
        Axes(1, "ExcvatorBody", "ExcvatorArm", "ExcvatorForeArm", "ExcvatorHand");

        var digger = Box("Bucket", new Vector3(0, 50, 0)).AddComponent<ExcavatorHandDigging>();
        digger.gameObject.AddComponent<Rigidbody>();
        digger.GetComponent<BoxCollider>().isTrigger = true;
        digger.pondObjects = new[] { Make("Pond0"), Make("Pond1"), Make("Pond2") };
        for (int i = 0; i < 3; i++) digger.pondObjects[i].transform.position = new Vector3(10 * i, 0, 0);
        digger.sandInTroley = new[] { Make("Sand0", null, false), Make("Sand1", null, false) };
        (digger.sandInHand, digger.arrowInTroley, digger.arrowInPond) = (Make("InHand", null, false), Make("ArrowT"), Make("ArrowP"));
        digger.sandParticle = Add<ParticleSystem>("Particles");
        Box("Trolley", new Vector3(0, 0, 30), 1, "Troley");
        Play(1);
        Assert.Equal((1.5f, 1.5f, 1.5f, 3f), (control.body.localEulerAngles.y, control.lBow.localEulerAngles.z, control.arm.localEulerAngles.z, control.hand.localEulerAngles.z));
        // The bucket visits Pond1, the trolley, Pond0, the trolley, Pond1 and the trolley, each
        // for 0.05 s and then away. Afterwards both ponds must be hidden, Sand0 shown and Sand1
        // still hidden.
        foreach (var at in new[] { new Vector3(10, 0, 0), new Vector3(0, 0, 30), Vector3.zero, new Vector3(0, 0, 30), new Vector3(10, 0, 0), new Vector3(0, 0, 30) })
        {
            digger.transform.position = at;
            Host.Run(0.05f);
            digger.transform.position = new Vector3(0, 50, 0);
            Host.Run(0.05f);
        }
        Assert.Equal((false, false, true), (digger.pondObjects[0].activeSelf, digger.pondObjects[1].activeSelf, digger.sandInTroley[0].activeSelf));
        Assert.False(digger.sandInTroley[1].activeSelf);
        Assert.Equal("Trolley full", Briefing);
        Assert.True(digger.sandParticle.isPlaying);
        Host.Run(3.5f);
        Assert.True(control.hand.GetComponent<BoxCollider>().enabled);
    }

    [Fact]
    public void HandShowsItsLoadAtAWellAndTheBeltScrollsWithSpeed()
    {
        // Entering the "Well"-tagged box shows the hand's load.
        var hand = Box("Hand", new Vector3(0, 0, 10)).AddComponent<ExcavatorHand>();
        hand.gameObject.AddComponent<Rigidbody>();
        hand.GetComponent<BoxCollider>().isTrigger = true;
        var load = Make("Load", hand.transform, false);
        Box("Well", Vector3.zero, 1, "Well");
        var belt = Make("Belt").AddComponent<ExcavatorBeltMoving>();
        belt.gameObject.AddComponent<MeshRenderer>();
        belt.rccRB = Add<Rigidbody>("Body");
        belt.rccRB.velocity = new Vector3(0, 0, 2);
        Play(0.5f);
        Assert.False(load.activeSelf);
        hand.transform.position = Vector3.zero;
        Host.Run(0.5f);
        Assert.True(load.activeSelf);
        float offset = belt.rend.material.GetTextureOffset("_MainTex").x;
        // The offset tracks local forward speed times time: 2 m/s over 1 s gives 2.
        Assert.Equal(2, offset, 1);
        (belt.rccRB.transform.localEulerAngles, belt.rccRB.velocity) = (new Vector3(0, 90, 0), new Vector3(4, 0, 0));
        Host.Run(0.5f);
        Assert.Equal(offset + 2, belt.rend.material.GetTextureOffset("_MainTex").x, 2);
    }

    [Fact]
    public void PumpNozzleMovesWithinRangesAndItsEvents()
    {
        var pump = Add<PumpController>("Pump");
        pump.MoveIt = Make("Nozzle");
        (pump.horizontalMax, pump.VerticalMin, pump.HorizontalSpeed, pump.VerticalSpeed) = (0.5f, -0.2f, 1, 1);
        pump.WeightHandler = Add<CCDIK>("IK");
        pump.PumpParticles = Make("Particles", null, false);
        Axes(1, "Horizontal");
        Axes(-1, "Vertical");
        Play(1);
        // One second at full input clamps the nozzle to (0.5, 0, -0.2). The horizontal axis drives
        // x and the vertical axis drives z.
        Assert.Equal(new Vector3(0.5f, 0, -0.2f), pump.MoveIt.transform.localPosition);
        pump.ShiftWeight();
        pump.OnPumpStart();
        // ShiftWeight sets the IK weight to 1, and OnPumpStart shows the particles.
        Assert.Equal(1, pump.WeightHandler.solver.IKPositionWeight);
        Assert.True(pump.PumpParticles.activeSelf);
    }

    [Fact]
    public void CutSceneHandsOverToWalkingThenToDriving()
    {
        Gameplay(1);
        var m10 = Add<Mission10AI>("Mission10");
        // Fills each public field of Mission10AI with a fresh object named after it; only
        // "animations" starts active.
        foreach (var f in typeof(Mission10AI).GetFields()) f.SetValue(m10, Make(f.Name, null, f.Name == "animations"));
        var car = m10.car.AddComponent<RCC_CarControllerV3>();
        Play(0.1f);
        Assert.False(car.canControl);
        // After Done1 the animations stay on until about 10 s, then third person and human
        // controls take over.
        m10.Done1();
        Host.Run(9.9f);
        Assert.True(m10.animations.activeSelf);
        Host.Run(0.2f);
        Assert.Equal((false, true, true), (m10.animations.activeSelf, m10.thirdPerson.activeSelf, m10.humanControls.activeSelf));
        // Done2 switches to the car camera and controls, gives the car control, and shows the
        // settings button.
        m10.Done2();
        Assert.Equal((false, false), (m10.thirdPerson.activeSelf, m10.humanControls.activeSelf));
        Assert.True(m10.carCamera.activeSelf && m10.carControls.activeSelf && m10.arrowForCar.activeSelf && car.canControl && mission.isCarControlActive && gm.btnSetting.activeSelf);
    }

    [Fact]
    public void TrafficWheelsAndPointer()
    {
        var traffic = Add<TrafficGenerator>("Traffic");
        traffic.timeToActiveNewCar = 2;
        traffic.cars = Enumerable.Range(0, 3).Select(i => Make("Car" + i, null, false)).ToArray();
        var wheel = Add<WheelMover>("Wheel");
        wheel.Y = true;
        var arrow = Add<LookAt>("Arrow");
        arrow.lookingObj = Make("Target").transform;
        arrow.lookingObj.position = new Vector3(5, 0, 0);
        Play(1.1f);
        // One car is active at 1.1 s and still only one at 2.6 s, but all three are active by 32.6
        // s.
        Assert.Equal(1, traffic.cars.Count(c => c.activeSelf));
        // The arrow turns toward the target at (5, 0, 0), a yaw of 90.
        Assert.Equal(90f, arrow.transform.eulerAngles.y, 3);
        Host.Run(1.5f);
        Assert.Equal(1, traffic.cars.Count(c => c.activeSelf));
        Host.Run(30);
        Assert.All(traffic.cars, c => Assert.True(c.activeSelf));
        // With Y set, the wheel turns only about its y axis.
        Assert.Equal(0f, wheel.transform.localEulerAngles.x);
        Assert.NotEqual(0f, wheel.transform.localEulerAngles.y);
    }
}
