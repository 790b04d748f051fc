/*
 * Tracks a two-stage field job. Plower calls PlowDone for each field object, and SeedDone then
 * continues the same counter for seeding. Progress is reported against plow and seed totals
 * combined, and the level finishes before every seed is reached.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
public class Mission2AI : MonoBehaviour
{
    public Slider plowingSlider;
    public CustomAnimationB plowing;
    public GameObject pointingArrow;
    public GameObject parkingOfPlower;
    public RCC_CarControllerV3 seederTractor;
    /// <summary>
    /// One counter spans both stages, so seeding picks up from where plowing ended.
    /// </summary>
    private int current;
    private int total;
    private int totalPlow;
    private int totalSeed;
    public static Mission2AI instance = null;
    void Awake ( ) {
        instance = this;
    }
    void Start ( ) {
        totalPlow = GameObject.FindGameObjectsWithTag("Field").Length;
        totalSeed = GameObject.FindGameObjectsWithTag("Seed").Length;
        total = totalPlow + totalSeed;
    }
    public void PlowDone ( ) {

        current ++;
        // Example: with 10 fields and 50 seeds, total is 60, and the tenth PlowDone call switches
        // to the parking step instead of reporting progress.
        if (current < totalPlow)
        {
            GameManager.instance.Percentage(current, total);
        }
        else
        {
            parkingOfPlower.SetActive(true);
            pointingArrow.GetComponent<LookAt>().lookingObj = parkingOfPlower.transform;
            GameManager.instance.ShowMsn("Now park plowing tractor outside home.");
        }
            
    }
    public void CanControlSeederNow ( ) {
        seederTractor.canControl = true;
        GameManager.instance.ShowMsn("Do seeding in the field.");
    }
    public void SeedDone ( ) {
        current++;
        // The level completes when current reaches total minus 30. With 10 fields and 50 seeds,
        // that happens on the twentieth seed, and the bar is then forced to 100%.
        if (current < total - 30)
        {
            GameManager.instance.Percentage(current, total);
        }
        else
        {
            GameManager.instance.Percentage(total, total);
            MissionAI.instance.LateLevelComplete(3);
        }
            
    }

    /// <summary>
    /// Snaps the slider to one of three positions. Above 0.6 lowers the plow and enables its
    /// collider so Plower can trigger. Below 0.4, or in between, raises the plow and disables the
    /// collider.
    /// </summary>
    public void Plowing ( ) {
        if ( plowingSlider.value > 0.6f ) {
            plowingSlider.DOValue( 1, 1, false );
            plowing.PlayAnimation( );
            plowing.gameObject.GetComponent<BoxCollider>( ).enabled = true;
        }
        else if ( plowingSlider.value < 0.4f ) {
            plowingSlider.DOValue( 0, 1, false );
            plowing.PlayReverse( );
            plowing.gameObject.GetComponent<BoxCollider>( ).enabled = false;
        }
        else {
            plowingSlider.DOValue( 0.5f, 1, false );
            plowing.PlayReverse( );
            plowing.gameObject.GetComponent<BoxCollider>( ).enabled = false;
        }
        print( "Value Change Called" );
    }
}
