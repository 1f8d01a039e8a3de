/*
 * Holds messages keyed by ID in the saved game state, plus a saved flag that marks unread data.
 * Each add, text change or status change sets that flag and raises OnModelChange. Clearing the
 * flag marks every message read and raises OnDataRead. OnInjected must run first to bind the
 * dictionary.
 */
using DRARITEC.Patrol.Data.State;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.Data.Models
{
  public class MessagesModel : IDependent
  {
    private Dictionary<string, Message> _messages;              // id : Message

    [Dependency] public ISaveController SaveController { get; private set; }

    /// <summary>
    /// Event needed for updating messages
    /// </summary>
    public event Action OnModelChange = () => { };

    public event Action OnDataRead = () => { };
    
    /// <summary>
    /// Setting false also marks every message Readed and raises OnDataRead; setting true only
    /// stores the flag.
    /// </summary>
    public bool HasNewData
    {
      get { return SaveController.GameState.MessagesHasNewData; }
      set
      {
        SaveController.GameState.MessagesHasNewData = value;
        if (!value)
        {
          foreach (var msg in _messages.Values)
          {
            msg.Status = RecencyStatus.Readed;
          }
          OnDataRead();
        }
      }
    }

    public IEnumerable<Message> Messages
    {
      get { return _messages.Values; }
    }

    public void OnInjected()
    {
      _messages = SaveController.GameState.Messages;
    }

    /// <summary>
    /// An unknown ID is logged and ignored, with no flag change or event.
    /// </summary>
    public void ChangeMessageById(string id, string message)
    {
      if (!_messages.ContainsKey(id))
      {
        Debug.LogError("Message with id \"" + id + "\" does not exist");
        return;
      }
      _messages[id].Text = message;
      SaveController.GameState.MessagesHasNewData = true;
      OnModelChange();
    }

    public void ChangeMessageStatus(Message msg, RecencyStatus status)
    {
      msg.Status = status;
      SaveController.GameState.MessagesHasNewData = true;

      OnModelChange();
    }

    /// <summary>
    /// A duplicate ID is logged and then overwritten by the new message.
    /// </summary>
    public void AddMessage(Message msg)
    {
      if (_messages.ContainsKey(msg.Id))
      {
        Debug.LogError("Message with id \"" + msg.Id + "\" already exists");
      }

      _messages[msg.Id] = msg;

      SaveController.GameState.MessagesHasNewData = true;

      OnModelChange();
    }

    public void RemoveMessage(string id)
    {
      if (_messages.ContainsKey(id))
      {
        _messages.Remove(id);
        OnModelChange();
        // Once no New message remains, the flag is cleared through HasNewData, which also marks
        // the remaining messages as read.
        var hasNewQuests = _messages.Values.Any(x => x.Status == RecencyStatus.New);
        if (!hasNewQuests)
        {
          HasNewData = false;
        }
      }
    }
  }
}
