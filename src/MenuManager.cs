using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace WelbeVel.Menus
{
    /// <summary>
    /// The scene's menus: opens and closes them by index, remembers the order they were opened in and
    /// tells each menu's components when it is shown or hidden. Closing a menu sets time running again.
    /// </summary>
    public class MenuManager : MonoBehaviour
    {
        public static MenuManager instance;

        public Menu[] menus;

        private List<int> history = new List<int>();

        /// <summary>
        /// Menus shown in the scene from the start count as open.
        /// </summary>
        void Awake()
        {
            instance = this;
            for (int i = 0; i < menus.Length; i++)
            {
                if (menus[i].menu.activeSelf)
                {
                    history.Add(i);
                }
            }
        }

        public Menu OpenMenu(int index, bool closeParentMenu = true, bool saveMenuToHistory = true)
        {
            if (closeParentMenu && history.Count > 0)
            {
                Hide(history[history.Count - 1]);
            }
            if (saveMenuToHistory)
            {
                history.Remove(index);
                history.Add(index);
            }
            Show(index);
            return menus[index];
        }

        public void CloseMenu(int index)
        {
            history.Remove(index);
            Hide(index);
        }

        /// <summary>
        /// Closes the last menu opened and shows the one opened before it again.
        /// </summary>
        public void CloseCurrentMenu()
        {
            if (history.Count == 0)
            {
                return;
            }
            CloseMenu(history[history.Count - 1]);
            if (history.Count > 0 && !menus[history[history.Count - 1]].menu.activeSelf)
            {
                Show(history[history.Count - 1]);
            }
        }

        public void CloseAllMenus()
        {
            history.Clear();
            for (int i = 0; i < menus.Length; i++)
            {
                Hide(i);
            }
        }

        /// <summary>
        /// Opens the message menu of that type with the text; the actions, where given, run on its
        /// confirm and cancel buttons.
        /// </summary>
        public MessageMenu MessageBox(string text, MessageType messageType, UnityAction onConfirm, UnityAction onCancel)
        {
            for (int i = 0; i < menus.Length; i++)
            {
                MessageMenu messageMenu = menus[i].menu.GetComponent<MessageMenu>();
                if (messageMenu != null && messageMenu.messageType == messageType)
                {
                    OpenMenu(i, false, true);
                    messageMenu.message = text;
                    if (onConfirm != null)
                    {
                        messageMenu.onConformClick.AddListener(onConfirm);
                    }
                    if (onCancel != null)
                    {
                        messageMenu.onCancelClick.AddListener(onCancel);
                    }
                    return messageMenu;
                }
            }
            Debug.LogWarning("No message menu of type " + messageType);
            return null;
        }

        private void Show(int index)
        {
            menus[index].menu.SetActive(true);
            foreach (IMenuActive item in menus[index].menu.GetComponents<IMenuActive>())
            {
                item.MenuActive();
            }
        }

        private void Hide(int index)
        {
            if (!menus[index].menu.activeSelf)
            {
                return;
            }
            menus[index].menu.SetActive(false);
            foreach (IMenuInActive item in menus[index].menu.GetComponents<IMenuInActive>())
            {
                item.MenuInActive();
            }
            Time.timeScale = 1;
        }
    }
}
