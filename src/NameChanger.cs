/*
 * Only stores a name and tag value; it has no behaviour.
 */
using UnityEngine;

public class NameChanger : MonoBehaviour
{
    public string NewName = "default";
    public string NewTag = "Untagged";
}
