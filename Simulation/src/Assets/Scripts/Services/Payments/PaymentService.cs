/*
 * Fetches a payment authorisation payload. FetchToken packs the item id, test-mode flag, service
 * and, when Steam is ready, the Steam ID into a JSON body. It then starts a task that posts the
 * body to PaymentsAuth through WaitForWebService, which hands the finished request to
 * ParseFetchResponse. A 200 status gives onTaskCompleted the body's authPayload string and the
 * AUTH_ID header. Any other status, or no status header, is logged and reported through
 * onTaskFailed.
 */
using RoboCraft.MiniJSON;
using Svelto.Tasks;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using UnityEngine;
using Json = RoboCraft.MiniJSON.Json;


namespace Assets.Scripts.Services.Payments
{
    public class PaymentService
    {
        public ITaskRoutine FetchToken(string itemId, bool paySafeIsTestMode, ulong pssFortumoPaymentCode, string service,
            Action<string, string> onTaskCompleted, Action<Exception> onTaskFailed)
        {
            // One exception object per fetch is shared by both failure paths in
            // ParseFetchResponse.
            var failure = new Exception("Unable to fetch payment auth payload!");

            var parameters = new Dictionary<string, object>();
            parameters["itemId"] = itemId;
            parameters["paySafeIsTestMode"] = paySafeIsTestMode;
            parameters["service"] = service;
            // When Steam is not ready, the body simply has no steamId key.
            if (SteamManager.GetInstance().IsSteamReady())
            {
                parameters["steamId"] = Steamworks.SteamUser.GetSteamID().m_SteamID;
            }

            var task = TaskRunner.Instance.AllocateNewTask()
                .SetEnumeratorProvider(
                    () => WaitForWebService("api/1.0/PaymentsAuth.json", parameters, (www) => { ParseFetchResponse(onTaskCompleted, onTaskFailed, www, failure); })).Start(false);

            return task;
        }

        private static void ParseFetchResponse(Action<string, string> onTaskCompleted,
            Action<Exception> onTaskFailed, WWW www, Exception failure)
        {
            if (www.responseHeaders.ContainsKey("STATUS"))
            {
                // Matches the full status line, so only an HTTP/1.1 200 passes; a status of
                // HTTP/1.1 201 Created goes to the failure branch.
                if (www.responseHeaders["STATUS"].Contains("HTTP/1.1 200 OK"))
                {
                    var responsePayload =
                        Json.Deserialize(Encoding.UTF8.GetString(www.bytes)) as Dictionary<string, object>;
                    var paymentId = (string) responsePayload["authPayload"];
                    // AUTH_ID must also be present in the headers. Its value is passed as the
                    // second argument.
                    onTaskCompleted(paymentId, www.responseHeaders["AUTH_ID"]);
                }
                else
                {
                    RemoteLogger.LogErrorWithDefaults("PaymentError","Web service error. Status=" + www.responseHeaders["STATUS"], null, null);
                    onTaskFailed(failure);
                }
            }
            else
            {
                RemoteLogger.LogErrorWithDefaults("PaymentError","Response header did not include STATUS. Response Headers=" + www.responseHeaders, null, null);
                onTaskFailed(failure);
            }
        }


        public IEnumerator<WWW> WaitForWebService(string moduleName, Dictionary<string, object> data, Action<WWW> onWebCallCompleted)
        {
            string baseUrl;
            // When the base URL is missing, the enumerator ends without yielding, so
            // onWebCallCompleted never runs and neither task callback fires.
            if (!LocalizationLookup.TryGetLocalized("WEB_SERVICE_BASE_URL", out baseUrl))
            {
                RemoteLogger.LogErrorWithDefaults("PaymentError","Unable to locate WEBSERVICE_BASE_URL!", null, null);
            }
            else
            {
                WWW www;
                if (data != null)
                {
                    // The JSON text is sent as ASCII bytes. Supplying a body makes WWW send a
                    // POST.
                    var dataBytes = ASCIIEncoding.ASCII.GetBytes(Json.Serialize(data));
                    var headers = new Dictionary<string, string>();
                    headers.Add("Content-Type", "application/json; charset=utf-8");
                    www = new WWW(baseUrl + moduleName, dataBytes, headers);
                }
                else
                {
                    // With no data, the request is a plain GET to the same URL.
                    www = new WWW(baseUrl + moduleName);
                }

                // The callback runs only when the runner resumes this enumerator past the yield.
                yield return www;
                onWebCallCompleted(www);
            }
        }
    }
}
