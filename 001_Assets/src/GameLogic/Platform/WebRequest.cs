/*
 * Wraps one Unity WWW call. The constructor sends it at once, as a POST form or as a GET with the
 * parameters in the query string, and logs what was sent. WebManager calls OnUpdate each frame;
 * once the call finishes or five seconds pass, the reply text or an error message is logged, the
 * callback is queued with an ok flag and IsDone is set.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameLogic
{
    public class WebRequest
    {
        private readonly WWW Request;
        private readonly Action<string, bool> OnReceiveAction;
        private readonly LogMessager LogMessager;
        /// <summary>
        /// Time of sending, used by OnUpdate for the five-second limit.
        /// </summary>
        private DateTime SendTime;

        public WebRequest(string url, Dictionary<string, string> paramList, WebRequestType requestType, LogMessager logMessager, Action<string, bool> onReceiveAction)
        {
            SendTime = DateTime.Now;
            LogMessager = logMessager;
            if (requestType == WebRequestType.Post)
            {
                var log = url + "\n";
                var form = new WWWForm();
                foreach (var pair in paramList)
                {
                    form.AddField(pair.Key, pair.Value);
                    log += pair.Key + "=" + pair.Value + "\n";
                }
                logMessager.Log(LogMessageType.WebManager, "send POST:", log);
                Request = new WWW(url, form);
            }
            else
            {
                var isFirst = true;
                // Query built as key=value pairs joined by '&', so {a=1, b=2} gives url?a=1&b=2;
                // an empty list leaves only a trailing '?'.
                url += "?";
                foreach (var pair in paramList)
                {
                    if (!isFirst)
                    {
                        url += "&";
                    }

                    url += pair.Key + "=" + pair.Value;
                    isFirst = false;
                }

                Request = new WWW(url);
                logMessager.Log(LogMessageType.WebManager, "send GET:", url);
            }

            OnReceiveAction = onReceiveAction;
        }

        public bool IsDone { get; private set; }

        public void OnUpdate(ref Queue<Action> queue)
        {
            // The limit counts from construction and is checked first, so a reply that arrives
            // after five seconds is still reported as "Time is over".
            var timeIsOver = (DateTime.Now - SendTime).TotalSeconds > 5;
            if (Request.isDone || timeIsOver)
            {
                // Copied into locals so the queued lambda uses the values fixed at this point.
                var action = OnReceiveAction;
                var result = Request.text;
                var ok = true;
                if (timeIsOver)
                {
                    result = "Time is over";
                    ok = false;
                }
                else if (Request.error != null)
                {
                    result = Request.error;
                    ok = false;
                }

                // The queue is created only when a request has finished, so WebManager skips the
                // callback loop on frames where nothing is done.
                if (queue == null)
                    queue = new Queue<Action>();

                if (ok)
                {
                    LogMessager.Log(LogMessageType.WebManager, "reseive ok:", result);
                }
                else
                {
                    LogMessager.Log(LogMessageType.WebManager, "reseive error:", result);
                }
                queue.Enqueue(() =>
                {
                    action(result, ok);
                });
                // After this WebManager removes the request, so no callback is queued twice.
                IsDone = true;
            }
        }
    }
}
