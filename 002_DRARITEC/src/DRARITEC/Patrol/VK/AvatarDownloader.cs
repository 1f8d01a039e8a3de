/*
 * Fetches avatar textures by URL and reports each result through events. A URL comes from the
 * local cache path when Cache knows one, and from the web otherwise. Each request becomes a task
 * in one of two pending lists. A timer-driven Update loop polls those tasks, raises the success or
 * failure event, and queues finished web responses so one texture per tick is written to the
 * cache. The loop reschedules itself only while work remains, and DownloadAvatar restarts it when
 * it had stopped. After injection a default avatar is loaded the same way and kept in
 * DefaultAvatar.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DRARITEC.Patrol.TimeManagement;
using UnityDI;
using UnityEngine;

namespace DRARITEC.Patrol.VK
{
    public class AvatarDownloader : IDependent
    {
        #region Injectable

        [Dependency]
        public IRuntimeTimer Timer { private get; set; }

        [Dependency]
        public AvatarCache Cache { private get; set; }

        #endregion

        #region Event

        private event Action<string, Texture2D> _avatarDownloaded;
        public event Action<string, Texture2D> AvatarDownloaded
        {
            add { _avatarDownloaded += value; }
            remove { _avatarDownloaded -= value; }
        }

        private event Action<string> _avatarDownloadFailed;
        public event Action<string> AvatarDownloadFailed
        {
            add { _avatarDownloadFailed += value; }
            remove { _avatarDownloadFailed -= value; }
        }

        #endregion

        #region Constants

        /// <summary>
        /// Delay passed to Timer.Invoke before each polling tick.
        /// </summary>
        private const float TickDelay = 0.01f;

        #endregion

        #region Properties

        public Texture2D DefaultAvatar { get; private set; }

        #endregion

        private readonly List<DownloadTask> _webDownloads = new List<DownloadTask>();
        private readonly List<DownloadTask> _cacheDownloads = new List<DownloadTask>();
        private readonly Queue<WWW> _saveQueue = new Queue<WWW>();

        public void DownloadAvatar(string url)
        {
            // NeedUpdate is read before queuing. If it was false, no Update is pending, so one is
            // scheduled below. If it was true, the running loop picks up the new task, and
            // scheduling again would start a second loop.
            var needUpdate = NeedUpdate();
            var path = Cache.TryToFindInCache(url);

            if (path == null)
            {
                DownloadFromWeb(url);
            }
            else
            {
                DownloadFromCache(url, path);
            }

            if (!needUpdate)
            {
                Timer.Invoke(Update, TickDelay);
            }
        }

        private void DownloadFromWeb(string url)
        {
            // A URL already in flight is not requested twice, and its single task raises the event
            // once for all listeners.
            var existing = _webDownloads.FirstOrDefault(t => t.Url == url);

            if (existing != null)
            {
                return;
            }

            _webDownloads.Add(new DownloadTask
            {
                Url = url,
                Www = new WWW(url),
            });
        }

        private void DownloadFromCache(string url, string localPath)
        {
            var existing = _cacheDownloads.FirstOrDefault(t => t.Url == url);

            if (existing != null)
            {
                return;
            }

            _cacheDownloads.Add(new DownloadTask
            {
                Url = url,
                Www = new WWW("file://" + localPath),
            });
        }

        private void Update()
        {
            ProcessWebDownloads();
            ProcessCacheDownloads();
            ProcessSaves();

            if (NeedUpdate())
            {
                Timer.Invoke(Update, TickDelay);
            }
        }

        private void ProcessWebDownloads()
        {
            // i advances only while a task stays pending, because RemoveAt shifts the next task
            // into slot i. With tasks A, B and C, if A is done it is removed, and B, now at index
            // 0, is checked next.
            for (int i = 0; i < _webDownloads.Count;)
            {
                var task = _webDownloads[i];
                var www = task.Www;

                // Errors are checked before isDone, so a failed request is reported as a failure,
                // not a success.
                if (!string.IsNullOrEmpty(www.error))
                {
                    NotifyDownloadFailed(task.Url);
                    _webDownloads.RemoveAt(i);
                }
                else if (www.isDone)
                {
                    Debug.Log("Notify download succeeded from web: " + task.Url);
                    NotifyDownloadSucceeded(task.Url, www.texture);
                    // The WWW is not disposed here because ProcessSaves still reads its url and
                    // texture.
                    _saveQueue.Enqueue(www);
                    _webDownloads.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        private void ProcessCacheDownloads()
        {
            for (int i = 0; i < _cacheDownloads.Count;)
            {
                var task = _cacheDownloads[i];
                var www = task.Www;

                if (!string.IsNullOrEmpty(www.error))
                {
                    NotifyDownloadFailed(task.Url);
                    _cacheDownloads.RemoveAt(i);
                    www.Dispose();
                }
                else if (www.isDone)
                {
                    Debug.Log("Notify download succeeded from local cache: " + task.Url);
                    NotifyDownloadSucceeded(task.Url, www.texture);
                    _cacheDownloads.RemoveAt(i);
                    www.Dispose();
                }
                else
                {
                    i++;
                }
            }
        }

        private void ProcessSaves()
        {
            // Only one queued response is saved per tick, which spreads cache writes across ticks.
            if (!_saveQueue.Any())
            {
                return;
            }

            var www = _saveQueue.Dequeue();
            var texture = www.texture;
            Cache.SaveToCache(www.url, texture);
            UnityEngine.Object.Destroy(texture);
            www.Dispose();
        }

        private bool NeedUpdate()
        {
            return _webDownloads.Any() || _cacheDownloads.Any() || _saveQueue.Any();
        }

        #region Notifications

        private void NotifyDownloadSucceeded(string url, Texture2D texture)
        {
            // Copying the delegate first keeps a handler that unsubscribes during the call, as
            // OnDefaultAvatarDownloaded does, from disturbing this invocation.
            var notifyHandler = _avatarDownloaded;
            if (notifyHandler != null) notifyHandler(url, texture);
        }

        private void NotifyDownloadFailed(string url)
        {
            var notifyHandler = _avatarDownloadFailed;
            if (notifyHandler != null) notifyHandler(url);
        }

        #endregion

        public void OnInjected()
        {
            // The handler is attached before the task is queued, and the loop is started directly
            // because this path bypasses DownloadAvatar.
            _avatarDownloaded += OnDefaultAvatarDownloaded;
            // The key "Default avatar" is what OnDefaultAvatarDownloaded matches. If the load
            // fails, AvatarDownloadFailed is raised with this key.
            DownloadFromCache("Default avatar", "UIAssets/Textures/GUI_DefaultAvatar.png");
            Timer.Invoke(Update, TickDelay);
        }

        private void OnDefaultAvatarDownloaded(string url, Texture2D tex)
        {
            // Every success event reaches this handler, so other URLs are ignored. It detaches
            // itself after the first match, so DefaultAvatar is set once.
            if (url != "Default avatar")
            {
                return;
            }

            DefaultAvatar = tex;
            _avatarDownloaded -= OnDefaultAvatarDownloaded;
        }

        /// <summary>
        /// Url is the key used for deduplication and events. For cache reads it differs from the
        /// file path WWW loads.
        /// </summary>
        private class DownloadTask
        {
            public string Url;
            public WWW Www;
        }
    }

    /// <summary>
    /// ToString gives Id:First Last [AvatarUrl], so id 7, Ann Lee and a.png print as 7:Ann Lee
    /// [a.png].
    /// </summary>
    public class PlayerInfo
    {
        public string Id { get; set; }
        public string FirstName { get; set; }
        public string LastName { get; set; }
        public string AvatarUrl { get; set; }
        public string Birthday { get; set; }
        public string Sex { get; set; }
        public string Occupation { get; set; }
        public string Relation { get; set; }
        public string Interests { get; set; }
        public string Smoking { get; set; }
        public string Alcohol { get; set; }

        public override string ToString()
        {
            return Id + ":" + FirstName + " " + LastName + " [" + AvatarUrl + "]";
        }
    }
}
