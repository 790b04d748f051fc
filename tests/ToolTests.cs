/*
 * Checks the scene utilities: ArrangingChildObjects' rename, grid layout, scale and reset
 * operations and its empty-object cleanup on a set of children; the GameObject and Transform
 * extension methods, including their logged messages; and ListBank's lookups.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class ToolTests : SceneTest
{
    [Fact]
    public void ChildToolsRenameArrangeDeleteLiftNormaliseAndReset()
    {
        var tools = Add<ArrangingChildObjects>("Tiles");
        // With columns 2, the six children form two columns of three. Child i goes to x = i / 3
        // and z = i % 3, so child 4 lands at x 1, z 1.
        tools.columns = 2;
        tools.newName = "Tile";
        var children = Enumerable.Range(0, 6).Select(i => Make("c" + i, tools.transform).transform).ToArray();
        Play();
        tools.RenameTheChilds();
        Assert.Equal("Tile5", children[5].name);
        tools.ArrangeAll();
        Assert.Equal(new[] { 0f, 1, 2, 0, 1, 2 }, children.Select(c => c.localPosition.z));
        Assert.Equal(new[] { 0f, 0, 0, 1, 1, 1 }, children.Select(c => c.localPosition.x));
        children[1].localScale = new Vector3(3, 4, 5);
        children[2].localEulerAngles = new Vector3(0, 30, 0);
        // Only the y scale is set to 1: (3, 4, 5) becomes (3, 1, 5).
        tools.Normalize_Y_Scale();
        Assert.Equal(new Vector3(3, 1, 5), children[1].localScale);
        tools.ResetPos();
        tools.ResetRot();
        Assert.All(children, c => Assert.Equal((Vector3.zero, Vector3.zero), (c.localPosition, c.localEulerAngles)));

        var b = Make("b", children[0]).transform;
        // Children[0] has no MeshFilter of its own, only its grandchild c; the other children each
        // get one.
        Make("c", b).AddComponent<MeshFilter>();
        foreach (var c in children.Skip(1)) c.gameObject.AddComponent<MeshFilter>();
        tools.CheckEmptyObjects();
        // CheckEmptyObjects leaves eight direct children, two more than before. DeleteEmptyObjects
        // brings the count back to six, destroying children[0] and b.
        Assert.Equal(8, tools.transform.childCount);
        tools.DeleteEmptyObjects();
        Assert.Equal(6, tools.transform.childCount);
        Assert.True(children[0] == null && b == null);
    }

    [Fact]
    public void ExtensionsResetRemoveFirstColliderAndChangeMaterials()
    {
        var g = Make("Thing");
        g.transform.localPosition = Vector3.one;
        g.transform.localEulerAngles = new Vector3(10, 20, 30);
        g.transform.localScale = Vector3.one * 2;
        g.AddComponent<SphereCollider>();
        var mesh = g.AddComponent<MeshCollider>();
        Play();
        g.transform.ResetTransform();
        Assert.Equal((Vector3.zero, Vector3.zero, Vector3.one), (g.transform.localPosition, g.transform.localEulerAngles, g.transform.localScale));
        // RemoveCollider removes only the first collider, the sphere; the removal shows after the
        // next frame. RemoveRigidBody logs "RigidBody Not Found" because there is none.
        g.RemoveCollider();
        g.RemoveRigidBody();
        Host.Frame();
        Assert.Equal(mesh, g.GetComponent<Collider>());
        g.SetTriggerOn();
        // SetTriggerOn makes the remaining mesh collider both convex and a trigger.
        Assert.True(mesh.convex && mesh.isTrigger);
        Assert.Equal(1, Logged("RigidBody Not Found"));

        // ChangeMaterial without a MeshRenderer logs its missing-renderer message once.
        g.ChangeMaterial(new Material());
        Assert.Equal(1, Logged("Mehsrendrer Missing"));
        var renderer = g.AddComponent<MeshRenderer>();
        // A freshly added renderer reports no material.
        Assert.Null(g.GetMaterial());
        var red = new Material { color = Color.red };
        g.SetMaterial(red);
        Assert.Equal(1, Logged("MeshRendrer Missing"));
        g.ChangeMaterial(red);
        Assert.Equal(Color.red, g.GetMaterial().color);
    }

    [Fact]
    public void ListBankGivesItsContentsAsText()
    {
        var bank = Add<ListBank>("Bank");
        Play();
        // The bank holds ten entries. Index 3 gives "4", and index 10 throws
        // IndexOutOfRangeException.
        Assert.Equal(("4", 10), (ListBank.Instance.getListContent(3), bank.getListLength()));
        Assert.Throws<System.IndexOutOfRangeException>(() => bank.getListContent(10));
    }
}
