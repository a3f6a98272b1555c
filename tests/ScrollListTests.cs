/*
 * Checks ScrollList layout, built by Scene.List with padding 10 and spacing 5. Each item sits at
 * the padding plus the sizes and spacings of the items before it. The content is padding + each
 * item's (size + spacing) + padding long along the scroll axis and 0 across it. Vertical lists
 * place items downward, at negative y. Positions reads each item's anchored position along the
 * chosen axis.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScrollListTests
{
    static float[] Positions(ScrollList list, Func<Vector2, float> axis)
    {
        return Enumerable.Range(0, list.Count()).Select(i => axis(list.GetItem(i).GetComponent<RectTransform>().anchoredPosition)).ToArray();
    }

    static Vector2 ContentSize(ScrollList list)
    {
        return list.GetComponent<ScrollRect>().content.sizeDelta;
    }

    [Fact]
    public void AwakeLaysOutSceneItemsThenPrefabCopiesInARow()
    {
        Scene.New();
        RectTransform prefab = Scene.Item("Prefab", 30, 30);
        ScrollList list = Scene.List(ScrollList.ScrollDirection.Horizontal, new[] { Scene.Item("A", 100, 40), Scene.Item("B", 50, 40) }, prefab);

        // Worked layout: A at 10, B at 10 + 100 + 5 = 115, the prefab copy at 115 + 50 + 5 = 170.
        // The width is 10 + 105 + 55 + 35 + 10 = 215.
        Assert.Equal(new[] { 10f, 115f, 170f }, Positions(list, p => p.x));
        Assert.Equal(new Vector2(215, 0), ContentSize(list));
        // The prefab is copied into the list under Unity's clone name, and the original stays out
        // of it.
        Assert.Equal("Prefab(Clone)", list.GetItem(2).name);
        Assert.NotSame(prefab.gameObject, list.GetItem(2));
        Assert.Same(list.transform, list.GetComponent<ScrollRect>().content.parent);
        Assert.True(list.GetComponent<ScrollRect>().horizontal);
    }

    [Fact]
    public void ItemsAreAddedInsertedAndRemovedInAColumnWithTheirGapsClosed()
    {
        Scene.New();
        ScrollList list = Scene.List(ScrollList.ScrollDirection.Vertical, new[] { Scene.Item("A", 100, 40), Scene.Item("B", 100, 20) });
        GameObject c = Scene.Item("C", 100, 30).gameObject, d = Scene.Item("D", 100, 10).gameObject, e = Scene.Item("E", 100, 10).gameObject;

        list.AddItem(c);
        list.InsertItem(0, d);
        // D, A, B, C with heights 10, 40, 20, 30 give -10, -25, -70 and -95, and a height of 10 +
        // 15 + 45 + 25 + 35 + 10 = 140.
        Assert.Equal(new[] { -10f, -25f, -70f, -95f }, Positions(list, p => p.y));
        Assert.Equal(new Vector2(0, 140), ContentSize(list));
        // Inserting past the end puts E last at index 4, at 95 + 30 + 5 = 130 down.
        list.InsertItem(9, e);
        Assert.Equal(new[] { 0, 4 }, new[] { list.IndexOf(d), list.IndexOf(e) });
        Assert.Equal(-130f, Positions(list, p => p.y)[4]);

        // Removing an item, by index or by object, destroys it and closes its gap: D, B, E sit at
        // -10, -25, -50 in a height of 75.
        list.RemoveItem(1);
        list.RemoveItem(c);
        Assert.Null(GameObject.Find("A"));
        Assert.Null(GameObject.Find("C"));
        Assert.Equal(-1, list.IndexOf(c));
        Assert.Equal(new[] { "D", "B", "E" }, Enumerable.Range(0, list.Count()).Select(i => list.GetItem(i).name));
        Assert.Equal(new[] { -10f, -25f, -50f }, Positions(list, p => p.y));
        Assert.Equal(new Vector2(0, 75), ContentSize(list));
    }

    [Fact]
    public void RemovingAnItemNotInTheListLogsAnError()
    {
        Scene.New();
        ScrollList list = Scene.List(ScrollList.ScrollDirection.Vertical, new[] { Scene.Item("A", 100, 40) });
        // Standard error is captured because the stub's LogError writes there.
        TextWriter stderr = Console.Error;
        StringWriter log = new StringWriter();
        Console.SetError(log);
        list.RemoveItem(Scene.Item("Stray", 10, 10).gameObject);
        Console.SetError(stderr);

        Assert.Contains("Cannot find item in list for removal", log.ToString());
        Assert.Equal(1, list.Count());
    }

    [Fact]
    public void ClearingStartsTheLayoutAgainAndDestroysItemsOnlyWhenAsked()
    {
        Scene.New();
        ScrollList list = Scene.List(ScrollList.ScrollDirection.Horizontal, new[] { Scene.Item("A", 100, 40) });

        // Clearing without destroying keeps the objects and resets the content size, so the next
        // item added starts again at the padding.
        list.ClearList(false);
        Assert.Equal(0, list.Count());
        Assert.NotNull(GameObject.Find("A"));
        Assert.Equal(Vector2.zero, ContentSize(list));
        list.AddItem(Scene.Item("B", 50, 40).gameObject);
        Assert.Equal(10f, Positions(list, p => p.x)[0]);

        list.ClearList(true);
        Assert.Null(GameObject.Find("B"));
        // After clearing, GetItem(0) throws as an empty list's indexer does.
        Assert.Throws<ArgumentOutOfRangeException>(() => list.GetItem(0));
    }
}
