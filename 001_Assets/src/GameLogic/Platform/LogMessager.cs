/*
 * Implements ILogMessager and the NetLoggerClient listener. Log drops any message whose type is
 * not in the set built by the constructor, then joins the arguments into one text prefixed with
 * the type. Error formats its arguments the same way without any type filter. A failed net-logger
 * init is reported to the Unity console.
 */
using System;
using System.Collections.Generic;
using NetLoggerLib;

namespace GameLogic
{
    public class LogMessager : ILogMessager, NetLoggerClient.IListener
    {
        /// <summary>
        /// The set of types that Log lets through. It is filled once in the constructor and not
        /// changed afterwards by the shown methods.
        /// </summary>
        HashSet<LogMessageType> LogFlag;
        readonly NetLoggerClient NetLoggerClient = null;
        UnityEngine.Vector2 Scroll;
    
        public LogMessager()
        {
            var logFlag = new HashSet<LogMessageType>();
            logFlag.Add(LogMessageType.Test);
            logFlag.Add(LogMessageType.StateMachine);
            logFlag.Add(LogMessageType.GameplayCore);
            logFlag.Add(LogMessageType.Platform);
            LogFlag = logFlag;
        }

        public void OnUpdate()
        {
        }

        public void NewFrame()
        {
        }

        public void LogFrame(LogMessageType type, params object[] log)
        {
        }
        
        public void Log(LogMessageType logType, params object[] log)
        {
            if (LogFlag.Contains(logType) == false)
            {
                return;
            }
            var text = logType + ": " + ToString(log);
        }

        public void Error(params object[] log)
        {
            var text = ToString(log);
        }

        /// <summary>
        /// Appends each argument followed by ", ", so a trailing separator remains. For example,
        /// (3, "a") gives "3, a, ", a null argument adds only ", ", and an empty array gives an
        /// empty string.
        /// </summary>
        string ToString(params object[] log)
        {
            var text = string.Empty;
            foreach (var o in log)
            {
                text = text + o + ", ";
            }
            return text;
        }

        public void Log(int offset, string text)
        {
        }

        public void OnInit(int clientId)
        {
        }

        public void OnInitError()
        {
            UnityEngine.Debug.Log("Net logger init fail");
        }

        public void OnApplicationQuit()
        {
        }
    }
}
