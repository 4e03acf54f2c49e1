/*
 * Selects the HTTP method of a web request: GET or POST.
 */
using UnityEngine;

namespace GameLogic
{
    public enum WebRequestType
    {
        Get,
        Post
    }
}
