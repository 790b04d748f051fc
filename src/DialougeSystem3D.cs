/*
 * Runs a two-person scripted dialogue in 3D with DOTween. Start caches each person's line count,
 * tweens both people toward their target transforms over two seconds, hides the continue button
 * and schedules StartDialouge two seconds later. Each TypeName call picks the next speaker from
 * shared turn flags and per-person counters, and TypeText types that line into the speaker's box
 * and reveals the continue button at the last letter. Continue calls TypeName again. Once both
 * line lists are used up, DialougeEnd fades the screen, reports the mission done and destroys this
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialougeSystem3D : MonoBehaviour
{

    [Tooltip("Need DoTween")]
    public person person1;

    [Tooltip("Need DoTween")]
    public person person2;
    /// <summary>
    /// Set in Awake, so the last DialougeSystem3D to wake is the one other scripts reach.
    /// </summary>
    public static DialougeSystem3D instance;


    [System.Serializable]
    public struct person
    {
        public Transform personTransform;
        public Transform newLocationOfPerson;

        [Header("Assign Dialouge BG")]
        public Image dialougeBoxBG;

        [Header("Assign Text Field Here")]
        public Text dialougeBox;

        [Header("Write Dialogues In Below Boxes")]
        [TextArea(3, 5)]
        public string[] dialouges;

        [HideInInspector]
        public Transform oldLoc;

    }

    [Header("Assign Continue Button")]
    public GameObject contBtn;

    /// <summary>
    /// Only one flag is true at a time; TypeName flips both after each line.
    /// </summary>
    bool person1Turn = true, person2Turn;

    /// <summary>
    /// Index of the next line to show for each person; these only grow.
    /// </summary>
    int currentDialouge1, currentDialouge2;
    /// <summary>
    /// Cached once in Start, so lines added to the arrays later are never shown.
    /// </summary>
    int totalDialouges1, totalDialouges2;

    private void Awake()
    {
        instance = this;
    }
    void Start()
    {
        currentDialouge1 = 0;
        currentDialouge2 = 0;
        totalDialouges1 = person1.dialouges.Length;
        totalDialouges2 = person2.dialouges.Length;

        person1Turn = true;
        person2Turn = false;

        person1.oldLoc = person1.personTransform;
        person2.oldLoc = person2.personTransform;

        if (person1.newLocationOfPerson != null)
        {
            MovePersonToNewLocation(person1.personTransform, person1.newLocationOfPerson);
        }
        else { print("person 1: new position is not assigned"); }


        if (person2.newLocationOfPerson != null)
        {
            MovePersonToNewLocation(person2.personTransform, person2.newLocationOfPerson);
        }
        else { print("person 1: new position is not assigned"); }

        DeActiveContBtn();
        // Invoked by name after two seconds, the same length as the movement tweens.
        Invoke("StartDialouge", 2);
    }

    public void StartDialouge()
    {
        // Only person1's list is checked, so an empty person1 list ends the dialogue at once,
        // whatever person2 holds.
        if(person1.dialouges.Length > 0)
        {
            TypeName();
        } else {
            DialougeEnd();
        }
    }
    public void Continue()
    {
        TypeName();
    }

   

    void MovePersonToNewLocation(Transform personTr, Transform newLoc)
    {
        // Position and rotation tweens run side by side, both linear and in world space, so both
        // finish together.
        personTr.DOMove(newLoc.position, 2).SetEase(Ease.Linear);
        personTr.DORotate(newLoc.eulerAngles, 2).SetEase(Ease.Linear);
    }

    /// <summary>
    /// Example with three lines for person1 and one for person2: calls show p1[0], p2[0], p1[1],
    /// then p1[2] (person2 is exhausted), and the fifth call ends the dialogue.
    /// </summary>
    private void TypeName()
    {
        // Each call shows one line and hands the turn to the other person, starting with person1;
        // once one runs out of lines, the other says the rest.
        if ((person1Turn || currentDialouge2 >= totalDialouges2) && currentDialouge1 < totalDialouges1)
        {
            // A box is turned on and never turned off here, so after both have spoken both boxes
            // stay visible.
            person1.dialougeBoxBG.gameObject.SetActive(true);
            StartCoroutine(TypeText(person1.dialouges[currentDialouge1], person1.dialougeBox));

            currentDialouge1++;

            person1Turn = false;
            person2Turn = true;
        }
        else if ((person2Turn || currentDialouge1 >= totalDialouges1) && currentDialouge2 < totalDialouges2)
        {
            person2.dialougeBoxBG.gameObject.SetActive(true);
            StartCoroutine(TypeText(person2.dialouges[currentDialouge2], person2.dialougeBox));

            currentDialouge2++;

            person2Turn = false;
            person1Turn = true;
        }
        else if (currentDialouge1 >= totalDialouges1 && currentDialouge2 >= totalDialouges2)
        {
            print("Dialouges End");
            DialougeEnd();

        }
    }

    /// <summary>
    /// Destroying the GameObject also stops its running coroutines and pending Invoke calls.
    /// </summary>
    void DialougeEnd()
    {
        print("....Dialouge Ends Here");
        GameManager.instance.FadeInOut(2);
        MissionAI.instance.MissionDone();
        Destroy(gameObject);
    }

    void ActiveContBtn()
    {
        contBtn.SetActive(true);
    }
    void DeActiveContBtn()
    {
        contBtn.SetActive(false);
    }
    /// <summary>
    /// Clears the box and adds one character per step. The continue button stays hidden until the
    /// final character is added. For "Hi" (length 2), 'H' gives index 1 &lt; 2 and hides the
    /// button; 'i' gives index 2, so the button shows.
    /// </summary>
    IEnumerator TypeText(string message, Text textBox)
    {
        textBox.text = string.Empty;
        int index = 0;
        int length = message.Length;
        // An empty line skips the loop, so the button is shown right away.
        if (length == 0) ActiveContBtn();

        foreach (char letter in message.ToCharArray())
        {
            index++;

            if (index < length)
            {
                DeActiveContBtn();
                textBox.text += letter;
            }
            else { textBox.text += letter; ActiveContBtn(); }

            // Waits a frame and then 0.05 s of scaled time, so typing stops while Time.timeScale
            // is 0.
            yield return null;
            yield return new WaitForSeconds(0.05f);
        }
    }
}
