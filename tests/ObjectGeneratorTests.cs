/*
 * Checks that ObjectGenerator swaps placeholder renderers, matched by tag, for prefab copies at
 * the same pose and disables the placeholders. Primary and secondary copies go under separate
 * named parents, and later runs replace earlier copies.
 */
using UnityEngine;
using Xunit;

public class ObjectGeneratorTests
{
    [Fact]
    public void GenerateReplacesTaggedPlaceholdersUnderOneGroupReplacedOnRerun()
    {
        Engine.Reset();
        GameObject pine = new GameObject("Pine"), rock = new GameObject("Rock"), host = new GameObject("Generator");
        // The prefabs are inactive so that GameObject.Find, which skips inactive objects, returns
        // the generated copy rather than the prefab itself.
        pine.SetActive(false);
        rock.SetActive(false);
        // The host stays inactive until the end, so only the explicit Generate calls drive the
        // component before activation is tested.
        host.SetActive(false);
        MeshRenderer tree = new GameObject("T").AddComponent<MeshRenderer>(), stone = new GameObject("S").AddComponent<MeshRenderer>();
        tree.tag = "Tree";
        stone.tag = "Stone";
        tree.transform.position = new Vector3(1, 0, 5);
        tree.transform.eulerAngles = new Vector3(0, 30, 0);
        ObjectGenerator generator = host.AddComponent<ObjectGenerator>();
        generator.tagPrefabs.Add(new ObjectGenerator.TagPrefab { tag = "Tree", isPrimaryObject = true, prefabs = { pine } });
        generator.tagPrefabs.Add(new ObjectGenerator.TagPrefab { tag = "Stone", prefabs = { rock } });

        generator.Generate(true);
        GameObject copy = GameObject.Find("Pine");
        Assert.Equal("GeneratedPrimaryPrefabs", copy.transform.parent.name);
        Assert.Equal(tree.transform.position, copy.transform.position);
        // The placeholder's 30 degree yaw carries over to the copy, compared to two decimal
        // places.
        Assert.Equal(30, copy.transform.eulerAngles.y, 2);
        Assert.False(tree.enabled);
        // The first Generate(true) left the Stone placeholder enabled and produced no Rock copy.
        Assert.True(stone.enabled && GameObject.Find("Rock") == null);

        generator.Generate(false);
        generator.Generate(true);
        // After the false and true runs, the first Pine copy has been destroyed, and a new one
        // sits under the primary group.
        Assert.True(copy == null);
        Assert.Equal("GeneratedPrimaryPrefabs", GameObject.Find("Pine").transform.parent.name);
        Assert.Equal("GeneratedSecondaryPrefabs", GameObject.Find("Rock").transform.parent.name);
        Assert.False(stone.enabled);
        host.SetActive(true);
        // Once the host is activated the component compares equal to null, meaning it has been
        // destroyed.
        Assert.True(generator == null);
    }
}
