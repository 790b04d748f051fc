/*
 * Persistent singleton that downloads an XML ad settings file when it starts and sets adsEnabling
 * from it. Start picks a URL by platform, waits for the download, then reads the count nodes
 * before the game nodes, because the count caps the pickGame counter used to select a game.
 * ProcessGames advances pickGame once per game node and applies the adsEnabled value of a node
 * whose id equals the counter and whose bundleId contains the app identifier. On a download error,
 * adsEnabling keeps its current value.
 */
using System.Collections;
using System.Xml;
using UnityEngine;


public class ZalrefenServerAds : MonoBehaviour
{

    public bool adsEnabling;
    /// <summary>
    /// Static, so the counter keeps rising across instances within a run and is compared with each
    /// node id.
    /// </summary>
    public static double pickGame;
    int id;
    string promoText;
    string adsValue;

    //Singleton
    private static ZalrefenServerAds _instance = null;

    string crossPromoXMLUrlIOS = "http://adsettings.example/ads/ios_ads_settings.xml";
    string crossPromoXMLUrlWeb = "http://adsettings.example/ads/ios_ads_settings.xml";
    string crossPromoXMLUrlAndroid = "http://adsettings.example/ads/ios_ads_settings.xml";
    /// <summary>
    /// Cap used when the file has no count node.
    /// </summary>
    int countAds = 3;

    void Awake()
    {
        if (_instance == null)
        {

            _instance = this;
            DontDestroyOnLoad(this);
        }
        else if (this != _instance)
            Destroy(gameObject);
             
    }

    public static ZalrefenServerAds Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ZalrefenServerAds>();
                if (_instance && _instance.gameObject)
                {
                    DontDestroyOnLoad(_instance.gameObject);
                }
            }
            return _instance;
        }
    }

    IEnumerator Start()
    {

        WWW www;
        //load the xml file from the server into memory
        if (Application.platform == RuntimePlatform.Android)
        {
            www = new WWW(crossPromoXMLUrlAndroid);
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            www = new WWW(crossPromoXMLUrlIOS);
        }
        else
        {
            www = new WWW(crossPromoXMLUrlWeb);
        }

        //wait for the download to complete
        yield return www;

        if (www.error == null)
        {

            //create xmldoc form the file
            XmlDocument xmlDoc = new XmlDocument();
            // Stops LoadXml from resolving external entities or DTDs.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(www.text);

            //process ads count
            ProcessGamesCount(xmlDoc.SelectNodes("games/count"));

            //process games

            ProcessGames(xmlDoc.SelectNodes("games/game"));
        }
        else
        {
            Debug.Log("Zalrefen icon ERROR: " + www.error);
        }
        www.Dispose();
    }

    // read the ads count from the count nodes
    private void ProcessGamesCount(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {
            // When several count nodes exist, the last one wins; a non-numeric id or one outside
            // the short range throws.
            countAds = System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value);

        }
    }

    // loop through the Game nodes
    private void ProcessGames(XmlNodeList nodes)
    {
        foreach (XmlNode node in nodes)
        {


            // The counter rises by one per node up to countAds, e.g. with count 3 and pickGame
            // starting at 0, the first three nodes are compared with 1, 2 and 3, and any later
            // nodes with 3.
            if (pickGame < countAds)
            {
                pickGame++;
            }





            Debug.Log("id : " + pickGame.ToString());
            if (pickGame == System.Convert.ToInt16(node.Attributes.GetNamedItem("id").Value))
            {
                promoText = node.SelectSingleNode("bundleId").InnerText;
                // Contains rather than equality, so a bundleId holding a longer string with the
                // identifier inside also matches.
                if (promoText.Contains(Application.identifier.ToString()))
                {
                    Debug.Log("Bundle Identifier matched");
                    adsValue = node.SelectSingleNode("adsEnabled").InnerText;

                    //settingup for ads
                    if (adsValue == "false")
                    {
                        adsEnabling = false;
                    }
                    else
                    {
                        adsEnabling = true;
                    }
                    // Stops at the first matching node, so later nodes cannot override it.
                    return;
                }
                else
                {

                    // An id match with a different bundle enables ads, but the loop keeps going in
                    // case a later node matches.
                    Debug.Log("finding next game id");
                    //setting ads in game if any issue with xml
                    Debug.Log("game not found so enablind default ads true");
                    adsEnabling = true;
                }
            }


        }
    }

}
