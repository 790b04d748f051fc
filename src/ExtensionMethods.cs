/*
 * Extension helpers on Transform and GameObject: resetting local transforms, removing a collider
 * or rigidbody, swapping the renderer material, turning a collider into a trigger, and toggling
 * active state after a delay. The collider helpers test component types in a fixed order and act
 * only on the first one found, logging a message when none match. The two delay methods are
 * coroutines, so they do nothing unless started with StartCoroutine on some MonoBehaviour.
 */
using UnityEngine;
using System.Collections;
public static class ExtensionMethods
{
    /// <summary>
    /// Puts the transform at its parent's origin with no rotation and unit scale.
    /// </summary>
    public static void ResetTransform(this Transform trans)
    {
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Same reset as ResetTransform, reached from the GameObject.
    /// </summary>
    public static void ResetGameObject(this GameObject gb)
    {
        gb.transform.localPosition = Vector3.zero;
        gb.transform.localRotation = Quaternion.identity;
        gb.transform.localScale = new Vector3(1, 1, 1);
    }
    /// <summary>
    /// Removes one collider per call, the first found in the order box, sphere, capsule, mesh,
    /// wheel, terrain. Destroy only takes effect at the end of the frame, so a second call in the
    /// same frame finds the same collider again.
    /// </summary>
    public static void RemoveCollider(this GameObject gb)
    {
        if (gb.GetComponent<BoxCollider>())
        {
            Object.Destroy(gb.GetComponent<BoxCollider>());
        }
        else if (gb.GetComponent<SphereCollider>())
        {
            Object.Destroy(gb.GetComponent<SphereCollider>());
        }
        else if (gb.GetComponent<CapsuleCollider>())
        {
            Object.Destroy(gb.GetComponent<CapsuleCollider>());
        }
        else if (gb.GetComponent<MeshCollider>())
        {
            Object.Destroy(gb.GetComponent<MeshCollider>());
        }
        else if (gb.GetComponent<WheelCollider>())
        {
            Object.Destroy(gb.GetComponent<WheelCollider>());
        }
        else if (gb.GetComponent<TerrainCollider>())
        {
            Object.Destroy(gb.GetComponent<TerrainCollider>());
        }
        else
        {
            Debug.Log("Collider Not Found");
        }
        
    }
    /// <summary>
    /// Destroy is deferred to the end of the frame, so the rigidbody still exists for the rest of
    /// this frame.
    /// </summary>
    public static void RemoveRigidBody(this GameObject gb)
    {
        if (gb.GetComponent<Rigidbody>())
        {
            Object.Destroy(gb.GetComponent<Rigidbody>());
        }
        else
        {
            Debug.Log("RigidBody Not Found");
        }
    }
    public static void ChangeMaterial(this GameObject gb,Material material)
    {
        if (gb.GetComponent<MeshRenderer>())
        {
            gb.GetComponent<MeshRenderer>().material = material;
        }
        else
        {
            Debug.Log("Mehsrendrer Missing");
        }
    }
    /// <summary>
    /// Unlike ChangeMaterial, this tests the renderer's materials array rather than whether a
    /// MeshRenderer exists.
    /// </summary>
    public static Material GetMaterial(this GameObject gb)
    {
        if(gb.GetComponent<MeshRenderer>().materials.Length>0)
        {
            return gb.GetComponent<MeshRenderer>().material;
        }
        else
        {
            Debug.Log("Meterial Not Found");
            return null;
        }
    }
    public static void SetMaterial(this GameObject gb, Material material)
    {
        if (gb.GetComponent<MeshRenderer>().materials.Length>0)
        {
            gb.GetComponent<MeshRenderer>().material = material;
        }
        else
        {
            Debug.Log("MeshRendrer Missing");
        }
    }
    /// <summary>
    /// Mesh colliders are made convex first, because Unity allows triggers only on convex mesh
    /// colliders. Wheel and terrain colliders are not handled and fall through to the log.
    /// </summary>
    public static void SetTriggerOn(this GameObject gb)
    {
        if (gb.GetComponent<BoxCollider>())
        {
            gb.GetComponent<BoxCollider>().isTrigger = true;
        }
        else if (gb.GetComponent<SphereCollider>())
        {
            gb.GetComponent<SphereCollider>().isTrigger = true;
        }
        else if (gb.GetComponent<CapsuleCollider>())
        {
            gb.GetComponent<CapsuleCollider>().isTrigger = true;
        }
        else if (gb.GetComponent<MeshCollider>())
        {
            gb.GetComponent<MeshCollider>().convex = true;
            gb.GetComponent<MeshCollider>().isTrigger = true;
        }
        else
        {
            Debug.Log("Collider Not Found");
        }
    }
    /// <summary>
    /// Waits in scaled time, so a timeScale of 0 holds the object active indefinitely.
    /// </summary>
    public static IEnumerator DeActiveGameObjectAfter(this GameObject gb,float time) {
        
        yield return new WaitForSeconds(time);
        gb.SetActive(false);

    }
    public static IEnumerator ActiveGameObjectAfter(this GameObject gb, float time) {
        
        yield return new WaitForSeconds(time);
        gb.SetActive(true);

    }
   
   
}
