/*
 * Drives gameplay components through scenes built by SceneTest. Each test fills the public fields
 * a component reads, activates the scene with Play, advances time with Host.Run or Host.Frame, and
 * calls the component's handlers directly. It then asserts on tags, colours, active flags,
 * positions and the briefing text. Pointer events are hand-built PointerEventData objects passed
 * straight to the drag and drop handlers. The trigger and collision tests move a box onto the
 * component with Visit and count how often each UnityEvent is invoked.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class InteractionTests : SceneTest
{
    /// <summary>
    /// The two materials given to DraggableB carry these colours, so comparing PartColor against
    /// them tells which 3D part is highlighted and which is dimmed.
    /// </summary>
    static readonly Color Yellow = new Color(1, 1, 0, 1), Dim = new Color(0.2f, 0.2f, 0.2f, 1);

    /// <summary>
    /// Reads the material colour of the i-th 3D part's MeshRenderer; after a correct drop the test
    /// expects Color.white there, which is neither Yellow nor Dim.
    /// </summary>
    Color PartColor(DraggableB d, int i) { return d.fbx_3DModel[i].GetComponent<MeshRenderer>().material.color; }

    [Fact]
    public void PartsAreAssembledByDraggingEachSpriteOntoItsZone()
    {
        // With no briefings the level's MissionAI has no objectives, so completion is checked
        // through gm.pnLevelComplete rather than through Briefing.
        Gameplay(1);
        var finger = Make("_finger");
        var drag = Add<DraggableB>("Sprites");
        (drag.yellowMaterial, drag.dimMaterial) = (new Material { color = Yellow }, new Material { color = Dim });
        drag.cameraAnimator = Add<Animator>("Camera");
        // Three sprites face only two zones and two parts; only the first two sprites are ever
        // dropped.
        drag.draggableSprite = new[] { Make("Sprite0"), Make("Sprite1"), Make("Sprite2") };
        foreach (var s in drag.draggableSprite) s.AddComponent<Button>();
        drag.dropSprite = new[] { Add<DropZoneB>("Zone0").gameObject, Add<DropZoneB>("Zone1").gameObject };
        foreach (var z in drag.dropSprite) z.AddComponent<Image>();
        drag.fbx_3DModel = new[] { Make("Part0"), Make("Part1") };
        foreach (var p in drag.fbx_3DModel) { p.AddComponent<MeshRenderer>(); p.AddComponent<Animator>(); }
        Add<AnimationStateController>("CameraEvents");
        Play(0.2f);
        // Tags pair each sprite with its zone: sprite 0 gets "S1", and sprite 1 and zone 1 both
        // get "S2". The drops below succeed only where these tags agree.
        Assert.Equal(("S1", "S2", "S2"), (drag.draggableSprite[0].tag, drag.draggableSprite[1].tag, drag.dropSprite[1].tag));
        // At start only part 0 is highlighted, part 1 is dimmed, and the zones stay hidden until a
        // drag begins.
        Assert.Equal((Yellow, Dim, false), (PartColor(drag, 0), PartColor(drag, 1), drag.dropSprite[0].activeSelf));
        Assert.False(drag.draggableSprite[0].GetComponent<Button>().interactable || finger.activeSelf);
        // Nothing is draggable and the finger hint stays hidden until the 27-second run, after
        // which only the first sprite becomes interactable.
        Host.Run(27);
        Assert.True(drag.draggableSprite[0].GetComponent<Button>().interactable && finger.activeSelf);
        Assert.False(drag.draggableSprite[1].GetComponent<Button>().interactable);

        // pointerDrag is the DraggableB object itself and selectedObject chooses which sprite is
        // dragged; this same data object is reused for every later drag, with selectedObject and
        // position changed.
        var data = new PointerEventData { selectedObject = drag.draggableSprite[0], pointerDrag = drag.gameObject };
        drag.OnBeginDrag(data);
        Assert.True(drag.dropSprite[0].activeSelf);
        // Dropping sprite 0 on its matching zone hides that sprite and the finger within 0.6 s,
        // turns part 0 white and moves the Yellow highlight to part 1.
        drag.dropSprite[0].GetComponent<DropZoneB>().OnDrop(data);
        drag.OnEndDrag(data);
        Host.Run(0.6f);
        Assert.Equal((false, false, Color.white, Yellow), (drag.draggableSprite[0].activeSelf, finger.activeSelf, PartColor(drag, 0), PartColor(drag, 1)));
        // After the first placement CamState is 0 and sprite 1 sits at local y 200.
        Assert.Equal((0, 200f), (drag.cameraAnimator.GetInteger("CamState"), drag.draggableSprite[1].transform.localPosition.y));
        // A drag with no drop leaves the finished part white and ends with the zones hidden again.
        drag.OnBeginDrag(data);
        drag.OnEndDrag(data);
        Host.Run(0.6f);
        Assert.Equal((Color.white, false), (PartColor(drag, 0), drag.dropSprite[0].activeSelf));
        // Sprite 1 becomes interactable only once AnimationStateController.EnableDrags is called.
        Object.FindObjectOfType<AnimationStateController>().EnableDrags();
        Assert.True(drag.draggableSprite[1].GetComponent<Button>().interactable);

        data.selectedObject = drag.draggableSprite[1];
        drag.OnBeginDrag(data);
        // Dragging sprite 1 to (300, 300) and releasing without a drop returns it to local (0,
        // 200, 0), and part 1 ends Dim instead of Yellow.
        data.position = new Vector2(300, 300);
        drag.OnDrag(data);
        Host.Run(0.1f);
        drag.OnEndDrag(data);
        Host.Run(0.6f);
        Assert.Equal((Dim, new Vector3(0, 200, 0)), (PartColor(drag, 1), drag.draggableSprite[1].transform.localPosition));
        // Zone 0's tag does not match sprite 1, so this drop leaves the sprite active.
        drag.dropSprite[0].GetComponent<DropZoneB>().OnDrop(data);
        Assert.True(drag.draggableSprite[1].activeSelf);
        drag.OnBeginDrag(data);
        drag.dropSprite[1].GetComponent<DropZoneB>().OnDrop(data);
        // The level-complete panel must still be hidden 4.8 s after the last correct drop and
        // shown by 5.1 s, with the DraggableB object deactivated by then.
        Host.Run(4.8f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.3f);
        Assert.Equal((true, false), (gm.pnLevelComplete.activeSelf, drag.gameObject.activeSelf));
    }

    [Fact]
    public void PressingHighlightsAndEachItemTakesAFreeSlotInFront()
    {
        // The single "Placed" briefing lets completion be read through Briefing.
        Gameplay(1, "Placed");
        var camera = Add<Camera>("Camera");
        camera.transform.position = new Vector3(0, 0, -10);
        // Each DragAndPlace item gets its own Highlights object holding inactive _Object1 and
        // _Object3 children.
        var items = new[] { ("Bat", new Vector3(0, 0, 0)), ("Golf", new Vector3(0.8f, 0, 1)) }.Select(i =>
        {
            var item = Box(i.Item1, i.Item2).AddComponent<DragAndPlace>();
            (item.camera, item.parentObj) = (camera, Make("Highlights").transform);
            foreach (var n in new[] { "_Object1", "_Object3" }) Make(n, item.parentObj, false);
            return item;
        }).ToArray();
        // The slot is a "Floor"-tagged box at z 5, in front of both items as seen from the camera
        // at z -10.
        var slot = Box("Slot", new Vector3(0, 0, 5), 1, "Floor");
        slot.AddComponent<MeshRenderer>();
        Play(0.1f);
        // Pressing over Golf shows its _Object3 highlight. Releasing hides it, and the slot keeps
        // its "Floor" tag, so Golf is not placed and stays at (0.8, 0, 1).
        Input.SetMouse(new Vector3(0.8f, 0, 0), true);
        Host.Frame();
        Assert.True(items[1].parentObj.Find("_Object3").gameObject.activeSelf);
        Input.SetMouse(new Vector3(0.8f, 0, 0), false);
        Host.Frame();
        Assert.Equal((false, "Floor"), (items[1].parentObj.Find("_Object3").gameObject.activeSelf, slot.tag));
        // Pressing and releasing over Bat moves it to the slot within 1.1 s. The slot is then
        // untagged and its renderer disabled, and Bat's collider is turned off.
        Input.SetMouse(Vector3.zero, true);
        Host.Frame();
        Input.SetMouse(Vector3.zero, false);
        Host.Run(1.1f);
        Assert.Equal((new Vector3(0, 0, 5), new Vector3(0.8f, 0, 1)), (items[0].transform.position, items[1].transform.position));
        Assert.Equal(("Untagged", false, false), (slot.tag, slot.GetComponent<MeshRenderer>().enabled, items[0].GetComponent<BoxCollider>().enabled));
        // The briefing must not show at 2.9 s after the release but must show by 3.1 s.
        Host.Run(1.8f);
        Assert.NotEqual("Placed", Briefing);
        Host.Run(0.2f);
        Assert.Equal("Placed", Briefing);
    }

    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void DialoguesAlternateTypedLetterByLetterThenEnd(bool in3D)
    {
        Gameplay(1, "Talked");
        var dialogue = Make("Dialogue");
        var cont = Make("Continue");
        Text box1 = Add<Text>("Text1", Make("Box1", null, false).transform), box2 = Add<Text>("Text2", Make("Box2", null, false).transform);
        // Marks sits at (1, 0, 0) with yaw 30, and Mark1, its child, is at world (3, 0, 0) with
        // local yaw 60, giving a world yaw of 90. By 2.05 s P1 must stand there with yaw 90.
        Transform p1 = Make("P1").transform, marks = Make("Marks").transform, mark1 = Make("Mark1", marks).transform, p2 = Make("P2").transform, mark2 = Make("Mark2").transform;
        (marks.position, marks.localEulerAngles) = (new Vector3(1, 0, 0), new Vector3(0, 30, 0));
        (p1.position, mark1.position) = (new Vector3(-2, 0, 0), new Vector3(3, 0, 0));
        mark1.localEulerAngles = new Vector3(0, 60, 0);
        System.Action<MonoBehaviour> continueLine;
        if (in3D)
        {
            var d = dialogue.AddComponent<DialougeSystem3D>();
            (d.contBtn, continueLine) = (cont, b => ((DialougeSystem3D)b).Continue());
            d.person1 = new DialougeSystem3D.person { personTransform = p1, newLocationOfPerson = mark1, dialougeBoxBG = box1.transform.parent.gameObject.AddComponent<Image>(), dialougeBox = box1, dialouges = new[] { "Hi", "Bye" } };
            d.person2 = new DialougeSystem3D.person { personTransform = p2, newLocationOfPerson = mark2, dialougeBoxBG = box2.transform.parent.gameObject.AddComponent<Image>(), dialougeBox = box2, dialouges = new[] { "Yo!", "Ok", "So" } };
        }
        else
        {
            var d = dialogue.AddComponent<DialougeSystem>();
            (d.contBtn, continueLine) = (cont, b => ((DialougeSystem)b).Continue());
            d.person1 = new DialougeSystem.person { personTransform = p1, newLocationOfPerson = mark1, dialougeBoxBG = box1.transform.parent.gameObject.AddComponent<Image>(), dialougeBox = box1, dialouges = new[] { "Hi", "Bye" } };
            d.person2 = new DialougeSystem.person { personTransform = p2, newLocationOfPerson = mark2, dialougeBoxBG = box2.transform.parent.gameObject.AddComponent<Image>(), dialougeBox = box2, dialouges = new[] { "Yo!", "Ok", "So" } };
        }
        // The dialogue component is the only MonoBehaviour on this object, because Make adds just
        // a RectTransform.
        var script = dialogue.GetComponent<MonoBehaviour>();
        Play(2.05f);
        Assert.Equal((new Vector3(3, 0, 0), 90f, false), (p1.position, p1.localEulerAngles.y, cont.activeSelf));
        // Text is typed letter by letter: "H" at 2.05 s, the whole "Hi" 0.2 s later, and only then
        // is the continue button shown.
        Assert.Equal(("H", true), (box1.text, box1.transform.parent.gameObject.activeSelf));
        Host.Run(0.2f);
        Assert.Equal(("Hi", true), (box1.text, cont.activeSelf));
        // Each Continue and its 0.3 s run show the next line, alternating between speakers: Hi,
        // Yo!, Bye, Ok, So.
        continueLine(script);
        Host.Run(0.3f);
        Assert.Equal("Yo!", box2.text);
        continueLine(script);
        Host.Run(0.3f);
        Assert.Equal("Bye", box1.text);
        continueLine(script);
        Host.Run(0.3f);
        continueLine(script);
        Host.Run(0.3f);
        Assert.Equal("So", box2.text);
        continueLine(script);
        // After the last line the 3D system is destroyed within 0.1 s and shows the "Talked"
        // briefing. The 2D system takes about 2.1 s, shows no briefing and returns P1 to its start
        // at (-2, 0, 0).
        Host.Run(in3D ? 0.1f : 2.1f);
        Assert.True(dialogue == null);
        Assert.Equal(in3D, Briefing == "Talked");
        if (!in3D) Assert.Equal(new Vector3(-2, 0, 0), p1.position);
    }

    [Fact]
    public void ADialogueWithoutLinesEndsAtOnce()
    {
        // With only transforms set and no lines, the dialogue object must destroy itself within
        // 2.1 s.
        var d = Add<DialougeSystem>("Dialogue");
        d.contBtn = Make("Continue");
        d.person1.personTransform = d.person1.newLocationOfPerson = Make("P1").transform;
        d.person2.personTransform = d.person2.newLocationOfPerson = Make("P2").transform;
        Play(2.1f);
        Assert.True(d == null);
    }

    [Theory]
    [InlineData(true, "Player", 2, 1, 2)]
    [InlineData(true, "Rock", 0, 0, 0)]
    [InlineData(false, "Rock", 2, 2, 2)]
    public void TriggerActionsFilterByTagAndTaggedStayFiresOnce(bool useTag, string tag, int enters, int stays, int exits)
    {
        // Two Visits give two enters and two exits when the car's tag is listed or filtering is
        // off. With filtering on, stay fires once in total; with it off, once per visit. An
        // unlisted tag fires nothing.
        var gate = Add<OnTriggerAction>("Gate");
        (gate.useTag, gate.otherTags) = (useTag, new[] { "Enemy", "Player" });
        int[] count = new int[3];
        gate.On_Trigger.AddListener(() => count[0]++);
        gate.On_Trigger_Stay.AddListener(() => count[1]++);
        gate.On_Trigger_Exit.AddListener(() => count[2]++);
        var car = Box("Car", new Vector3(10, 0, 0), 1, tag);
        Play(0.1f);
        Visit(gate, car);
        Visit(gate, car);
        Assert.Equal(new[] { enters, stays, exits }, count);
    }

    [Fact]
    public void TriggerOptionsActOnTheTaggedObject()
    {
        // Local helper that builds a gate reacting only to "Player"-tagged visitors.
        OnTriggerAction Gate(string name) { var g = Add<OnTriggerAction>(name); (g.useTag, g.otherTags) = (true, new[] { "Player" }); return g; }
        var tween = Gate("Tween");
        (tween.playOthersTween, tween.deActiveFirstChild) = (true, true);
        var move = Gate("Move");
        move.playMoveTransform = true;
        var destroy = Gate("Destroy");
        // B's MoveTransform carries it to the target at (0, -9, 0), and C is destroyed at once.
        destroy.destroyOther = true;
        var a = Box("A", new Vector3(10, 0, 0), 1, "Player");
        Make("Child", a.transform);
        a.AddComponent<CustomAnimation>().endPosition = new Vector3(0, 9, 0);
        var b = Box("B", new Vector3(20, 0, 0), 1, "Player");
        b.AddComponent<MoveTransform>().target = Make("Target").transform;
        b.GetComponent<MoveTransform>().target.position = new Vector3(0, -9, 0);
        var c = Box("C", new Vector3(30, 0, 0), 1, "Player");
        Play(0.1f);
        Visit(tween, a);
        Visit(move, b);
        Visit(destroy, c);
        Assert.Equal(("Untagged", false), (a.tag, a.transform.GetChild(0).gameObject.activeSelf));
        Assert.True(c == null);
        Host.Run(3);
        Assert.Equal((new Vector3(10, 9, 0), new Vector3(0, -9, 0)), (a.transform.position, b.transform.position));
    }

    [Fact]
    public void ParkingFreezesTheBodyMovesItOntoTheSpotThenFreesIt()
    {
        var gate = Add<OnTriggerAction>("Parking");
        gate.otherTransformForParking = Add<Rigidbody>("Car").transform;
        var spot = Make("Spot").transform;
        spot.position = new Vector3(5, 0, 5);
        spot.localEulerAngles = new Vector3(0, 90, 0);
        Play(0.1f);
        // Parking freezes all Rigidbody constraints right away. After 2.1 s the body sits on the
        // spot with yaw 90 and constraints cleared.
        gate.Parking(spot);
        var body = gate.otherTransformForParking.GetComponent<Rigidbody>();
        Assert.Equal(RigidbodyConstraints.FreezeAll, body.constraints);
        Host.Run(2.1f);
        Assert.Equal((spot.position, 90f, RigidbodyConstraints.None), (body.transform.position, body.transform.eulerAngles.y, body.constraints));
    }

    [Theory]
    [InlineData(true, "Player", 1, 2, 1)]
    [InlineData(true, "Rock", 0, 0, 0)]
    [InlineData(false, "Rock", 1, 2, 1)]
    public void CollisionActionsFireOnceExceptStay(bool useTag, string tag, int enters, int stays, int exits)
    {
        var wall = Add<OnCollisionAction>("Wall");
        (wall.useTag, wall.otherTags) = (useTag, new[] { "Player" });
        int[] count = new int[3];
        wall.On_Collision.AddListener(() => count[0]++);
        wall.On_Collision_Stay.AddListener(() => count[1]++);
        wall.On_Collision_Exit.AddListener(() => count[2]++);
        var car = Box("Car", new Vector3(10, 0, 0), 1, tag);
        Play(0.1f);
        Visit(wall, car);
        Visit(wall, car);
        Assert.Equal(new[] { enters, stays, exits }, count);
    }
}
