/*
 * Runs a two-person scripted conversation: Start records each person's position, tweens both to
 * their target transforms over 2 seconds and begins the dialogue 2 seconds later. TypeName picks
 * whose line comes next and starts the TypeText coroutine, which reveals it letter by letter and
 * shows the continue button only when it finishes. Pressing that button is expected to call
 * Continue, which hands control back to TypeName. Once both line arrays are used up, both people
 * turn and walk back to where they started, and the finished tween destroys this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class DialougeSystem : MonoBehaviour {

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
        public Vector3 oldLoc;
    }
    [Tooltip("Need DoTween")]
    public person person1;

    [Tooltip("Need DoTween")]
    public person person2;

    /// <summary>
    /// Set in Awake, so only the most recently awakened instance is reachable through it.
    /// </summary>
    public static DialougeSystem instance;

    [Header("Assign Continue Button")]
    public GameObject contBtn;



    /// <summary>
    /// Turn flags are kept as a pair and always flipped together by TypeName.
    /// </summary>
    bool person2Turn;

    int currentDialouge1;

    int currentDialouge2 ;

    int totalDialouges1;

    int totalDialouges2;

    bool person1Turn = true;

    void Awake()
    {
        instance = this;
    }
	/// <summary>
	/// The 2-second Invoke matches the 2-second move tweens, so typing begins as the speakers
	/// arrive.
	/// </summary>
	void Start () {
        currentDialouge1 = 0;

        currentDialouge2 = 0;

        totalDialouges1 = person1.dialouges.Length;

        totalDialouges2 = person2.dialouges.Length;

        person1Turn = true;
        person2Turn = false;
        person1.oldLoc = person1.personTransform.position;
        person2.oldLoc = person2.personTransform.position;


        MovePersonToNewLocation(person1.personTransform, person1.newLocationOfPerson);
        MovePersonToNewLocation(person2.personTransform, person2.newLocationOfPerson);

        DeActiveContBtn();

        Invoke("StartDialouge", 2f);
	}

    /// <summary>
    /// With no lines for the first speaker, the conversation ends at once without running the
    /// return walk, even if the second speaker has lines.
    /// </summary>
    public void StartDialouge()
    {
        if(person1.dialouges.Length > 0)
        {

            TypeName();
        }
        else
        {
            DialougeEnd();
        }
    }

    public void Continue()
    {
        TypeName();
    }

    void MovePersonToNewLocation(Transform personTr, Transform newLoc)
    {
        personTr.DOMove(newLoc.position, 2).SetEase(Ease.Linear);
        personTr.DORotate(newLoc.eulerAngles, 2, RotateMode.Fast).SetEase(Ease.Linear);
    }

    /// <summary>
    /// The instant 180-degree yaw turn makes the speaker face back before the 2-second walk, and
    /// DialougeEnd runs when that walk completes.
    /// </summary>
    void MoveToPreviousLocation(Transform personTr, Vector3 oldLoc)
    {
        personTr.localEulerAngles += new Vector3(0, 180, 0);
        personTr.DOMove(oldLoc, 2).SetEase(Ease.Linear).OnComplete(() => {
            DialougeEnd();
        });
       
    }

    void TypeName()
    {
        // A speaker who runs out of lines leaves the rest of the turns to the other.
        if((person1Turn || currentDialouge2 >= totalDialouges2) && currentDialouge1 < totalDialouges1)
        {
            person1.dialougeBoxBG.gameObject.SetActive(true);

            StartCoroutine(TypeText(person1.dialouges[currentDialouge1], person1.dialougeBox));
            currentDialouge1++;
            person1Turn = false;
            person2Turn = true;


        }
        else if ((person2Turn || currentDialouge1 >= totalDialouges1) && currentDialouge2 < totalDialouges2)
        {
            print("start print");

            person2.dialougeBoxBG.gameObject.SetActive(true);

            StartCoroutine(TypeText(person2.dialouges[currentDialouge2], person2.dialougeBox));
            currentDialouge2++;
            person2Turn = false;
            person1Turn = true;


            print("Should printed");
        }
        else
        if (currentDialouge1 >= totalDialouges1 && currentDialouge2 >= totalDialouges2)
        {

            print("Dialouges End");

            MoveToPreviousLocation(person1.personTransform, person1.oldLoc);
            MoveToPreviousLocation(person2.personTransform, person2.oldLoc);
        }
    }

    void DialougeEnd()
    {
        print("....Dialouge Ends Here");
        Destroy(this.gameObject);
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
    /// Each letter waits one frame plus 0.05 seconds, so a 20-letter line takes a little over one
    /// second to appear.
    /// </summary>
    IEnumerator TypeText(string message, Text textBox)
    {
        textBox.text = string.Empty;
        int i = 0;
        // The continue button stays hidden until the last character is typed, or shows at once for
        // an empty message.
        int j = message.Length;
        if (j == 0) ActiveContBtn();
        foreach (char letter in message.ToCharArray())
        {
            i++;
       
                // For "Hi", j is 2: 'H' is added with the button hidden, and 'i' has i equal to 2,
                // so it is added and the button is shown.
                if (i < j)
                {

                    DeActiveContBtn();
                    textBox.text += letter;
                }
                else
                {

                    textBox.text += letter;
                    ActiveContBtn();
                }
              

            
            yield return 0;
            yield return new WaitForSeconds(0.05f);
            
            
        }

    }

}
