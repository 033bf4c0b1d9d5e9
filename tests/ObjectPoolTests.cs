/*
 * Checks ObjectPoolExtensions through a Track component: a recycled pooled segment is deactivated
 * and counted as free, and the next Spawn returns that same object, reactivated at the new
 * position. A segment belonging to no pool is destroyed by Recycle instead.
 */
using UnityEngine;
using Xunit;

public class ObjectPoolTests : Checked
{
    [Fact]
    public void ARecycledSegmentIsReusedNotMadeAgain()
    {
        Play.Fresh();
        GameObject prefab;
        using (Host.Prefabs())
        {
            prefab = new GameObject("road");
            prefab.AddComponent<Track>();
        }
        // The template is an instance of a prefab built inside Host.Prefabs; CreatePool must run
        // before Spawn.
        Track template = (Object.Instantiate(prefab) as GameObject).GetComponent<Track>();
        template.CreatePool();

        Track first = template.Spawn(new Vector3(10, 0, 0));
        first.Recycle();
        Assert.False(first.gameObject.activeSelf);
        Assert.Equal(1, ObjectPoolExtensions.Count(template));

        Track again = template.Spawn(new Vector3(20, 0, 0));
        Assert.Same(first, again);
        Assert.True(again.gameObject.activeSelf);
        Assert.Equal(20f, again.transform.position.x);
        Assert.Equal(0, ObjectPoolExtensions.Count(template));
    }

    [Fact]
    public void ASegmentNoPoolKnowsIsDestroyed()
    {
        Play.Fresh();
        Track loose = new GameObject("loose").AddComponent<Track>();
        loose.Recycle();
        // Unity's overloaded == reports a destroyed object as null.
        Assert.True(loose == null);
    }
}
