/*
 * Keeps the pending web requests and polls them once per OnUpdate. Callbacks of finished requests
 * go into a queue and run only after polling, so a callback may call Request without changing the
 * list during the foreach; finished requests are removed afterwards, and ones added by callbacks
 * stay.
 */
using System;
using System.Collections.Generic;

namespace GameLogic
{
    public class WebManager
    {
        private readonly LogMessager LogMessager;
        private readonly List<WebRequest> WebRequestList = new List<WebRequest>();

        public WebManager(LogMessager logMessager)
        {
            LogMessager = logMessager;
        }

        public void Request(string url, Dictionary<string, string> paramList, WebRequestType requestType, Action<string, bool> onReceiveAction)
        {
            WebRequestList.Add(new WebRequest(url, paramList, requestType, LogMessager, onReceiveAction));
        }

        public void OnUpdate()
        {
            Queue<Action> queue = null;
            foreach (var webRequest in WebRequestList)
                webRequest.OnUpdate(ref queue);

            if (queue != null)
                foreach (var action in queue)
                    action();
            WebRequestList.RemoveAll((webRequest) => webRequest.IsDone);
        }
    }
}
