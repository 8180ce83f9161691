/*
 * Sends a user-name payload to a web endpoint on a task runner coroutine and turns the raw
 * response into either a parsed JSON dictionary or an exception. SendRequest wires the pieces
 * together. BuildRequestRoutine resolves the base URL, sends the request and hands the finished
 * request, or null, to handleResponse. handleResponse reads one response header to choose between
 * success, a duplicate-address failure and a logged generic error.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using Svelto.Tasks;
using UnityEngine;

internal sealed class WebRequestService
{
    public ITaskRoutine SendRequest(string username, Action<Dictionary<string, object>> onSuccess, Action<Exception> onError)
    {
        // One exception is created up front and reused by every generic failure path of this
        // request.
        Exception error = new Exception(ResourceStrings.Lookup(-700090963));
        Dictionary<string, object> data = new Dictionary<string, object>();
        data[ResourceStrings.Lookup(-700090889)] = username;
        // The path is formatted with the current authenticated user's name at the moment the
        // routine is built.
        return TaskRunner.Instance.AllocateNewTask().SetEnumeratorProvider(new Func<IEnumerator>(() => this.BuildRequestRoutine(string.Format(ResourceStrings.Lookup(-700091346), Authentication.User.Instance().Username), data, new Action<WWW>(response => WebRequestService.handleResponse(onSuccess, onError, response, error))))).Start(false);
    }

    private static void handleResponse(Action<Dictionary<string, object>> del, Action<Exception> errorDel, WWW request, Exception error)
    {
        if (request == null)
        {
            errorDel.Invoke(error);
        }
        else if (request.responseHeaders.ContainsKey(ResourceStrings.Lookup(-700091201)))
        {
            if (request.responseHeaders[ResourceStrings.Lookup(-700091201)].Contains(ResourceStrings.Lookup(-700091232)))
            {
                // The body is decoded as UTF-8. If the JSON is not an object, the as cast passes
                // null to the success callback.
                object obj2 = RoboCraft.MiniJSON.Json.Deserialize(Encoding.UTF8.GetString(request.bytes));
                del.Invoke(obj2 as Dictionary<string, object>);
            }
            else if (request.responseHeaders[ResourceStrings.Lookup(-700091201)].Contains(ResourceStrings.Lookup(-700090910)))
            {
                errorDel.Invoke(new Assets.Scripts.Services.Users.DuplicateEmailAddressException(ResourceStrings.Lookup(-700090922)));
            }
            else
            {
                RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700091302), ResourceStrings.Lookup(-700091073) + request.responseHeaders[ResourceStrings.Lookup(-700091201)], null, null);
                errorDel.Invoke(error);
            }
        }
        else
        {
            RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700091302), ResourceStrings.Lookup(-700091122) + request.responseHeaders, null, null);
            errorDel.Invoke(error);
        }
    }

    /// <summary>
    /// Builds the URL from a localized base value plus the path. With a payload, it sends the JSON
    /// body with two headers, one of them carrying the auth token, and Unity's WWW sends that as a
    /// POST. Without a payload, it sends a plain GET. After yielding until the request completes,
    /// it calls onComplete. A missing base value is logged and reported as null.
    /// </summary>
    [DebuggerHidden]
    public IEnumerator<WWW> BuildRequestRoutine(string path, Dictionary<string, object> payload, Action<WWW> onComplete)
    {
        string baseUrl;
        if (LocalizationLookup.TryGetLocalized<string>(ResourceStrings.Lookup(-700091392), out baseUrl))
        {
            WWW request;
            if (payload != null)
            {
                // Encoding.ASCII replaces any non-ASCII character in the JSON with a question
                // mark.
                byte[] body = Encoding.ASCII.GetBytes(RoboCraft.MiniJSON.Json.Serialize(payload));
                Dictionary<string, string> headers = new Dictionary<string, string>();
                headers.Add(ResourceStrings.Lookup(-700089373), ResourceStrings.Lookup(-700089378));
                headers.Add(ResourceStrings.Lookup(-700091278), string.Format(ResourceStrings.Lookup(-700091282), Authentication.User.Instance().AuthToken));
                request = new WWW(baseUrl + path, body, headers);
            }
            else
            {
                request = new WWW(baseUrl + path);
            }
            yield return request;
            onComplete.Invoke(request);
        }
        else
        {
            RemoteLogger.LogErrorWithDefaults(ResourceStrings.Lookup(-700091302), ResourceStrings.Lookup(-700090957), null, null);
            onComplete.Invoke(null);
        }
    }
}
