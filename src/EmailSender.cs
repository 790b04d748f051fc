/*
 * Opens the device mail client with a fixed recipient, subject and body. MyEscapeURL swaps '+' for
 * "%20" so spaces stay spaces in the mailto fields.
 */
using UnityEngine;

public class EmailSender : MonoBehaviour {



    public void SendEmail()
    {
        string email = "feedback@mail.example";
        string subject = MyEscapeURL("Bad Review");

        string body = MyEscapeURL("*** THIS IS SPECIAL REPORT FOR WORTHY USERS ***");

        Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
    }

    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }
}
