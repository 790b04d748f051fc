using UnityEngine;

/// <summary>
/// The cross-promotion in ZalrefenSdk's prefab. Its first child is the promotion it shows.
/// </summary>
public class CrossPromo : MonoBehaviour {

    public void showZalrefenAds()
    {
        transform.GetChild(0).gameObject.SetActive(true);
    }
}
