// Stand-in for the InfinityScrollView plug-in: the list's numbers, and its items made from the
// item prefab under the content, one per row.
using UnityEngine;

namespace OneP.InfinityScrollView
{
    public class InfinityScrollView : MonoBehaviour
    {
        public GameObject itemPrefab;
        public Transform content;
        public int totalNumberItem;
        public int fromIndex;

        public void Setup(int count)
        {
            totalNumberItem = count;
            while (content.childCount < count)
            {
                Instantiate(itemPrefab).transform.SetParent(content, false);
            }
        }
    }
}
