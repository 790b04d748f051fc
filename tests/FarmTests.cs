/*
 * Gameplay tests for the farm missions: plowing and seeding, the plow lever, plant growth, crop
 * replacement and animal animation. Each test builds objects with the SceneTest helpers, starts
 * the scene, then either drives vehicles into tagged targets with Visit or calls mission methods
 * directly, including through reflection for the two crop missions. Host.Run is used around each
 * delayed effect, and the percentage text is checked after each counted action.
 */
using System.Linq;
using SWS;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FarmTests : SceneTest
{
    /// <summary>
    /// Makes boxes tagged with the given tag, 3 units apart on x at z = 100, so that their index
    /// shows up in their position.
    /// </summary>
    GameObject[] Tagged(string tag, int count)
    {
        return Enumerable.Range(0, count).Select(i => Box(tag + i, new Vector3(3 * i, 0, 100), 1, tag)).ToArray();
    }

    [Fact]
    public void PlowingEachFieldOnceThenSeedingEnds30Short()
    {
        Gameplay(1);
        var m2 = Add<Mission2AI>("Mission2", mission.transform);
        (m2.pointingArrow, m2.parkingOfPlower) = (Make("Arrow"), Make("Parking", null, false));
        m2.pointingArrow.AddComponent<LookAt>();
        m2.seederTractor = Add<RCC_CarControllerV3>("Seeder");
        m2.seederTractor.canControl = false;
        var fields = Tagged("Field", 2);
        var seeds = Tagged("Seed", 32);
        foreach (var s in seeds) s.AddComponent<MeshRenderer>().enabled = false;
        var plow = Vehicle<Plower>("Plow");
        var seeder = Vehicle<Seeder>("SeederBox");
        Play(1.1f);
        Visit(plow, fields[0]);
        Visit(plow, fields[0]);
        // Fields and seeds are counted together, 2 + 32 = 34 pieces: one field gives 1/34 ≈ 2.9%.
        Assert.Equal("2.9", gm.percentText.text);
        Host.Run(0.5f);
        Assert.Equal(63.96344f, fields[0].transform.localPosition.y);
        Visit(plow, fields[1]);
        // The second field ends plowing: the parking spot appears, the arrow turns to it and the
        // briefing changes.
        Assert.True(m2.parkingOfPlower.activeSelf);
        Assert.Same(m2.parkingOfPlower.transform, m2.pointingArrow.GetComponent<LookAt>().lookingObj);
        Assert.Equal("Now park plowing tractor outside home.", Briefing);
        m2.CanControlSeederNow();
        Assert.True(m2.seederTractor.canControl);
        Assert.Equal("Do seeding in the field.", Briefing);
        Visit(seeder, seeds[0]);
        Visit(seeder, seeds[0]);
        // The seeder's first seed is the third piece, 3/34 ≈ 8.8%, and it makes that seed's
        // renderer visible.
        Assert.Equal("8.8", gm.percentText.text);
        Assert.True(seeds[0].GetComponent<MeshRenderer>().enabled);
        Visit(seeder, seeds[1]);
        // The second seed already reads 100.0 with 30 seeds unvisited, and the level completes
        // between 2.8 s and 3.1 s later.
        Assert.Equal("100.0", gm.percentText.text);
        Host.Run(2.8f);
        Assert.False(gm.pnLevelComplete.activeSelf);
        Host.Run(0.3f);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Theory]
    [InlineData(0.7f, 1f, true, 5f)]
    [InlineData(0.45f, 0.5f, false, 0f)]
    [InlineData(0.3f, 0f, false, 0f)]
    public void PlowLeverSnapsAndOnlyTheTopLowersThePlow(float value, float snapped, bool collider, float y)
    {
        var m2 = Add<Mission2AI>("Mission2");
        m2.plowingSlider = Add<Slider>("Lever");
        m2.plowing = Add<CustomAnimationB>("Plow");
        m2.plowing.gameObject.AddComponent<BoxCollider>();
        m2.plowing.endPosition = new Vector3(0, 5, 0);
        Play(0.1f);
        // The lever is first set to the top, so the plow starts lowered for every row.
        m2.plowingSlider.value = 0.7f;
        m2.Plowing();
        Host.Run(1.1f);
        m2.plowingSlider.value = value;
        m2.Plowing();
        Host.Run(1.1f);
        // The lever snaps 0.7 to 1, 0.45 to 0.5 and 0.3 to 0. Only the top keeps the collider and
        // holds the plow at its end height of 5; the other positions return it to 0.
        Assert.Equal((snapped, collider, y), (m2.plowingSlider.value, m2.plowing.GetComponent<BoxCollider>().enabled, m2.plowing.transform.localPosition.y));
    }

    [Fact]
    public void PlantsGrowUnderTheSeedsAndTheEarlyFinishCompletes()
    {
        Gameplay(1);
        var m3 = Add<Mission3AI>("Mission3", mission.transform);
        // The plant prefab sits under an inactive parent, so only its copies under the seeds are
        // active.
        m3.objectToInstentiate = Add<CustomAnimationB>("Plant", Make("Prefabs", null, false).transform).gameObject;
        m3.objectToInstentiate.GetComponent<CustomAnimationB>().endPosition = new Vector3(0, 6, 0);
        var seeds = Tagged("Seed", 42);
        foreach (var s in seeds) s.AddComponent<MeshRenderer>();
        Play(1.1f);
        var plant = seeds[0].transform.GetChild(0);
        // Each seed gets a plant child that starts 5 units below it.
        Assert.Equal(new Vector3(0, -5, 0), plant.localPosition);
        m3.MissionDone();
        // One of 42 seeds is 1/42 ≈ 2.4%, and a second MissionDone jumps to 100.0, hiding the last
        // seed.
        Assert.Equal("2.4", gm.percentText.text);
        m3.MissionDone();
        Host.Run(1.1f);
        Assert.Equal(("100.0", false), (gm.percentText.text, seeds[41].GetComponent<MeshRenderer>().enabled));
        // The grown height (0, 1, 0) equals the start (0, −5, 0) plus the prefab's endPosition (0,
        // 6, 0).
        Assert.Equal(new Vector3(0, 1, 0), plant.localPosition);
        Host.Run(4);
        Assert.True(gm.pnLevelComplete.activeSelf);
    }

    [Theory]
    [InlineData(typeof(Mission6AI))]
    [InlineData(typeof(Mission9AI))]
    public void SeedsAreReplacedByCropsThatFinishEarly(System.Type type)
    {
        Gameplay(1);
        var prefabs = Make("Prefabs", null, false).transform;
        var ai = (MonoBehaviour)Make("Crops", mission.transform).AddComponent(type);
        var parent = Make("Field").transform;
        // Every public GameObject field of the mission gets its own object under the inactive
        // prefab parent. The field whose name starts with before then gets a collider and a
        // one-unit upward animation.
        foreach (var f in type.GetFields().Where(f => f.FieldType == typeof(GameObject))) f.SetValue(ai, Make(f.Name, prefabs));
        type.GetField("parent").SetValue(ai, parent);
        var before = (GameObject)type.GetFields().First(f => f.Name.StartsWith("before")).GetValue(ai);
        before.AddComponent<BoxCollider>();
        before.AddComponent<CustomAnimation>().endPosition = Vector3.up;
        var sprayer = Vehicle<OnTriggerAction>("Sprayer");
        (sprayer.useTag, sprayer.otherTags, sprayer.playOthersTween) = (true, new[] { "Seed" }, true);
        var seeds = Tagged("Seed", 42);
        // Seed 5 is lifted to y = 9 to show that the crop keeps only the seed's x and z.
        seeds[5].transform.position = new Vector3(4, 9, 6);
        Play(1.1f);
        // Every seed must be destroyed and replaced by one crop under the field parent, 42 in all.
        Assert.All(seeds, s => Assert.True(s == null));
        Assert.Equal(42, parent.childCount);
        var crop = parent.GetChild(5);
        // The crop takes the Seed tag and sits at the fixed height 0.7, and its first child starts
        // hidden.
        Assert.Equal(("Seed", new Vector3(4, 0.7f, 6), false), (crop.tag, crop.localPosition, crop.GetChild(0).gameObject.activeSelf));
        Visit(sprayer, crop.gameObject);
        Visit(sprayer, parent.GetChild(6).gameObject);
        var done = type.GetMethod("MissionDone");
        done.Invoke(ai, null);
        // As with plants, 1 of 42 reads 2.4, and a second MissionDone finishes early at 100.0.
        Assert.Equal("2.4", gm.percentText.text);
        done.Invoke(ai, null);
        Assert.Equal("100.0", gm.percentText.text);
        Host.Run(5.1f);
        Assert.True(gm.pnLevelComplete.activeSelf);
        // Both sprayed crops rise by one unit to y = 1.7; crop 6 keeps seed 6's x = 18 and z =
        // 100.
        Assert.Equal((new Vector3(4, 1.7f, 6), new Vector3(18, 1.7f, 100)), (crop.localPosition, parent.GetChild(6).localPosition));
    }

    [Fact]
    public void AnimalActionsSetTheirFlagAloneAndTheirPathSpeed()
    {
        var animal = Add<AnimalsAnimator_SWS>("Cow");
        var anim = animal.GetComponent<Animator>();
        var path = animal.GetComponent<splineMove>();
        Play(0.1f);
        animal.Run();
        // Run must set only its own flag and give the path a speed of 3.
        Assert.Equal((true, false, 3f), (anim.GetBool("Run"), anim.GetBool("Walk"), path.speed));
        animal.StopCurrentAnimation();
        Host.Run(2.1f);
        Assert.False(anim.GetBool("Run"));
        animal.Captured();
        Assert.Equal((true, 0f), (anim.GetBool("Idle"), path.speed));
        // The path mover is removed after the next frame, because Unity's Destroy takes effect at
        // the end of the frame.
        Host.Frame();
        Assert.True(animal.GetComponent<splineMove>() == null);
    }
}
