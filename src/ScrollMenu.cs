using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace WelbeVel.Menus
{
    /// <summary>
    /// Base for menus that list rows in a scroll view and reuse them between loads.
    /// </summary>
    public class ScrollMenu : MonoBehaviour
    {
        /// <summary>
        /// Makes the rows up to index under the scroll view's content where they are missing, and colours
        /// the row's background by its index.
        /// </summary>
        protected T CreateRowsIfNotExist<T>(T prefab, List<T> rows, int index, ScrollRect scrollRect, Color[] colors) where T : RowMenuItem
        {
            while (rows.Count <= index)
            {
                T row = Instantiate(prefab);
                row.transform.SetParent(scrollRect.content, false);
                rows.Add(row);
            }
            if (rows[index].backGround != null && colors.Length > 0)
            {
                rows[index].backGround.color = colors[index % colors.Length];
            }
            return rows[index];
        }

        protected void SetRowsActive<T>(ref List<T> rows, bool value) where T : Component
        {
            foreach (T row in rows)
            {
                row.gameObject.SetActive(value);
            }
        }
    }
}
