/*
 * Lays RectTransform items end to end inside a ScrollRect along one axis, building the scrolling
 * content object itself in Awake. m_currentListLength is the offset at which the next item starts.
 * It begins at m_padding, and each added item advances it by its size plus
 * m_additionalItemSpacing, while the content is sized to that length plus m_padding. Insertion and
 * removal shift the items after the index by the changed item's size plus spacing, so list order
 * matches on-screen order. Awake lays out scene items first, then instantiated prefabs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(ScrollRect))]
[RequireComponent(typeof(Image))]
[RequireComponent(typeof(Mask))]
public class ScrollList : MonoBehaviour
{
    public enum ScrollDirection
    {
        Horizontal,
        Vertical
    };

    public ScrollDirection m_direction;
    /// <summary>
    /// Gap before the first item and after the last, along the scroll axis.
    /// </summary>
    public float m_padding;
    public float m_additionalItemSpacing;

    private RectTransform m_listContents;
    /// <summary>
    /// Offset along the axis where the next appended item starts; it includes the leading padding
    /// and the spacing after the last item.
    /// </summary>
    private float m_currentListLength;
    private List<RectTransform> m_listItems = new List<RectTransform>();
    private ScrollRect m_scrollRect;

    //Items to be pre-set in scene
    public RectTransform[] m_sceneItems;

    //Items to be added on Awake
    public RectTransform[] m_prefabItems;

    public int Count()
    {
        return m_listItems.Count;
    }

    // Use this for initialization
    void Awake()
    {
        m_scrollRect = GetComponent<ScrollRect>();

        if(m_scrollRect != null)
        {
            //Create new list content
            m_listContents = new GameObject().AddComponent<RectTransform>();
            m_scrollRect.content = m_listContents;

            switch (m_direction)
            {
                case ScrollDirection.Horizontal:
                    m_scrollRect.vertical = false;
                    m_scrollRect.horizontal = true;
                    // Horizontal lists anchor and pivot the content at its left-middle so widths
                    // grow rightward; vertical lists use top-center so heights grow downward.
                    m_listContents.anchorMax = new Vector2(0, 0.5f);
                    m_listContents.anchorMin = new Vector2(0, 0.5f);
                    m_listContents.pivot = new Vector2(0, 0.5f);
                    break;
                case ScrollDirection.Vertical:
                    m_scrollRect.vertical = true;
                    m_scrollRect.horizontal = false;
                    m_listContents.anchorMax = new Vector2(0.5f, 1);
                    m_listContents.anchorMin = new Vector2(0.5f, 1);
                    m_listContents.pivot = new Vector2(0.5f, 1);
                    break;
            }
            
            m_listContents.name = "ListContents";
            // SetParent keeps the world transform by default, so scale and positions are reset
            // afterwards to sit at the parent's origin.
            m_listContents.SetParent(transform);
            m_listContents.sizeDelta = Vector2.zero;
            m_listContents.localScale = Vector3.one;
            m_listContents.localPosition = Vector3.zero;
            m_listContents.anchoredPosition = Vector2.zero;

            // Set before any item is added so the first one lands at m_padding.
            m_currentListLength = m_padding;

            //Add scene items to the list
            if (m_sceneItems.Length > 0)
            {
                for (int i = 0; i < m_sceneItems.Length; ++i)
                {
                    AddItem(m_sceneItems[i]);
                }
            }

            //Init prefab items to the list
            if (m_prefabItems.Length > 0)
            {
                for (int i = 0; i < m_prefabItems.Length; ++i)
                {
                    // Prefab copies are created without a parent and then moved under the content
                    // by AddItem.
                    RectTransform item = Instantiate(m_prefabItems[i]);
                    AddItem(item);
                }
            }
        }
    }
	
    /// <summary>
    /// Public entry for GameObjects; an object without a RectTransform is rejected with an error.
    /// Example, horizontal, padding 10, spacing 5: a 100-wide item goes at x 10, the length becomes
    /// 115 and the content width 125. A following 50-wide item goes at x 115, the length becomes
    /// 170 and the content width 180.
    /// </summary>
    public void AddItem(GameObject newItem)
    {
        RectTransform item = newItem.GetComponent<RectTransform>();
        if(item != null)
        {
            m_listItems.Add(item);
            item.SetParent(m_listContents.transform);
            item.localScale = Vector3.one;
            item.localPosition = Vector3.zero;
            
            switch(m_direction)
            {
                case ScrollDirection.Horizontal:
                    item.anchorMax = new Vector2(0, 0.5f);
                    item.anchorMin = new Vector2(0, 0.5f);
                    item.pivot = new Vector2(0, 0.5f);

                    item.anchoredPosition = new Vector2(m_currentListLength, 0);

                    m_currentListLength += item.sizeDelta.x + m_additionalItemSpacing;
                    m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
                    break;
                case ScrollDirection.Vertical:
                    item.anchorMax = new Vector2(0.5f, 1);
                    item.anchorMin = new Vector2(0.5f, 1);
                    item.pivot = new Vector2(0.5f, 1);

                    // Vertical offsets are negative because the item pivots at its top and is
                    // anchored to the content's top edge.
                    item.anchoredPosition = new Vector2(0, -m_currentListLength);

                    m_currentListLength += item.sizeDelta.y + m_additionalItemSpacing;
                    m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
                    break;
            }
        }
        else
        {
            Debug.LogError("Trying to add none UI item to scroll list");
        }
    }
    /// <summary>
    /// Same layout as the GameObject overload, used by Awake for the serialized RectTransform
    /// arrays; a null array entry is logged and skipped.
    /// </summary>
    private void AddItem(RectTransform newTransform)
    {
        if (newTransform != null)
        {
            m_listItems.Add(newTransform);
            newTransform.SetParent(m_listContents.transform);
            newTransform.localScale = Vector3.one;
            newTransform.localPosition = Vector3.zero;

            switch (m_direction)
            {
                case ScrollDirection.Horizontal:
                    newTransform.anchorMax = new Vector2(0, 0.5f);
                    newTransform.anchorMin = new Vector2(0, 0.5f);
                    newTransform.pivot = new Vector2(0, 0.5f);

                    newTransform.anchoredPosition = new Vector2(m_currentListLength, 0);

                    m_currentListLength += newTransform.sizeDelta.x + m_additionalItemSpacing;
                    m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
                    break;
                case ScrollDirection.Vertical:
                    newTransform.anchorMax = new Vector2(0.5f, 1);
                    newTransform.anchorMin = new Vector2(0.5f, 1);
                    newTransform.pivot = new Vector2(0.5f, 1);

                    newTransform.anchoredPosition = new Vector2(0, -m_currentListLength);

                    m_currentListLength += newTransform.sizeDelta.y + m_additionalItemSpacing;
                    m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
                    break;
            }
        }
        else
        {
            Debug.LogError("Trying to add none UI item to scroll list");
        }
    }

    /// <summary>
    /// Indices at or beyond Count fall back to AddItem, so inserting at Count appends.
    /// </summary>
    public void InsertItem(int index, GameObject newItem)
    {
        if (index < m_listItems.Count)
        {
            RectTransform item = newItem.GetComponent<RectTransform>();
            if (item != null)
            {
                // The item is inserted into m_listItems before positioning, so index-1 is its
                // predecessor and index+1 onward are the items to shift.
                m_listItems.Insert(index, item);
                item.SetParent(m_listContents.transform);
                item.localScale = Vector3.one;
                item.localPosition = Vector3.zero;

                switch (m_direction)
                {
                    case ScrollDirection.Horizontal:
                        item.anchorMax = new Vector2(0, 0.5f);
                        item.anchorMin = new Vector2(0, 0.5f);
                        item.pivot = new Vector2(0, 0.5f);

                        if(index == 0)
                        {
                            // The first slot starts at m_padding, as in AddItem.
                            item.anchoredPosition = new Vector2(m_padding, 0);
                        }
                        else
                        {
                            // Placed right after its predecessor. Example, spacing 5: a
                            // predecessor at x 10 that is 100 wide puts the new item at x 115, and
                            // every later item moves right by the new item's width plus 5.
                            item.anchoredPosition = m_listItems[index - 1].anchoredPosition + new Vector2(m_listItems[index - 1].sizeDelta.x + m_additionalItemSpacing, 0);
                        }

                        for (int i = index + 1; i < m_listItems.Count; ++i)
                        {
                            m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition + new Vector2(item.sizeDelta.x + m_additionalItemSpacing, 0);
                        }

                        m_currentListLength += item.sizeDelta.x + m_additionalItemSpacing;
                        m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);
                        break;
                    case ScrollDirection.Vertical:
                        item.anchorMax = new Vector2(0.5f, 1);
                        item.anchorMin = new Vector2(0.5f, 1);
                        item.pivot = new Vector2(0.5f, 1);

                        if (index == 0)
                        {
                            item.anchoredPosition = new Vector2(0, -m_padding);
                        }
                        else
                        {
                            // Vertical counterpart: the item goes below its predecessor by that
                            // item's height plus spacing, and later items move down by the new
                            // item's height plus spacing.
                            item.anchoredPosition = m_listItems[index - 1].anchoredPosition - new Vector2(0, m_listItems[index - 1].sizeDelta.y + m_additionalItemSpacing);
                        }
                        for (int i = index + 1; i < m_listItems.Count; ++i)
                        {
                            m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition - new Vector2(0, item.sizeDelta.y + m_additionalItemSpacing);
                        }

                        m_currentListLength += item.sizeDelta.y + m_additionalItemSpacing;
                        m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
                        break;
                }
            }
            else
            {
                Debug.LogError("Trying to add none UI item to scroll list");
            }
        }
        else
        {
            AddItem(newItem);
        }
    }

    /// <summary>
    /// Indices at or beyond Count are ignored without a message. The gap closed is the removed
    /// item's size plus spacing, read before the item leaves the list and is destroyed.
    /// </summary>
    public void RemoveItem(int index)
    {
        if(index < m_listItems.Count)
        {
            Vector2 moveValue = Vector2.zero;
            switch(m_direction)
            {
                case ScrollDirection.Horizontal:
                    moveValue.x = m_listItems[index].sizeDelta.x + m_additionalItemSpacing;
                    RectTransform item = m_listItems[index];
                    m_listItems.RemoveAt(index);
                    Destroy(item.gameObject);

                    for (int i = index; i < m_listItems.Count; ++i)
                    {
                        m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition - moveValue;
                    }

                    m_currentListLength -= moveValue.x;
                    m_listContents.sizeDelta = new Vector2(m_currentListLength + m_padding, 0);

                    break;
                case ScrollDirection.Vertical:
                    moveValue.y = m_listItems[index].sizeDelta.y + m_additionalItemSpacing;
                    RectTransform item2 = m_listItems[index];
                    m_listItems.RemoveAt(index);
                    Destroy(item2.gameObject);

                    for (int i = index; i < m_listItems.Count; ++i)
                    {
                        // Vertical items sit at negative y, so adding the gap moves the later
                        // items up.
                        m_listItems[i].anchoredPosition = m_listItems[i].anchoredPosition + moveValue;
                    }

                    m_currentListLength -= moveValue.y;
                    m_listContents.sizeDelta = new Vector2(0, m_currentListLength + m_padding);
                    break;
            }
        }
    }

    /// <summary>
    /// The GameObject's RectTransform must be in the list; otherwise an error is logged and nothing
    /// changes.
    /// </summary>
    public void RemoveItem(GameObject item)
    {
        RectTransform rItem = item.GetComponent<RectTransform>();
        if (rItem != null)
        {
            if (m_listItems.Contains(rItem))
            {
                RemoveItem(m_listItems.IndexOf(rItem));
            }
            else
            {
                Debug.LogError("Cannot find item in list for removal");
            }
        }
        else
        {
            Debug.LogError("Trying to remove none UI item to scroll list");
        }
    }

    /// <summary>
    /// With destroyItems false the list only forgets the items and leaves their GameObjects in
    /// place. Either way the content is reset to zero size at its origin and the length to
    /// m_padding, so the next AddItem starts fresh.
    /// </summary>
    public void ClearList(bool destroyItems)
    {
        if(destroyItems)
        {
            for (int i = (m_listItems.Count - 1); i >= 0; --i)
            {
                Destroy(m_listItems[i].gameObject);
                m_listItems.RemoveAt(i);
            }
        }
        else
        {
            for (int i = (m_listItems.Count - 1); i >= 0; --i)
            {
                m_listItems.RemoveAt(i);
            }
        }

        m_listContents.sizeDelta = Vector2.zero;
        m_listContents.localScale = Vector3.one;
        m_listContents.localPosition = Vector3.zero;
        m_listContents.anchoredPosition = Vector2.zero;
        m_currentListLength = m_padding;
    }

    /// <summary>
    /// Returns -1 when the object's RectTransform is not in the list.
    /// </summary>
    public int IndexOf(GameObject item)
    {
        return m_listItems.IndexOf(item.GetComponent<RectTransform>());
    }

    /// <summary>
    /// An index outside the list throws ArgumentOutOfRangeException from the List indexer.
    /// </summary>
    public GameObject GetItem(int index)
    {
        return m_listItems[index].gameObject;
    }
}
