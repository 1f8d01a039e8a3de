/*
 * Shows the message model as a table of item rows. Once injected, it subscribes to model changes
 * and rebuilds every row from scratch on each change. Opening the view, or rebuilding while it is
 * visible, clears the model's new-data flag.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.Data.Models;
using DRARITEC.Patrol.Data.State;
using UnityDI;
using UnityDI.SceneObjectBinding;
using UnityEngine;

namespace DRARITEC.Patrol.UI
{
    public class MessagesListView : SceneObject, IDependent
    {
        [SerializeField] private GameObject _prefabItem;
        [SerializeField] private UITable _table;
        private List<GameObject> _items = new List<GameObject>();

        [Dependency]
        public MessagesModel MessagesModel { get; private set; }

        private void OnEnable()
        {
            this._table.Reposition();
            this.MessagesModel.HasNewData = false;
        }

        private void OnDestroy()
        {
            this.MessagesModel.OnModelChange -= this.SetData;
        }

        public void SetData()
        {
            // The new-data flag is cleared only while the list is on screen, so messages that
            // arrive while it is hidden stay flagged until OnEnable.
            if (this.gameObject.activeInHierarchy)
            { 
                this.MessagesModel.HasNewData = false;
            }

            // Every previous row is destroyed before the list is rebuilt.
            foreach (var gameObject in _items)
            {
                UnityEngine.Object.DestroyImmediate(gameObject);
            }
            _items.Clear();
            
            Message[] messages = MessagesModel.Messages.ToArray();
            for (int i = 0; i < messages.Length; i++)
			{
                GameObject item = NGUITools.AddChild(this._table.gameObject, this._prefabItem);
                MessagesListViewItem viewItem = item.GetComponent<MessagesListViewItem>();
                viewItem.SetData(messages[i]);
				_items.Add(item);
                // Rows are numbered in descending order, so 3 messages give rows named 3, 2 and 1.
                item.name = (messages.Length - i).ToString();
			}
            this._table.Reposition();
        }

        public void OnInjected()
        {
            this.MessagesModel.OnModelChange += this.SetData;
            this.SetData();
        }
    }
}
